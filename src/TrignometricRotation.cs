/*
 * Swings the local Euler angles around the starting rotation by sin(time since level load ×
 * frequency) × limit degrees per axis. Nothing is written unless both AngleLimit and
 * RotationFrequency are non-zero vectors, so a zero in either leaves the rotation alone.
 */
using UnityEngine;

public class TrignometricRotation : MonoBehaviour
{
	public Vector3 AngleLimit;
	public Vector3 RotationFrequency;
	Vector3 FinalRotation;
	Vector3 StartRotation;

	void Start ()
	{
		StartRotation = transform.localEulerAngles;
	}

	void Update ()
	{
		if (AngleLimit != Vector3.zero && RotationFrequency != Vector3.zero) {
			FinalRotation.x = StartRotation.x + Mathf.Sin (Time.timeSinceLevelLoad * RotationFrequency.x) * AngleLimit.x;
			FinalRotation.y = StartRotation.y + Mathf.Sin (Time.timeSinceLevelLoad * RotationFrequency.y) * AngleLimit.y;
			FinalRotation.z = StartRotation.z + Mathf.Sin (Time.timeSinceLevelLoad * RotationFrequency.z) * AngleLimit.z;
			transform.localEulerAngles = FinalRotation;
		}
	}
}
