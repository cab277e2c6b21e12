/*
 * Overwrites the item at an existing position, else appends, even when position is far past Count.
 */
using System;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services
{
	public static class ListExtensions
	{
		public static void InsertOrAdd<T>(this List<T> list, int position, T value) {
			if (position < list.Count) {
				list [position] = value;
			} else
				list.Add (value);
		}
	}
}
