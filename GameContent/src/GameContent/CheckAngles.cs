/*
 * Checks a rotation puzzle. Start gives each object in trans a click handler, and every press
 * starts a coroutine that scores each object's z angle by quarter turn. It calls PuzzleSolve when
 * the scores sum to 33.
 */
using DG.Tweening;
using GameFrame;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameContent
{
	public class CheckAngles : AbstractPuzzleSolved
	{
		public Transform[] trans;
		private void Start()
        {
			foreach(Transform t in trans){
				t.gameObject.AddComponent<CheckAngleClick>().checkAngles = this;
			}
        }


		public IEnumerator Check()
        {
			yield return new WaitForSeconds(0.3f);
			int sum = 0;
			string debugString = string.Empty;
            foreach (Transform t in trans)
            {
				int a = GetNum(t.rotation.eulerAngles.z) ;
                sum += a;
				debugString += "_"+a;
            }
			Debug.Log(debugString + "  :  " + sum);
			if (sum == 33)
            {
                PuzzleSolve();
            }
		}

		private int GetNum(float angle)
		{
			// eulerAngles are 0 to 360, so the added-offset tests only match negative input; e.g.
			// 90 gives 2, 270 gives 3, 0 or 360 gives 1, 180 gives 4.
			if(Mathf.Abs(angle - 90) <5f || (angle + 270)< 5f){
				return 2;
			}
			if (Mathf.Abs(angle - 360) < 5f || (Mathf.Abs(angle)<5f))
			{
				return 1;
			}
			if ((angle + 90) < 5f || (Mathf.Abs(angle - 270)) < 5f)
			{
				return 3;
			}
			if (Mathf.Abs(angle - 180) < 5f || ((angle+180) < 5f))
			{
				return 4;
			}
			// Angles more than 5 degrees from a quarter turn score 0.
			return 0;
		}
	}

	/// <summary>
	/// Added at runtime; only PressDown acts, and each press starts its own check, so checks can
	/// overlap.
	/// </summary>
	public class CheckAngleClick: MonoBehaviour,IClickable
	{
		public CheckAngles checkAngles;

		public void PressDown(Vector3 inputPosition)
		{
			StartCoroutine(checkAngles.Check());

		}

		public void Pressing(Vector3 inputPosition)
		{
		}

		public void PressUp(Vector3 inputPosition)
		{
		}
	}
}
