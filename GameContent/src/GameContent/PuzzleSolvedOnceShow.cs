/*
 * Calls PuzzleSolve as soon as the object starts, with no condition.
 */
using UnityEngine;
using GameFrame;
namespace GameContent {
    /// <summary>
    /// 纯一次谜题触发
    /// </summary>
    public class PuzzleSolvedOnceShow : AbstractPuzzleSolved
    {
        void Start()
        {
            PuzzleSolve();
        }
    }
}
