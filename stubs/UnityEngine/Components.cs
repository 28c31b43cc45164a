// Plain stand-in for the Unity engine (not Unity's code): built-in components, input, time, 2D physics,
// attributes and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Scene.objects)
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled || !go.activeInHierarchy)
                        continue;
                    if (go.CompareTag("MainCamera"))
                        return cam;
                    // Falls back to the first enabled camera of any tag when no camera is tagged
                    // MainCamera, unlike Unity, whose Camera.main is then null.
                    first = first ?? cam;
                }
                return first;
            }
        }

        // The screen is the world here: one screen unit is one world unit.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Holds(Vector2 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // A device: it plays nothing.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // A point test: the enabled collider on an active object whose box holds the origin; the
        // nearest to the camera (smallest z), then the last made, wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Direction and distance are ignored: only colliders whose box holds the origin count,
            // unlike Unity, which casts along direction up to distance and reports the first
            // collider the ray meets.
            var hit = new RaycastHit2D();
            foreach (var go in Scene.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                var col = go.GetComponent<Collider2D>();
                if (col == null || !col.enabled || !col.Holds(origin))
                    continue;
                if (hit.collider == null || go.transform.position.z <= hit.collider.transform.position.z)
                    hit.collider = col;
            }
            return hit;
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            // Only these two names are known here, so built-in layers such as UI or Water give -1,
            // unlike Unity, which maps every layer named in the project's settings.
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "Clickable":
                    return 8;
            }
            return -1;
        }
    }

    public static class Input
    {
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }

        // Touches are not simulated: the pointer is the mouse.
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        Japanese,
        ChineseSimplified,
        ChineseTraditional
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}
