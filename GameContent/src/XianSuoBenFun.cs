/*
 * A combining board. Clicking an item button moves it between the right pool and the left
 * selection area, and rightChoosing tracks what is currently on the left. Pressing combine checks
 * a non-empty selection against five fixed recipes. A match hides the ingredients, reveals the
 * result object and records both in PlayerPrefs; any other selection starts a lockout held in
 * wrongTime. While wrongTime is positive, Update shows its whole seconds in remainTime and hides
 * the combine button. The lockout survives disabling: its end time is saved as a string and the
 * remainder is recomputed on enable. In both cases every item on the left is sent back to the
 * right afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XianSuoBenFun : MonoBehaviour
{
    public Transform left, right;
    public List<Transform> rightChoosing;
    public Button combine;
    public Text remainTime;
    private double wrongTime;
    void Start()
    {
        rightChoosing = new List<Transform>();
        StartCoroutine(SetButtons());
    }

    private void OnEnable()
    {
        if (PlayerPrefs.GetString("XSWrongTime",string.Empty)!=string.Empty)
        {
            // The remaining lockout is the saved end time minus now, clamped at zero; a saved end
            // 30 seconds ahead, re-enabled 10 seconds later, leaves 20.
            wrongTime = (Convert.ToDateTime(PlayerPrefs.GetString("XSWrongTime")) - DateTime.Now).TotalSeconds;
            wrongTime = wrongTime < 0 ? 0 : wrongTime;
        }
        
    }
    void Update()
    {
        if (wrongTime>0)
        {
            wrongTime -= Time.deltaTime;
            remainTime.text = ((int)wrongTime).ToString();
            if (!remainTime.gameObject.activeInHierarchy)
            {
                remainTime.gameObject.SetActive(true);
            }
            if (combine.gameObject.activeInHierarchy)
            {
                combine.gameObject.SetActive(false);
            }
        }
        else
        {
            if (remainTime.gameObject.activeInHierarchy)
            {
                remainTime.gameObject.SetActive(false);
            }
            if (!combine.gameObject.activeInHierarchy)
            {
                combine.gameObject.SetActive(true);
            }
        }
    }

    IEnumerator SetButtons()
    {
        foreach (Transform tr in right)
        {
            // Each iteration has its own tr, so every button moves its own transform wherever it
            // currently sits.
            tr.GetComponent<Button>().onClick.AddListener(() =>
            {
                PutToRightOrLeft(tr);
            });
            yield return null;
        }
        combine.onClick.AddListener(() => 
        {
            ClickToCombine();
        });
    }
    public void ClickToCombine()
    {
        Debug.Log("combi");
        StartCoroutine(Combine());
    }

    private void PutToRightOrLeft(Transform tr)
    {
        if (tr.parent==left)
        {
            tr.SetParent(right);
            if (rightChoosing.Contains(tr))
            {
                rightChoosing.Remove(tr);
            }
        }else if (tr.parent==right)
        {
            tr.SetParent(left);
            rightChoosing.Add(tr);
        }
    }

    IEnumerator Combine()
    {
        // An empty selection does nothing and keeps the current list.
        if (rightChoosing.Count==0)
        {
            yield break;
        }
        string allName = string.Empty;
        foreach (Transform tr in rightChoosing)
        {
            allName += tr.name;
        }
        yield return null;
        // Names are matched as substrings of the joined names. The trailing underscore keeps
        // XSB_XS1_ from matching inside XSB_XS13_, and the count check rules out extra items.
        if (rightChoosing.Count==2&&allName.Contains("XSB_XS1_") && allName.Contains("XSB_XS2_"))
        {
            yield return HeCheng("XSB_XS13_");
        }else if (rightChoosing.Count == 4 && allName.Contains("XSB_XS12_") && allName.Contains("XSB_XS7_") && allName.Contains("XSB_XS8_") && allName.Contains("XSB_XS9_"))
        {
            yield return HeCheng("XSB_XS14_");
        } else if (rightChoosing.Count == 2 && allName.Contains("XSB_XS10_") && allName.Contains("XSB_XS11_"))
        {
            yield return HeCheng("XSB_XS15_");
        }else if (rightChoosing.Count==4 && allName.Contains("XSB_XS13_") && allName.Contains("XSB_XS3_") && allName.Contains("XSB_XS4_") && allName.Contains("XSB_XS5_"))
        {
            PlayerPrefs.SetInt("EndBestBnedbestst2", 6);
            yield return HeCheng("XSB_XS16_");

        }else if (rightChoosing.Count == 3 && allName.Contains("XSB_XS16_") && allName.Contains("XSB_XS14_") && allName.Contains("XSB_XS15_"))
        {
            PlayerPrefs.SetInt("EndBestBnedbestst", 6);
            yield return HeCheng("XSB_XS17_");
        }else
        {
            // A wrong combination locks combining for one second.
            wrongTime = 1;
            PlayerPrefs.SetInt("XSWrongTime", 120);
            while(left.childCount>0)
            {
                left.GetChild(0).SetParent(right);
                yield return null;
            }
        }
        rightChoosing = new List<Transform>();
    }

    IEnumerator HeCheng(string finalName)
    {
        // Find searches only the direct children of right, so the result object must already sit
        // there; it is revealed only after the ingredients are hidden.
        Transform showT = right.Find(finalName);
        showT.SetParent(left);
        PlayerPrefs.SetInt(finalName, 6);
        foreach (Transform tr in rightChoosing)
        {
            // Used ingredients are saved as -6, and the result is saved as 6.
            PlayerPrefs.SetInt(tr.name, -6);
            tr.gameObject.SetActive(false);
            yield return null;
        }
        yield return null;
        showT.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        while (left.childCount > 0)
        {
            left.GetChild(0).SetParent(right);
            yield return null;
        }
    }

    void OnDisable()
    {
        if (wrongTime >= 0)
        {
            PlayerPrefs.SetString("XSWrongTime", DateTime.Now.AddSeconds(wrongTime).ToString());
        }
    }
}
