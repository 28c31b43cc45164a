/*
 * Two seconds after Start, fades each direct child that has a SpriteRenderer to transparent over
 * 0.6 seconds, then destroys this object once that time has passed; grandchildren are not faded.
 */
using DG.Tweening;
using GameFrame;
using System.Collections;
using UnityEngine;

public class ShowDelaydes : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(FadeAndDestroy());
    }
    IEnumerator FadeAndDestroy()
    {
        yield return new WaitForSeconds(2);
        foreach (Transform tr in this.transform)
        {
            SpriteRenderer spr = tr.GetComponent<SpriteRenderer>();
            if (spr != null)
            {
                spr.DOFade(0, 0.6f);
            }
        }
        yield return new WaitForSeconds(0.6f);
        Destroy(this.gameObject);
    }
}
