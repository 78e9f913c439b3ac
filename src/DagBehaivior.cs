using UnityEngine;

public class DagBehaivior : MonoBehaviour {
	float time = 0;
	float speed = 0;

	// Use this for initialization
	void Start () {
		speed = 0.8f + 0.05f * RandomUtils.getInt(0, 8);
	}
	
	// Update is called once per frame
	void Update () {
		// time holds only this frame's delta, so movement is speed units per second.
		time = Time.deltaTime;
		transform.Translate(new Vector3(-1.0f * speed * time, 0f, 0f));
		// Passing x 0 wraps back to x 18 with a new speed in 0.1 steps from 0.8.
		if (transform.localPosition.x < 0.0f) {
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3(18.0f, p.y, p.z);
			speed = 0.8f + 0.1f * RandomUtils.getInt(0, 4);
		}
	}
}
