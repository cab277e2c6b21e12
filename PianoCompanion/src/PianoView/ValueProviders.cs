/*
 * The values PianoView's layout reads by key index: a constant, a step per index, and a run of
 * guide views whose centres start at an initial offset and move on by one step each. A guide
 * stands for a key's centre in the reference view's coordinates; it is not added to any view.
 */
using System;
using UIKit;
using CoreGraphics;

namespace PianoView
{
    public interface IScalarValueProvider<T>
    {
        T this[nint index] { get; }
    }

    sealed class ValueProvider<T> : IScalarValueProvider<T>
    {
        readonly Func<nint, T> _value;

        public ValueProvider (Func<nint, T> value)
        {
            _value = value;
        }

        public T this[nint index] { get { return _value (index); } }
    }

    public static class ConstantValueProvider<T>
    {
        public static IScalarValueProvider<T> Create (T value)
        {
            return new ValueProvider<T> (_ => value);
        }
    }

    public static class UniformInertialValueProvider
    {
        /// <summary>
        /// The step after index i. The group size (keys per group) is kept by no one.
        /// </summary>
        public static IScalarValueProvider<nfloat> Create (Func<nint, nfloat> step, Func<nint, nfloat> group)
        {
            return new ValueProvider<nfloat> (i => step (i));
        }
    }

    public static class InitialStepValueProvider
    {
        public static IScalarValueProvider<UIView> Create (IScalarValueProvider<nfloat> initialOffsetProvider, IScalarValueProvider<nfloat> stepProvider, int count, UIView reference, Func<UIView, nfloat> resultsSelector)
        {
            var guides = new UIView[count];
            for (int i = 0; i < count; i++) {
                var x = i == 0 ? initialOffsetProvider[0] : resultsSelector (guides[i - 1]) + stepProvider[i - 1];
                guides[i] = new UIView (new CGRect (x, 0, 0, reference.Frame.Height));
            }
            return new ValueProvider<UIView> (i => guides[i]);
        }
    }

    public static class ViewCentreExtensions
    {
        extension (UIView view)
        {
            public nfloat CenterX { get { return view.Center.X; } }
        }
    }
}
