/*
 * Runs an abacus puzzle in which each bead moves between its starting spot and a raised spot when
 * clicked. Start gives every bead its index, puts it on the Clickable layer and records its
 * starting local position. ChildrenClick then flips that bead's flag and tweens the bead. It
 * rebuilds the key from all the flags and solves the puzzle once, when the needed steps are done
 * and the key matches. Start must run before any click, because it creates both arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFrame;

namespace GameContent
{
    // Abacus puzzle: each bead slides up or back down; the key is 0 (down) or 1 (up) per bead in
    // order, and correctKey solves it.
    public class AbacusDoor : AbstractPuzzleSolved
    {
        public List<Abacus_Child> beads;
        public float distance;
        public string correctKey;
        bool[] ups;
        Vector3[] rawPositions;
        bool solved;

        // Use this for initialization
        void Start()
        {
            ups = new bool[beads.Count];
            rawPositions = new Vector3[beads.Count];
            for (int i = 0; i < beads.Count; i++)
            {
                beads[i].SetParent(this);
                // The index lets ChildrenClick find this bead's slot in ups and rawPositions.
                beads[i].order = i;
                beads[i].gameObject.layer = LayerMask.NameToLayer("Clickable");
                // Each move aims at this start position plus an offset, so a half-finished tween
                // never shifts where the bead rests.
                rawPositions[i] = beads[i].transform.localPosition;
            }
        }

        public void ChildrenClick(Abacus_Child child)
        {
            if (solved)
            {
                return;
            }
            SoundsManager.PlaySound_Key();
            int i = child.order;
            ups[i] = !ups[i];
            // Stops a running tween, so fast repeated clicks don't fight over the position.
            child.transform.DOKill();
            child.transform.DOLocalMove(rawPositions[i] + (ups[i] ? Vector3.up * distance : Vector3.zero), 0.2f);

            // Example: with three beads where only the second is up, the key is "010".
            string key = string.Empty;
            foreach (var up in ups)
            {
                key += up ? "1" : "0";
            }
            // Both conditions are needed, and solved then blocks any further clicks or sounds.
            if (Steps.CheckStep(stepsNeed) && key == correctKey)
            {
                solved = true;
                PuzzleSolve();
            }
        }
    }
}
