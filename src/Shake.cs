/*
 * Pulses the scale along a sine in unscaled time while Active. The default height swings the scale
 * between -0.3 and 2.3.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

	float timer;
	public float height = 1.3f;
	public float speed = 5f;
	public bool Active = true;

	void Update () {
		if(Active){
			transform.localScale = Vector3.one + Vector3.one * (Mathf.Sin(Time.unscaledTime * speed) * height);
		}
	}
}
