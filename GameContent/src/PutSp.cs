/*
 * When this object is clicked while the selected tool's name equals putName, show fades in over
 * 0.4 seconds and a scene change follows. The main scene loads from loadFolderName and
 * loadSceneName, and the tools named des1 and des2 are removed from under toolRoot if present. Two
 * transition prefabs then play in turn before the black background and des are cleared.
 */
using GameFrame;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameContent;

public class PutSp : MonoBehaviour,IPointerClickHandler
{
    public string putName,loadFolderName,loadSceneName;
    public GameObject show,des;
    public string des1, des2;
    public void OnPointerClick(PointerEventData eventData)
    {
        PutT();
    }

    private void PutT()
    {
        if(UIManager.instance.GetCurrentToolName()==putName)
        {
            show.SetActive(true);
            show.GetComponent<Image>().color = Color.clear;
            show.GetComponent<Image>().DOColor(Color.white, 0.4f).OnKill(Turn);
        }
    }

    private void Turn()
    {
        StartCoroutine(LoadWithTransitions());
    }

    IEnumerator LoadWithTransitions()
    {
        ClickToLoadScene.LoadMain(loadFolderName, loadSceneName);
        Transform tr = UIManager.instance.toolRoot.Find(des1);
        if (tr != null)
        {
            tr.GetComponent<ClickOnTools>().DestoryTool();
        }
        Transform tr2 = UIManager.instance.toolRoot.Find(des2);
        if (tr2 != null)
        {
            tr2.GetComponent<ClickOnTools>().DestoryTool();
        }
        GameObject timeChange = Instantiate(Resources.Load<GameObject>("TimeChange"));
        yield return new WaitForSeconds(1.6f);
        GameObject timeChangeXS = Instantiate(Resources.Load<GameObject>("TimeChangeXS"));
        // This frame between spawning TimeChangeXS and destroying TimeChange lets the two overlays
        // exist together for at least one frame.
        yield return null;
        Destroy(timeChange);
        yield return new WaitForSeconds(2);
        Destroy(timeChangeXS);
        yield return null;
        UIManager.instance.bigBlackBG.SetActive(false);
        Destroy(des);
    }
}
