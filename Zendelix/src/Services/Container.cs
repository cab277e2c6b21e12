/*
 * A process-wide service locator, reached through the static Instance or through Resolve. Services
 * are registered either as a ready instance or as a factory, keyed by the type argument, and each
 * Register call removes the other kind of entry for that type so the latest registration wins. Get
 * returns a cached instance or runs the factory and caches its result, and all access is
 * serialized on one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
    public sealed class Container
	{
		static Container ()
		{
			Instance = new Container ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		Container ()
		{
			_registeredTypes = new Dictionary<Type, object> ();
			_factoryTypes = new Dictionary<Type, Func<Container, object>> ();
			syncObj = new object ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Register<T> (Func<Container, object> factory)
		{
			lock (syncObj) {
				// Removing the cached instance makes the next Get run this factory again, even if
				// an earlier factory result was cached.
				_registeredTypes.Remove (typeof (T));
				_factoryTypes [typeof (T)] = factory;
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Register<T>(T instance)
		{
			lock (syncObj) {
				_factoryTypes.Remove (typeof (T));
				// The key is the static type argument, so Register(impl) with an inferred concrete
				// type is not found by Get of an interface.
				_registeredTypes [typeof (T)] = instance;
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Register<TService, TImpl> (Func<Container, TImpl> factory) where TImpl : TService
		{
			// Wraps the typed factory in the object-returning form; the constraint ensures the
			// cast in Get succeeds.
			Register<TService> (c => factory (c));
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public T Get<T> ()
		{
			// The factory runs while the lock is held. C# locks are reentrant on the same thread,
			// so a factory may call Get for its own dependencies while other threads wait.
			lock (syncObj) {
				object instance;
				Func<Container, object> factory;
				if (!_registeredTypes.TryGetValue (typeof (T), out instance)) {
					if (!_factoryTypes.TryGetValue (typeof (T), out factory))
						throw new InvalidOperationException ("Not registered: " + typeof (T).FullName);
					instance = factory (this);
					// Caching here makes a factory-built service a singleton. The factory entry
					// stays, so only a new Register resets it.
					_registeredTypes [typeof (T)] = instance;
				}
				return (T)instance;
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static T Resolve<T> ()
		{
			return Instance.Get<T> ();
		}

		Dictionary<Type, object> _registeredTypes;
		Dictionary<Type, Func<Container, object>> _factoryTypes;
		object syncObj;

		public static readonly Container Instance;
	}
}
