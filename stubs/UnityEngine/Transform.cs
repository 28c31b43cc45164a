// Plain stand-in for the Unity engine (not Unity's code): Transform and RectTransform. World position is
// the parent's world position plus the local one; parents' rotation and scale are not applied.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentValue; } }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Scene.SetParent(this, p, worldPositionStays);
        }

        /// <summary>
        /// Walks a copy of the child list, so reparenting inside a foreach skips no child. Unity's
        /// enumerator reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
