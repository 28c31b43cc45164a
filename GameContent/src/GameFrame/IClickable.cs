using UnityEngine;

namespace GameFrame
{
    // Anything that GameController's taps reach (on the Clickable layer).
    public interface IClickable
    {
        void PressDown(Vector3 inputPosition);

        void Pressing(Vector3 inputPosition);

        void PressUp(Vector3 inputPosition);
    }
}
