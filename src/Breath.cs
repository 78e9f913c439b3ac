/*
 * Gives the object an endless breathing squash: after a random delay, iTween scales it narrower
 * and taller and back again.
 */
using UnityEngine;
using System.Collections;

public class Breath : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(Run());

	}

	//======================================================================
	IEnumerator Run () {


		// Delays the start by a multiple of 0.1 seconds so several objects do not breathe in step.
		yield return new WaitForSeconds(0.1f * RandomUtils.getInt(0, 10));

		var scale = transform.localScale;
		// pingPong swings between the starting scale and 95% width, 105% height, taking 0.8
		// seconds per leg.
		iTween.ScaleTo(gameObject, 
			iTween.Hash("x", scale.x*0.95f,"y", scale.y*1.05f, "time", 0.8f, "islocal", true, "loopType", "pingPong", "easeType", "easeOutQuart"));
		
	}
}
