using UnityEngine;

[RequireComponent (typeof (Light))]
public class Torch : MonoBehaviour {
	private const float INTENSITY = 4.0f;
	private Light _light;
	private float _frame = 0;

	// Use this for initialization
	void Start () {
		_light = GetComponent<Light> ();
		_light.intensity = INTENSITY;
	}
	
	// Update is called once per frame
	void Update () {
		_frame += Time.deltaTime;
		// Falls from 4 to about 3.2 over 0.2 s, then snaps back to 4, giving a flicker.
		_light.intensity = INTENSITY - _frame * 4.0f;
		if (0.2f < _frame) {
			_frame = 0.0f;
		}
	}
}
