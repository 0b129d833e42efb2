/*
 * Destroys its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class ScreeSizeController : MonoBehaviour {

	void Start () {
		GameObject.DestroyObject (this.gameObject);
	}
}
