using DG.Tweening;
using GameFrame;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class EndGame : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
