/*
 * Each time the object is enabled, its Image snaps to opaque black and fades out over 0.6 seconds,
 * after which the object disables itself. DOKill stops a fade still running from an earlier
 * enable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScreenBlack : MonoBehaviour
{
    private void OnEnable()
    {
        var img = GetComponent<Image>();
        img.DOKill();
        img.color = Color.black;
        img.DOFade(0, 0.6f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
