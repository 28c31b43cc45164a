// Plain stand-in for DOTween (tweens, eases, loops, callbacks), not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Only the eases the game names; every ease runs linearly here.</summary>
    public enum Ease
    {
        Unset = 0,
        Linear,
        OutQuad,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo
    }

    public enum RotateMode
    {
        Fast = 0
    }

    /// <summary>
    /// A running tween. It reads its start value on its first frame, then moves to the end value
    /// over duration seconds of Time.deltaTime, driven by Host.Tick.
    /// </summary>
    public abstract class Tween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal readonly Component target;
        internal readonly float duration;
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        bool started;
        bool killed;
        float elapsed;

        static Tween()
        {
            Host.Tick += Update;
            Host.Resetting += tweens.Clear;
        }

        internal Tween(Component target, float duration)
        {
            this.target = target;
            this.duration = duration;
            tweens.Add(this);
        }

        /// <summary>Reads the start value from the target.</summary>
        protected abstract void Begin();

        /// <summary>Sets the value at fraction f (0 = start, 1 = end).</summary>
        protected abstract void Apply(float f);

        // Runs every tween once per frame; tweens made during this pass wait for the next frame.
        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed)
                    Scene.Call(() => t.Advance(dt));
            }
        }

        void Advance(float dt)
        {
            if ((Object)target == null)
            {
                // The target was destroyed: the tween ends without callbacks.
                Remove();
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            int count = loops == 0 ? 1 : loops;
            bool forever = count < 0;
            if (duration <= 0f)
            {
                if (forever)
                    Apply(1f);
                else
                    Complete(count);
                return;
            }
            elapsed += dt;
            if (forever && elapsed >= 2f * duration)
                elapsed %= 2f * duration;
            int index = (int)(elapsed / duration);
            if (!forever && index >= count)
            {
                Complete(count);
                return;
            }
            float f = elapsed / duration - index;
            Apply(loopType == LoopType.Yoyo && index % 2 == 1 ? 1f - f : f);
        }

        void Complete(int count)
        {
            // A Yoyo with an even count ends where it started.
            Apply(loopType == LoopType.Yoyo && count % 2 == 0 ? 0f : 1f);
            Remove();
            if (onComplete != null)
                onComplete();
            if (onKill != null)
                onKill();
        }

        void Remove()
        {
            killed = true;
            tweens.Remove(this);
        }

        /// <summary>
        /// Stops the tween where it is and fires OnKill (not OnComplete); with complete, a tween
        /// that does not loop for ever ends as if it had run out.
        /// </summary>
        internal void Kill(bool complete = false)
        {
            if (killed)
                return;
            if (complete && loops >= 0)
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Complete(loops == 0 ? 1 : loops);
                return;
            }
            Remove();
            if (onKill != null)
                onKill();
        }

        /// <summary>Kills (or completes) every running tween of target; returns how many.</summary>
        internal static int KillAll(Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(Component target, float duration) : base(target, duration)
        {
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>0 or 1 plays once, n plays n times, -1 for ever.</summary>
        public Tweener SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener OnKill(TweenCallback action)
        {
            onKill = action;
            return this;
        }
    }
}
