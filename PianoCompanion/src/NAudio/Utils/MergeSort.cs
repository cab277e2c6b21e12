/*
 * Provides a static generic Sort over any IList with a caller-supplied IComparer. A private
 * overload takes a start index and length so that it can work on a sub-range of the same list.
 */
using System;
using System.Collections.Generic;

namespace NAudio.Utils
{
    /// <summary>
    /// Implements a MergeSort which does not alter the relative order of items
    /// with the same sort value.
    /// </summary>
    internal sealed class MergeSort
    {
        private static void Sort<T>(IList<T> list, int startIndex, int length, IComparer<T> comparer)
        {
            if (length < 2) return;
            int leftLength = length / 2;
            Sort(list, startIndex, leftLength, comparer);
            Sort(list, startIndex + leftLength, length - leftLength, comparer);
            var merged = new List<T>(length);
            int left = startIndex, right = startIndex + leftLength, end = startIndex + length;
            while (left < startIndex + leftLength || right < end)
            {
                // Taking from the left on ties keeps equal items in their original order.
                if (right >= end || (left < startIndex + leftLength && comparer.Compare(list[left], list[right]) <= 0))
                    merged.Add(list[left++]);
                else
                    merged.Add(list[right++]);
            }
            for (int n = 0; n < length; n++) list[startIndex + n] = merged[n];
        }

        /// <summary>
        /// Sorts the list
        /// </summary>
        /// <typeparam name="T">Type of element to be sorted</typeparam>
        /// <param name="list">List to be sorted</param>
        /// <param name="comparer">Comparer</param>
        public static void Sort<T>(IList<T> list, IComparer<T> comparer)
        {
            Sort(list, 0, list.Count, comparer);
        }
    }
}
