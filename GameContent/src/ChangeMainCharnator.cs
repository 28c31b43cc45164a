/*
 * Holds two components: one, added at runtime to a clickable object, passes its own transform to
 * its owning MoveToOpen on release and plays the key sound; the other bobs an object back and
 * forth from where it started.
 */
using UnityEngine;
using GameFrame;

public class ClickToMove : MonoBehaviour , IClickable
{
    private MoveToOpen parent;
    public string order;
    public static void AddClickToMove(GameObject go,MoveToOpen parent ,string order)
    {
        go.AddComponent<ClickToMove>().Sets(parent, order);
    }
    public void Sets(MoveToOpen parent,string order)
    {
        this.parent = parent; this.order = order;
    }
    #region IClickable
    public void PressDown(Vector3 inputPosition)
    {
        
    }

    public void Pressing(Vector3 inputPosition)
    {
        
    }

    public void PressUp(Vector3 inputPosition)
    {
        parent.ClickATarget(transform);
        SoundsManager.PlaySound_Key();
    }

    #endregion
}

public class NextMainMoveScript : MonoBehaviour
{
    float x, y, z;
    float lr;//方向
    public bool toTop;

    void Start()
    {
        x = transform.position.x;
        y = transform.position.y;
        z = transform.position.z;

        // The sign of the x scale sets the direction, so a mirrored sprite bobs the other way; a
        // zero scale counts as -1.
        lr = transform.localScale.x > 0 ? 1 : -1;
    }

    void Update()
    {
        if (!toTop)
        {
            // PingPong over 0.5, divided by 5, gives an offset from 0 to 0.1 units with one round
            // trip each second.
            transform.position = new Vector3(x + Mathf.PingPong(Time.time, 0.5f) / 5f * lr, y, z);
        }
        else
        {
            transform.position = new Vector3(x, y + Mathf.PingPong(Time.time, 0.5f) / 5f * lr, z);
        }
    }

   
}
