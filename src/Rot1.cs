using UnityEngine;

public class Rot1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 4 degrees per frame; at 60 fps that is 240 degrees a second.
		gameObject.transform.Rotate (new Vector3 (0, 4, 0));

	}
}
