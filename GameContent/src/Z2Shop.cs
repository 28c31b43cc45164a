/*
 * A selection puzzle. The up and down buttons move the choosingK marker between the pos slots,
 * wrapping at both ends, and confirm checks the choice. A confirm solves the puzzle only when the
 * marker is on correctIndex, that index has not been saved as solved, and
 * Steps.CheckStep(stepsNeed) passes. Any other confirm flashes the marker red.
 */
using DG.Tweening;
using UnityEngine;
using GameFrame;

public class Z2Shop : AbstractPuzzleSolved
{
    public GameObject up, down, confirm, choosingK;
    public Transform[] pos;
    [Tooltip("0:电池，1：房卡")] public int correctIndex;
    public GameObject show;
    private int currePos;
    private void Start()
    {
        currePos = 0;
        Extend.AddClickUp(up, CLickUp);
        Extend.AddClickUp(down, ClickDown);
        Extend.AddClickUp(confirm, ShopM);
    }

    void CLickUp(GameObject go)
    {
        if (go == up)
        {
            SetNextPosIndex();
            choosingK.transform.position = pos[currePos].position;
        }
    }
    void ClickDown(GameObject o)
    {
        if (o == down)
        {
            SetPreviousIndex();
            choosingK.transform.position = pos[currePos].position;
        }
    }
    void ShopM(GameObject go)
    {
        if (go == confirm)
        {

            if (currePos == correctIndex&&PlayerPrefs.GetString("Z2Shop"+correctIndex)!="Soloved"&&Steps.CheckStep(stepsNeed))
            {
                PuzzleSolve();
                // The solved flag is keyed by correctIndex, so it persists and blocks another
                // solve for the same index.
                PlayerPrefs.SetString("Z2Shop"+correctIndex, "Soloved");
            }else
            {
                Debug.Log((currePos == correctIndex) + ":" + (PlayerPrefs.GetString("Z2Shop" + correctIndex) != "Soloved") + ":" + Steps.CheckStep(stepsNeed));
                // Four yoyo loops of 0.1 seconds turn the marker red and back twice, and OnKill
                // resets it to white whenever the tween is killed.
                choosingK.GetComponent<SpriteRenderer>().DOColor(Color.red, 0.1f).SetLoops(4, LoopType.Yoyo).OnKill(() => {
                    choosingK.GetComponent<SpriteRenderer>().color = Color.white;
                });
            }
        }
    }
    /// <summary>
    /// Up lowers the index and down raises it, each wrapping: with three slots, up from 0 gives 2
    /// and down from 2 gives 0.
    /// </summary>
    void SetNextPosIndex()
    {
        currePos--;
        currePos = currePos < 0 ? pos.Length - 1 : currePos;
    }

    void SetPreviousIndex()
    {
        currePos++;
        currePos = currePos > pos.Length -1 ? 0 : currePos;
    }
}
