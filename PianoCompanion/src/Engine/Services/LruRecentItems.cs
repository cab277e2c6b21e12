/*
 * A queue whose AddItem dequeues the oldest items until Count fits an optional capacity, passing
 * each removed item to CleanUp if set; a null capacity keeps everything.
 */
using System;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services {
	public sealed class LruRecentItems<T> : Queue<T>
	{
		int? capacity;

		Action<T> cleanUp;

		int? maxCapacity {
			set {
				capacity = value;
			}
		}

		public Action<T> CleanUp {
			get {
				return cleanUp;
			}
		}

		public LruRecentItems (int? maxCapacity)
		{
			this.maxCapacity = maxCapacity;
		}

		public void AddItem (T item)
		{
			Enqueue (item);
			while (capacity.HasValue && Count > capacity.Value) {
				T removed = Dequeue ();
				if (CleanUp != null)
					CleanUp (removed);
			}
		}
	}
}
