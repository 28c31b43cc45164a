// Plain stand-in for DOTween's shortcut extension methods, not DOTween's code.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class Shortcuts
    {
        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        // Turns from a toward b the shortest way round.
        static float LerpAngle(float a, float b, float t)
        {
            return a + Mathf.DeltaAngle(a, b) * t;
        }

        static Tweener Make(Component target, float duration, System.Func<float> get, System.Action<float> set,
            float end)
        {
            return new TweenerCore<float>(target, duration, get, set, end, Lerp);
        }

        static Tweener Make(Component target, float duration, System.Func<Vector3> get, System.Action<Vector3> set,
            Vector3 end)
        {
            return new TweenerCore<Vector3>(target, duration, get, set, end, Lerp);
        }

        static Tweener Make(Component target, float duration, System.Func<Color> get, System.Action<Color> set,
            Color end)
        {
            return new TweenerCore<Color>(target, duration, get, set, end, Lerp);
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.position.x, v =>
            {
                Vector3 p = target.position;
                p.x = v;
                target.position = p;
            }, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.position.y, v =>
            {
                Vector3 p = target.position;
                p.y = v;
                target.position = p;
            }, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localScale.x, v =>
            {
                Vector3 s = target.localScale;
                s.x = v;
                target.localScale = s;
            }, endValue);
        }

        /// <summary>Fast: each angle turns the shortest way to the end angle.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(target, duration, () => target.rotation.eulerAngles,
                v => target.rotation = Quaternion.Euler(v), endValue,
                (a, b, t) => new Vector3(LerpAngle(a.x, b.x, t), LerpAngle(a.y, b.y, t), LerpAngle(a.z, b.z, t)));
        }

        // SpriteRenderer and Graphic (Text, Image)

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Make(target, duration, () => target.color, v => target.color = v, endValue);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, duration, () => target.color, v => target.color = v, endValue);
        }

        /// <summary>Changes only the alpha.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        /// <summary>Changes only the alpha.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        static Tweener Fade(Component target, float duration, System.Func<Color> get, System.Action<Color> set, float end)
        {
            return Make(target, duration, () => get().a, v =>
            {
                Color c = get();
                c.a = v;
                set(c);
            }, end);
        }

        /// <summary>Types endValue in letter by letter; ends with the whole string.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string end = endValue ?? string.Empty;
            return new TweenerCore<string>(target, duration, () => target.text, v => target.text = v, end,
                (a, b, t) => t >= 1f ? b : b.Substring(0, (int)(b.Length * t)));
        }

        /// <summary>
        /// Stops every tween of target where it is, or with complete at its end value, and fires
        /// their callbacks; returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tween.KillAll(target, complete);
        }
    }
}
