/*
 * Clicking this object returns to the main view through UIManager.BackToMainDo.
 */
using GameFrame;
using UnityEngine;
public class DialugueNo : MonoBehaviour{
    void Start()
    {
        Extend.AddClickUp(this.gameObject, No);
    }

    private void No(GameObject go)
    {
        UIManager.instance.BackToMainDo();
    }
}
