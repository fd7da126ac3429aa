/*
 * Oscillates the local position around where it started: each axis adds sin(time since level load
 * × frequency) × distance. With circular set, y uses cos, so equal x and y settings trace a
 * circle; frequency 2 gives a period of π ≈ 3.14 s.
 */
using UnityEngine;

public class TrignometricMovement : MonoBehaviour
{
	public Vector3 Distance;
	public Vector3 MovementFrequency;
	Vector3 Moveposition;
	Vector3 startPosition;
	public bool circular;

	void Start ()
	{
		startPosition = transform.localPosition;
	}

	void Update ()
	{
		Moveposition.x = startPosition.x + Mathf.Sin (Time.timeSinceLevelLoad * MovementFrequency.x) * Distance.x;
		if (circular) {
			Moveposition.y = startPosition.y + Mathf.Cos (Time.timeSinceLevelLoad * MovementFrequency.y) * Distance.y;
		} else {
			Moveposition.y = startPosition.y + Mathf.Sin (Time.timeSinceLevelLoad * MovementFrequency.y) * Distance.y;
		}
		Moveposition.z = startPosition.z + Mathf.Sin (Time.timeSinceLevelLoad * MovementFrequency.z) * Distance.z;
		transform.localPosition = Moveposition;
	}
}
