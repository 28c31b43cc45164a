/*
 * A swap puzzle. Start gives each object in moveTars a ClickToMove that carries its index as an
 * order string, and clicks reach ClickATarget. A first click selects a piece, a second click on it
 * deselects it, and a click on another piece within maxDistance swaps the two by tween and swaps
 * their order strings. nowOrder joins the pieces' orders in moveTars order after each click. When
 * it equals correctOrder at the end of a swap, FinishTrans checks stepsNeed, records stepsAdd,
 * stops input and calls PuzzleSolve.
 */
using GameFrame;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class MoveToOpen : AbstractPuzzleSolved
{
    public List<GameObject> moveTars;
    /// <summary>
    /// For example, three pieces after swapping the first two give "102"; indices of 10 or more add
    /// two characters each.
    /// </summary>
    [HideInInspector]public string nowOrder;
    public string correctOrder;
    public Color choosingColor = Color.red;
    public Color normalColor = Color.white;
    public float maxDistance = 1000;
    public bool finishColliderContinue;
    public bool onlyX;
    public bool onlyY;
    Transform choosingTar;
    /// <summary>
    /// False while a swap tween runs and after the puzzle is finished, so clicks are ignored then.
    /// </summary>
    bool _on = true;
    // Start is called before the first frame update
    void Start()
    {
        for ( int i = 0; i < moveTars.Count; i++ )
        {
            ClickToMove.AddClickToMove( moveTars[i], this, i.ToString() );
        }
    }

    public void ClickATarget(Transform tr )
    {
        if ( _on == false )
            return;
        if (choosingTar == null )
        {
            choosingTar = tr;
            tr.GetComponent<SpriteRenderer>().color = choosingColor;
            tr.GetComponent<Collider2D>().enabled = false;
        }
        else if ( choosingTar == tr )
        {
            choosingTar = null;
            tr.GetComponent<SpriteRenderer>().color = normalColor;
            tr.GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            // A second piece that is too far away turns both colliders back on, but the first
            // piece stays selected and colored.
            if ( Vector3.Distance( tr.position, choosingTar.position ) > maxDistance )
            {
                Debug.Log( Vector3.Distance( tr.position, choosingTar.position ) + " > maxDistance" );
                tr.GetComponent<Collider2D>().enabled = true;
                choosingTar.GetComponent<Collider2D>().enabled = true;
                return;
            }
            _on = false;
            tr.GetComponent<Collider2D>().enabled = false;
            choosingTar.GetComponent<Collider2D>().enabled = false;
            Vector3 rawPos = tr.position;
            Quaternion rawRo = tr.rotation;
            Vector3 tarPos = choosingTar.position;
            Quaternion tarRo = choosingTar.rotation;
            tr.GetComponent<SpriteRenderer>().color = choosingColor;
            Tweener tweener = null;
            if (onlyX)
            {
                tweener = tr.DOMoveX( tarPos.x, 0.2f );
            }
            else if ( onlyY )
            {
                tweener = tr.DOMoveY( tarPos.y, 0.2f );
            }
            else
            {
                tweener = tr.DOMove( tarPos, 0.2f );
            }
            // The swap finishes only when tr's tween is killed: rotations are exchanged, colliders
            // and input restored, colors reset, and the order checked.
            tweener.OnKill( () => 
            {
                tr.rotation = tarRo;
                choosingTar.rotation = rawRo;
                tr.GetComponent<Collider2D>().enabled = true;
                choosingTar.GetComponent<Collider2D>().enabled = true;
                _on = true;
                choosingTar.GetComponent<SpriteRenderer>().color = normalColor;
                tr.GetComponent<SpriteRenderer>().color = normalColor;
                choosingTar = null;
                if ( correctOrder == nowOrder )
                {
                    FinishTrans();
                }
            } );

            if (onlyX)
            {
                choosingTar.DOMoveX( rawPos.x, 0.2f );
            }
            else if ( onlyY )
            {
                choosingTar.DOMoveY( rawPos.y, 0.2f );
            }
            else
            {
                choosingTar.DOMove( rawPos, 0.2f );
            }
            // Orders are swapped right away, before the tweens end, so UpdateOrders below already
            // holds the new arrangement when OnKill compares it.
            ChangeOrder( choosingTar, tr );
        }
        UpdateOrders();
    }

    void ChangeOrder(Transform t, Transform t2)
    {
        string rawOrder = t.GetComponent<ClickToMove>().order;
        t.GetComponent<ClickToMove>().order = t2.GetComponent<ClickToMove>().order;
        t2.GetComponent<ClickToMove>().order = rawOrder;
        SoundsManager.PlaySound_Key();
    }

    void UpdateOrders()
    {
        nowOrder = string.Empty;
        foreach ( var item in moveTars )
        {
            nowOrder += item.GetComponent<ClickToMove>().order;
        }
        Debug.Log( nowOrder );
    }

    void FinishTrans()
    {
        SoundsManager.PlaySound_OpenDoor();
        // The door sound plays even if the step check then fails, and in that case the puzzle
        // stays playable.
        if (stepsNeed.Count > 0 )
        {
            if ( Steps.CheckStep( stepsNeed ) == false )
                return;
        }
        for ( int i = 0; i < moveTars.Count; i++ )
        {
            // With finishColliderContinue set, pieces stay clickable, but _on still blocks any
            // further swaps.
            if ( finishColliderContinue == false )
                moveTars[i].GetComponent<Collider2D>().enabled = false;
        }
        if (string.IsNullOrEmpty(stepsAdd) == false)
        {
            Steps.AddStep( stepsAdd );
        }
        _on = false;
        PuzzleSolve();

    }
}
