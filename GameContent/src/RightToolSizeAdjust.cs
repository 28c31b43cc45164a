/*
 * Keeps a column of child tools evenly spaced. The gap is the y distance between tool1 and tool2,
 * measured in Start. Whenever children change, the newest child is placed one gap below the child
 * before it. The RectTransform height is set to 103 per child, and children from index 5 on are
 * placed from tool1 downward.
 */
using UnityEngine;
using GameFrame;

public class RightToolSizeAdjust : MonoBehaviour
{

    public Transform tool1,tool2;

    private float distance;
    // Use this for initialization
    void Start()
    {
        distance = tool1.position.y - tool2.position.y;
    }

    private void OnTransformChildrenChanged()
    {
        // Runs on any change to the children and assumes there are at least two.
        transform.GetChild(transform.childCount - 1).position = transform.GetChild(transform.childCount - 2).position + Vector3.down * distance;
        var rect = GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, transform.childCount * 103);  //直接设置为一个确定的值即可
        if (transform.childCount > 5)
        {
            // For example, with a gap of 100, child 5 ends up 500 below tool1 and child 6 ends up
            // 600 below it.
            for (int i = 5; i < transform.childCount; i++)
            {
                transform.GetChild(i).position = new Vector3(tool1.position.x, tool1.position.y - distance * i, tool1.position.z);
            }
        }
    }
}
