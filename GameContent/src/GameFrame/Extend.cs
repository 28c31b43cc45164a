/*
 * Extension that makes any GameObject react to a release. It adds a ClickUp component holding the
 * callback and moves the object to the Clickable layer, so GameController's raycast reaches it.
 */
using System;
using UnityEngine;

namespace GameFrame
{
    public static class Extend
    {
        // Calls onUp(go) when a tap is released on go.
        public static void AddClickUp(this GameObject go, Action<GameObject> onUp)
        {
            go.AddComponent<ClickUp>().SetOnUp(onUp);
            go.layer = LayerMask.NameToLayer("Clickable");
        }

        public class ClickUp : MonoBehaviour, IClickable
        {
            Action<GameObject> onUp;

            public void SetOnUp(Action<GameObject> onUp)
            {
                this.onUp = onUp;
            }

            /// <summary>
            /// Press and drag do nothing; only the release, delivered when the pointer is over the
            /// object, calls back.
            /// </summary>
            public void PressDown(Vector3 inputPosition)
            {
            }

            public void Pressing(Vector3 inputPosition)
            {
            }

            public void PressUp(Vector3 inputPosition)
            {
                if (onUp != null)
                {
                    onUp(gameObject);
                }
            }
        }
    }
}
