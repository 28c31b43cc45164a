/*
 * Shows one ending at start: end3 if EndBestBnedbestst is 6, else end2 if EndBestBnedbestst2 is 6,
 * else end1.
 */
using UnityEngine;

public class EndCheckShow : MonoBehaviour
{
    public GameObject end1, end2, end3;
    void Start()
    {
        if (PlayerPrefs.GetInt("EndBestBnedbestst")==6)
        {
            end3.SetActive(true);
        }else if (PlayerPrefs.GetInt("EndBestBnedbestst2") == 6)
        {
            end2.SetActive(true);
        }
        else
        {
            end1.SetActive(true);
        }
    }
}
