/*
 * Pools disposable objects. Generate fills the available bag from the generator, ReleaseObject
 * runs the clean action and returns an object to that bag, and Dispose disposes every object held
 * in either collection.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Zendelix
{
	public sealed class ObjectPool<T> : IDisposable where T : IDisposable
	{
		private Action<T> _cleanFunction;
		private Func<T> _generator;
		
		private readonly ConcurrentBag<T> _available; 
		private readonly ConcurrentDictionary<T, bool> _inUse;

		public ObjectPool (Func<T> generator, Action<T> cleanFunction=null)
		{
			if (generator == null)
				throw new ArgumentNullException ("generator");
			
			_available = new ConcurrentBag<T>();
			_inUse = new ConcurrentDictionary<T, bool>();
			
			// A missing clean action becomes a no-op so that ReleaseObject can always call it.
			_cleanFunction = cleanFunction ?? new Action<T>((o) => {});
			_generator = generator;
		}
		
		public void Generate(int amount)
		{
			for (int i = 0; i < amount; i++) 
			{
				var Object = _generator.Invoke();
				_available.Add (Object);
			}
		}
		
		public void ReleaseObject(T obj)
		{
			_cleanFunction.Invoke (obj);
			
			bool inUse;
			_inUse.TryRemove (obj, out inUse);	
			
			_available.Add (obj);
		}
		
		public void ReleaseAll()
		{
			var objects = _inUse.Select (x => x.Key).ToArray();
			
			foreach (var Object in objects) 
			{
				ReleaseObject(Object);	
			}
		}
		
		/// <summary>
		/// Union drops objects found in both collections, so each is disposed once; both
		/// collections are emptied before disposal starts.
		/// </summary>
		public void Dispose ()
		{
			//dispose of all objects (in use or not)
			var objects = _available.Union (_inUse.Select (x => x.Key)).ToArray();
			
			_available.Clear ();
			_inUse.Clear ();
			
			foreach (var Object in objects) 
				Object.Dispose();
		}
	}
}
