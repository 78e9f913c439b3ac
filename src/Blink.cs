/*
 * Makes the assigned UI graphic blink forever by toggling its enabled flag from a coroutine
 * started once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Blink : MonoBehaviour {

	[SerializeField] Graphic target;

	// Use this for initialization
	void Start () {
		StartCoroutine(Run());	
	}
	
	//===================================================
	IEnumerator Run() {

		// Each cycle lasts 1.2 seconds: visible for 1 second, then hidden for 0.2.
		while(true) {
			target.enabled = true;
			yield return new WaitForSeconds(1f);
			target.enabled = false;
			yield return new WaitForSeconds(0.2f);
		}

	}


}
