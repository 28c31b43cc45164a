// Plain stand-in for DOTween's generic tweener (DG.Tweening.Core), not DOTween's code.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>A tweener of one value of type T, read and written through a getter and a setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal TweenerCore(Component target, float duration, Func<T> getter, Action<T> setter, T endValue,
            Func<T, T, float, T> lerp) : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        protected override void Begin()
        {
            startValue = getter();
        }

        protected override void Apply(float f)
        {
            setter(lerp(startValue, endValue, f));
        }
    }
}
