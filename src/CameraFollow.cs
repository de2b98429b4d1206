/*
 * Snaps the camera's x to the ball's x on each late update, but only while the ball's x lies
 * between 11 and 18; otherwise the camera holds still.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	Transform ballTrf;
	Transform camTrf;
	float horDistance;

	void Awake()
	{
		camTrf = transform;
		ballTrf = GameObject.Find ("Ball").transform;
	}

	void LateUpdate () {
		horDistance = ballTrf.position.x - camTrf.position.x;

		if (ballTrf.position.x > 11f && ballTrf.position.x < 18f) {
			camTrf.Translate (Vector3.right * horDistance);
		}
	}
}
