using UnityEngine;

namespace GameFrame
{
    public class Rotation2D : MonoBehaviour
    {
        /// <summary>
        /// 计算角度 (Calculate Angle)
        /// </summary>
        /// <param name="vector2Zero">x = right, y = up, -x = left, -y = down</param>
        /// <param name="rawPos">start position</param>
        /// <param name="tarPos">target position</param>
        public static float CalculateAngle(Vector2 vector2Zero, Vector2 rawPos, Vector2 tarPos)
        {
            float angle = Mathf.Atan2(tarPos.y - rawPos.y, tarPos.x - rawPos.x) * Mathf.Rad2Deg;
            if (vector2Zero == Vector2.up)
            {
                angle -= 90;
            }
            else if (vector2Zero == Vector2.left)
            {
                angle -= 180;
            }
            else if (vector2Zero == Vector2.down)
            {
                angle += 90;
            }

            angle = angle > 180 ? angle - 360 : angle;
            angle = angle < -180 ? 360 + angle : angle;
            return angle;
        }

        /// <summary>
        /// 看向目标 (Auto Rotate)
        /// </summary>
        public static void LookAt(Transform rotateTar, Transform lookTar, Vector2 head)
        {
            LookAt(rotateTar, lookTar.position, head);
        }

        /// <summary>
        /// 看向目标 (Auto Rotate)
        /// </summary>
        public static void LookAt(Transform rotateTar, Vector3 position, Vector2 head)
        {
            float angle = CalculateAngle(head, rotateTar.position, position);
            rotateTar.transform.localEulerAngles = new Vector3(0, 0, angle);
        }


    }
}
