/*
 * On each enable, shows each direct child only if the PlayerPrefs int keyed by its name minus the
 * last character equals 6; otherwise hides it.
 */
using GameFrame;
using System.Collections.Generic;
using UnityEngine;

public class CheckXsShow : MonoBehaviour
{
    private string sp="_";
    private void OnEnable()
    {
        foreach (Transform tr in this.transform)
        {
            if (PlayerPrefs.GetInt(tr.name.Remove(tr.name.Length-1,1))==6)
            {
                tr.gameObject.SetActive(true);
            }
            else
            {
                tr.gameObject.SetActive(false);
            }
        }
    }
}
