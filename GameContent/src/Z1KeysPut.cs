/*
 * Clicking this slot with any of the three Z1 key tools selected uses up that tool and reveals one
 * of the key objects in its place. The key is saved as 6 and this slot as -6 in PlayerPrefs before
 * the slot hides. ShowHide, passed as the UseTool callback, repeats the same reveal steps.
 */
using GameFrame;
using UnityEngine;

public class Z1KeysPut : MonoBehaviour
{
    public GameObject[] keys;
    private GameObject showKey;

    void Start()
    {
        Extend.AddClickUp(gameObject, PutKeys);
    }

    private void PutKeys(GameObject go)
    {
        string choosingName = UIManager.instance.GetCurrentToolName();
        if (choosingName=="Z1_TheKey1" || choosingName == "Z1_TheKey2" || choosingName == "Z1_TheKey3")
        {
            foreach (GameObject go2 in keys)
            {
                // The loop keeps overwriting showKey, so the last inactive entry in keys is the
                // one revealed.
                if (!go2.activeInHierarchy)
                {
                    showKey = go2;
                }
            }
            ClickOnTools coT = UIManager.instance.choosingTool.GetComponent<ClickOnTools>();
            coT.UseTool(transform.position, Vector3.zero, ShowHide);
            coT.DestoryTool();
            showKey.SetActive(true);
            PlayerPrefs.SetInt(showKey.name, 6);
            PlayerPrefs.SetInt(this.name, -6);
            gameObject.SetActive(false);
        }
    }
    private void ShowHide()
    {
        showKey.SetActive(true);
        PlayerPrefs.SetInt(showKey.name, 6);
        PlayerPrefs.SetInt(this.name, -6);
        gameObject.SetActive(false);
    }
}
