using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
    public sealed class Container
	{
		static Container ()
		{}

		[MethodImpl (MethodImplOptions.NoInlining)]
		Container ()
		{}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Register<T> (Func<Container, object> factory)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Register<T>(T instance)
		{ }

		Dictionary<Type, object> _registeredTypes;
		Dictionary<Type, Func<Container, object>> _factoryTypes;
		object syncObj;

		public static readonly Container Instance;
	}
}
