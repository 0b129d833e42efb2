/*
 * Tilts the object about its X axis once at Start by the configured incline angle.
 */
using UnityEngine;

public class Machine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.localEulerAngles = new Vector3(MyGameConfig.Instance.MyNumericConfig.MachineInclineAngle, 0, 0);
	}
}
