using UnityEngine;

/// <summary>
/// Keeps the camera at its start height above the target as the target climbs; the view stays
/// centred across, where the snake's ±2.65 bound fits. PlayerScript disables it when a level is
/// completed.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
	public Transform target;
	float offset;

	void Start ()
	{
		offset = transform.position.y - target.position.y;
	}

	void LateUpdate ()
	{
		transform.position = new Vector3 (transform.position.x, target.position.y + offset, transform.position.z);
	}
}
