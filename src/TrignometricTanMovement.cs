/*
 * Moves the local position by tan(time since level load × frequency) × distance per axis around
 * the starting point. Tangent grows without bound near π/2 and reappears from the other side, so
 * each axis sweeps across and jumps back every π/frequency seconds.
 */
using UnityEngine;

public class TrignometricTanMovement : MonoBehaviour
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
		Moveposition.x = startPosition.x + Mathf.Tan (Time.timeSinceLevelLoad * MovementFrequency.x) * Distance.x;
		if (circular) {
			Moveposition.y = startPosition.y + Mathf.Tan (Time.timeSinceLevelLoad * MovementFrequency.y) * Distance.y;
		} else {
			Moveposition.y = startPosition.y + Mathf.Tan (Time.timeSinceLevelLoad * MovementFrequency.y) * Distance.y;
		}
		Moveposition.z = startPosition.z + Mathf.Tan (Time.timeSinceLevelLoad * MovementFrequency.z) * Distance.z;
		transform.localPosition = Moveposition;
	}
}
