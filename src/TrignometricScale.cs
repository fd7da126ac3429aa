/*
 * Pulses the local scale around the starting scale, each axis adding sin(time since level load ×
 * frequency) × limit. Example: start 1 and limit 0.2 range between 0.8 and 1.2.
 */
using UnityEngine;

public class TrignometricScale : MonoBehaviour
{
	public Vector3 ScaleLimit;
	public Vector3 ScaleFrequency;
	Vector3 FinalScale;
	Vector3 StartScale;

	void Start ()
	{
		StartScale = transform.localScale;
	}

	void Update ()
	{
		FinalScale.x = StartScale.x + Mathf.Sin (Time.timeSinceLevelLoad * ScaleFrequency.x) * ScaleLimit.x;
		FinalScale.y = StartScale.y + Mathf.Sin (Time.timeSinceLevelLoad * ScaleFrequency.y) * ScaleLimit.y;
		FinalScale.z = StartScale.z + Mathf.Sin (Time.timeSinceLevelLoad * ScaleFrequency.z) * ScaleLimit.z;
		transform.localScale = FinalScale;
	}
}
