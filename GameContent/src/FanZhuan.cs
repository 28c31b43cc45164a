using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class FanZhuan : MonoBehaviour, IPointerClickHandler
{
    public Sprite s2;
    private Sprite raw;
    private bool flipped, flipping;

    void Start()
    {
        raw = GetComponent<Image>().sprite;
    }

    void Flip()
    {
        // Clicks are ignored while a flip is running.
        if (flipping)
        {
            return;
        }
        flipping = true;
        Sprite showTurn = flipped ? raw : s2;
        // Shrinks to zero width, swaps the sprite while edge-on, then grows back. flipped tracks
        // which face is showing.
        transform.DOScaleX(0f, 0.2f).OnKill(() =>
          {
              GetComponent<Image>().sprite = showTurn;
              transform.DOScale(1f, 0.2f);
              flipped = !flipped;
              flipping = false;
          });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Flip();
    }
}
