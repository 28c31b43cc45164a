/*
 * Turns a target transform about z by a fixed angle on each press, using a 0.1-second tween. When
 * the tween ends, whether it finished or was killed, it tells the owning RotateKeyDoor to re-read
 * every dial angle. Once finish is set, a press only completes any turn still running.
 */
using UnityEngine;
using GameFrame;
using DG.Tweening;

namespace GameContent
{
    public class ClickToRotate : MonoBehaviour, IClickable
    {
        float angle;
        RotateKeyDoor parent;

        public static void AddClickToRotate(GameObject go, float angle, RotateKeyDoor parent, Transform rt)
        {
            go.AddComponent<ClickToRotate>().SetAngleAndParent(angle, parent,rt);
        }

        public void SetAngleAndParent(float angle, RotateKeyDoor parent,Transform rt)
        {
            this.angle = angle;
            this.parent = parent;
            rotateTar = rt;
        }

        void Start()
        {
            gameObject.layer = LayerMask.NameToLayer("Clickable");
        }

        public void PressDown(Vector3 inputPosition)
        {
            // A turn still running is finished first, so the next one starts from a whole step.
            rotateTar.DOKill(true);

            if (finish)
                return;

            //转的速度
            rotateTar.DORotate(new Vector3(0, 0, rotateTar.rotation.eulerAngles.z + angle), 0.1f).OnKill(
            () =>
            {
                if (parent != null)
                {
                    parent.UpdateNowKeys();
                }
            });
        }

        [HideInInspector]
        public bool finish = false;
        public Transform rotateTar;

        public void Pressing(Vector3 inputPosition)
        {
            
        }

        public void PressUp(Vector3 inputPosition)
        {
            
        }
    }
}
