using UnityEngine;

public class Rotate : MonoBehaviour {
	private float _frame = 0;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Only this frame's delta, so the spin is 30 degrees per second.
		_frame = Time.deltaTime;
		transform.Rotate (new Vector3 (0, _frame * 30f, 0));
	}
}
