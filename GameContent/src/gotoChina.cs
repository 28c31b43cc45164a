/*
 * Scales its root child in with an overshoot ease over 0.4 seconds and wires two buttons found by
 * path under root. No quits the application, and ok opens PurchaseManager.updata_apkURL. The
 * children root/no, root/ok, root/message1 and root/message must exist, since each lookup result
 * is used directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameFrame;

public class gotoChina : MonoBehaviour
{
    private Button close_btn1, updata_btn;
    private Transform root;
    private Text titleMessage;
    private Text messageText;
    public Text tipText;
    void Awake()
    {
        root = transform.Find("root");
        root.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack);
        close_btn1 = transform.Find("root/no").GetComponent<Button>();
        updata_btn = transform.Find("root/ok").GetComponent<Button>();
        titleMessage = transform.Find("root/message1").GetComponent<Text>();
        messageText = transform.Find("root/message").GetComponent<Text>();
        close_btn1.onClick.AddListener(NoUp);
        updata_btn.onClick.AddListener(OkUp);
    }

    public void OkUp()
    {
        Application.OpenURL(PurchaseManager.updata_apkURL);
    }
    public void NoUp()
    {
        Application.Quit();
    }
}
