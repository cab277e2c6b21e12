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
        }

        /// <summary>
        /// Sorts the list
        /// </summary>
        /// <typeparam name="T">Type of element to be sorted</typeparam>
        /// <param name="list">List to be sorted</param>
        /// <param name="comparer">Comparer</param>
        public static void Sort<T>(IList<T> list, IComparer<T> comparer)
        {
        }
    }
}
