/*
 * Waits one frame and then 0.2 seconds after Start, then returns to the main view through
 * UIManager.BackToMainDo.
 */
using GameFrame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayBack : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(BackAfterDelay());
    }

    IEnumerator BackAfterDelay()
    {
        yield return null;
        yield return new WaitForSeconds(0.2f);
        UIManager.instance.BackToMainDo();
    }
}
