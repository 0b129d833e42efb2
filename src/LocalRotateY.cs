using UnityEngine;

/// <summary>
/// Turns the object about its own Y axis, Speed degrees a frame.
/// </summary>
public class LocalRotateY : MonoBehaviour {

	public float Speed = 1;

	void Update () {
		transform.Rotate(0, Speed, 0);
	}
}
