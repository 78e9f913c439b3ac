using UnityEngine;

public class Rot2 : MonoBehaviour {
	private float _frame = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		_frame += Time.deltaTime;
		// Flips 180 degrees about every 0.42 s; the reset drops any overshoot.
		if (0.42f < _frame) {
			gameObject.transform.Rotate (new Vector3 (0, 180, 0));
			_frame = 0f;
		}
	}
}
