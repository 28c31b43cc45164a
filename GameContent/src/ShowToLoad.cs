/*
 * One second after Start, returns to the main view, spawns the TimeChange transition prefab and
 * loads scene Z5LeftRoom from folder Z5.
 */
using GameFrame;
using GameContent;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowToLoad : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadAfterDelay());
    }

    IEnumerator LoadAfterDelay()
    {
        yield return new WaitForSeconds(1);
        UIManager.instance.BackToMainDo();
        Instantiate(Resources.Load("TimeChange"));
        ClickToLoadScene.LoadMain("Z5", "Z5LeftRoom");
    }
}
