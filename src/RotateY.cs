using UnityEngine;

/// <summary>
/// Turns the object about the world Y axis, Speed degrees a frame.
/// </summary>
public class RotateY : MonoBehaviour {

	public float Speed = 1;

	void Update () {
		transform.Rotate(Vector3.up * Speed, Space.World);
	}
}
