/*
 * On start, calls GameController.CleanSecondary, spawns the TimeChange transition prefab and loads
 * scene Z3HallRight from folder Z3.
 */
using GameFrame;
using GameContent;
using UnityEngine;

public class Z2SetMMFinish : MonoBehaviour
{
    void Start()
    {
        GameController.CleanSecondary();
        Instantiate(Resources.Load("TimeChange"));
        ClickToLoadScene.LoadMain("Z3", "Z3HallRight");
    }
}
