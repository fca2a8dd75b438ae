/*
 * Turns the main camera each frame by mouse movement times lookSensitivity: vertical movement
 * pitches, horizontal movement yaws, and roll is unchanged.
 */
using UnityEngine;

public class SimpleMouseLook : MonoBehaviour {
	public float lookSensitivity;
	public Camera cam;

	void Start() {
		// Replaces any camera assigned in the inspector with the main camera.
		cam = Camera.main;
	}

	void Update() {
		Vector3 rotate = Vector3.zero;
		rotate.x += -Input.GetAxis("Mouse Y");
		rotate.y += Input.GetAxis("Mouse X");
		rotate *= lookSensitivity;
		cam.transform.localEulerAngles += new Vector3(rotate.x, rotate.y, 0);
	}
}
