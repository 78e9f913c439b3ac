using UnityEngine;

public class Rot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Turns 2 degrees per frame, so spin speed depends on frame rate.
		gameObject.transform.Rotate (new Vector3 (0, 2, 0));

	}
}
