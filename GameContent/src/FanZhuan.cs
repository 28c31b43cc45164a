using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class FanZhuan : MonoBehaviour, IPointerClickHandler
{
    public Sprite s2;
    private Sprite raw;
    private bool hasF, fing;

    void Start()
    {
        raw = GetComponent<Image>().sprite;
    }

    void FanZ()
    {
        // Clicks are ignored while a flip is running.
        if (fing)
        {
            return;
        }
        fing = true;
        Sprite showTurn = hasF ? raw : s2;
        // Shrinks to zero width, swaps the sprite while edge-on, then grows back. hasF tracks
        // which face is showing.
        transform.DOScaleX(0f, 0.2f).OnKill(() =>
          {
              GetComponent<Image>().sprite = showTurn;
              transform.DOScale(1f, 0.2f);
              hasF = !hasF;
              fing = false;
          });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FanZ();
    }
}
