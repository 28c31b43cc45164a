/*
 * Types out the Text's starting content at 0.1 seconds per character, so 20 characters take 2
 * seconds, then pops show in from zero scale with an overshoot ease over 0.8 seconds.
 */
using DG.Tweening;
using GameFrame;
using UnityEngine;
using UnityEngine.UI;

public class TxtTypeShowScroe : MonoBehaviour
{
    public Text text;
    public GameObject show;
    void Start()
    {
        text = GetComponent<Text>();
        string str = text.text;
        text.text = string.Empty;
        text.DOText(str, str.Length * 0.1f).OnKill(ShowShow);
    }

    private void ShowShow()
    {
        show.SetActive(true);
        show.transform.localScale = Vector3.zero;
        show.transform.DOScale(1, 0.8f).SetEase(Ease.OutBack);
    }
}
