/*
 * Holds an array and a current index that starts at 0 and moves up or down one step at a time,
 * clamped to the first and last element.
 */
using System;

namespace PianoView
{
	/// <summary>
	/// Range iterator.
	/// </summary>
	public sealed class RangeIterator<T>
	{
		T[] _rangeValues;
		
		int _currentValueInd;

		/// <summary>
		/// The value at the current index.
		/// </summary>
		public T Current { get { return _rangeValues[_currentValueInd]; } }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PianoView.RangeIterator{T}"/> class.
		/// </summary>
		/// <param name='rangeValues'>
		/// Range values.
		/// </param>
		public RangeIterator (T[] rangeValues) 
		{
			_rangeValues = rangeValues;
		}
		
		/// <summary>
		/// Increment iterator index.
		/// </summary>
		public void IncrementInd ()
		{
			_currentValueInd++;
			// Stepping past the end stays on the last index. With an empty array that index
			// becomes 0 - 1 = -1.
			if (_currentValueInd >= _rangeValues.LongLength)
				_currentValueInd = _rangeValues.Length - 1;
		}
		
		/// <summary>
		/// Decrement iterator index.
		/// </summary>
		public void DecrementInd ()
		{
			_currentValueInd--;
			if (_currentValueInd < 0)
				_currentValueInd = 0;
		}
	}
}
