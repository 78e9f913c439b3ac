using UnityEngine;

[RequireComponent (typeof (Light))]
public class Torch2 : MonoBehaviour {
	private Light _light;
	private float _frame = 0;
	
	// Use this for initialization
	void Start () {
		_light = GetComponent<Light> ();
		_light.intensity = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		_frame += Time.deltaTime;
		// Fades from 1 to about 0.4 over 1.2 s, then jumps back to 1.
		_light.intensity = 1f - _frame * 0.5f;
		if (1.2f < _frame) {
			_frame = 0.0f;
		}
	}
}
