/*
 * Clickable piece of an AbacusDoor: a press forwards this child to the parent given by SetParent,
 * so SetParent must run before any press, while drag and release do nothing.
 */
using UnityEngine;
using GameFrame;

namespace GameContent
{
    public class Abacus_Child : MonoBehaviour, IClickable
    {
        AbacusDoor _parent;
        int _order;
        public int order { get => _order; set => _order = value; }
        public void PressDown( Vector3 inputPosition )
        {
            _parent.ChildrenClick( this );
        }

        public void Pressing( Vector3 inputPosition )
        {
        }

        public void PressUp( Vector3 inputPosition )
        {
        }

        public void SetParent( AbacusDoor parent )
        {
            _parent = parent;
        }
    }

}
