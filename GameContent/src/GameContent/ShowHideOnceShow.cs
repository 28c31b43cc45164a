/*
 * Calls PuzzleSolve at start. With onlyOnce it runs only the first time, marked by 5 saved under
 * the object's name, and is skipped once that mark exists.
 */
using GameFrame;

namespace GameContent
{
    /// <summary>
    /// 纯一次谜题触发
    /// </summary>
    public class ShowHideOnceShow : AbstractPuzzleSolved
    {
        public bool onlyOnce;
        void Start()
        {
            if (onlyOnce)
            {
                if (UnityEngine.PlayerPrefs.GetInt(name) == 5)
                {
                    return;
                }
                UnityEngine.PlayerPrefs.SetInt(name, 5);

            }
            PuzzleSolve();
        }


    }
}
