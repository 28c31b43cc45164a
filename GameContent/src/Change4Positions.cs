/*
 * Rotates four objects chosen by the clicked target, each gliding to the next one's position over
 * 0.4 seconds. When the last tween ends, trans is reshuffled so each id in index names the object
 * now at that slot. A flag ignores clicks until then.
 */
using DG.Tweening;
using GameFrame;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Change4Positions : MonoBehaviour 
{
	public List<Transform> trans;

	public GameObject[] tars;
	//触发点击的物体

	public List<int> index;

	/// <summary>
	/// Maps an id to the Transform at the same position in trans; an id missing from index gives -1
	/// and throws.
	/// </summary>
	public Transform this[int i]{
        get{
            return trans[index.IndexOf(i)];
        }
    }


	private void Start(){
		foreach(GameObject go in tars){
			go.AddClickUp(Rotate);
            go.layer = LayerMask.NameToLayer("Clickable");
		}
	}


	bool rotating;
	private void Rotate(GameObject go)
    {
        if(rotating){return;}
		rotating = true;
		int a=1;
		int b=2;
		int c=3;
		int d=4;
		// Any other clicked object keeps ids 1 to 4.
		if(go==tars[0]){
			a=74;b=53;c=70;d=68;
		}
		else if(go==tars[1]){
			a=53;b=41;c=80;d=70;
		}
		else if(go==tars[2]){
			a=41;b=30;c=12;d=80;
		}
		else if(go==tars[3]){
			a=30;b=24;c=13;d=12;
		}
		else if(go==tars[4]){
			a=24;b=3;c=5;d=13;
		}

		// Saved before d's slot is reused as its target.
		Vector3 posA = this[a].position;

		this[a].DOMove(this[b].position, 0.4f);
		this[b].DOMove(this[c].position, 0.4f);
		this[c].DOMove(this[d].position, 0.4f);
		// OnKill runs when d's tween ends; t holds d's object because its slot is overwritten
		// first.
		this[d].DOMove(posA, 0.4f).OnKill(()=>{
			Transform t = this[d];
            Debug.Log(this[d].name);
            trans[index.IndexOf(d)] = this[c];
			trans[index.IndexOf(c)] = this[b];
            trans[index.IndexOf(b)] = this[a];
            trans[index.IndexOf(a)] = t;
            rotating = false;
		}); 
	}
}
