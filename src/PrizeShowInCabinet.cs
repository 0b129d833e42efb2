/*
 * Drives one prize mesh in the cabinet. It reads its group and item from its node name and shows
 * the owned count on a sibling 3D text. Each frame it either floats toward the camera while
 * spinning, when selected and unlocked, or eases back to where it started.
 */
using UnityEngine;

using System;

public class PrizeShowInCabinet : MonoBehaviour
{
	[HideInInspector]
	public bool BeClicked = false;
	[HideInInspector]
	public bool Locked = false;
	[HideInInspector]
	public string ItemID;
	[HideInInspector]
	public string GroupID;

	TextMesh Amount3DText;

	Vector3 prizeOrignPosition;
	Vector3 prizeOriginEulerAngles;
	Vector3 amount3DTextOrignPosition;

	// Use this for initialization
	void Start () {
		var nodeName = transform.name;
		// A name like PRIZE_2_5 splits into parts where index 1 is the group and index 2 is the
		// item.
		var nameParts = nodeName.Split ('_');

		GroupID = nameParts [1];
		ItemID = nameParts [2];

		// The count text is the parent's second child.
		Amount3DText = transform.parent.GetChild (1).GetComponent<TextMesh> ();

		// Start positions are stored so the prize can return when deselected.
		prizeOrignPosition = transform.position;
		prizeOriginEulerAngles = transform.eulerAngles;
		amount3DTextOrignPosition =	Amount3DText.transform.position;


		int curCount = SceneData.GetSceneData ().GetPrizeCount (GroupID,ItemID);
		if (curCount <= 0) {
			Amount3DText.gameObject.SetActive (false);
		} else {
			Amount3DText.text = "x"+curCount.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (BeClicked && !Locked) {
			// Moves 15% of the way each frame to a point 0.4 along z from the camera, with the
			// text 0.12 lower, while turning 100 degrees per second.
			transform.position = Vector3.Lerp (transform.position , new Vector3(Camera.main.transform.position.x ,Camera.main.transform.position.y , Camera.main.transform.position.z + 0.4f), 0.15f );
			Amount3DText.transform.position = Vector3.Lerp (Amount3DText.transform.position , new Vector3(Camera.main.transform.position.x ,Camera.main.transform.position.y - 0.12f, Camera.main.transform.position.z + 0.4f), 0.15f );
			transform.eulerAngles += new Vector3(0 , 100 * Time.deltaTime , 0);
		} else {
			transform.position = Vector3.Lerp (transform.position , prizeOrignPosition , 0.1f );
			Amount3DText.transform.position = Vector3.Lerp (Amount3DText.transform.position, amount3DTextOrignPosition , 0.1f  );
			transform.eulerAngles = Vector3.Lerp (transform.eulerAngles , prizeOriginEulerAngles , 0.1f );
		}
	}

	/// <summary>
	/// Called by SendMessage after a sale; a count of 0 hides the label.
	/// </summary>
	public void MyMesgUpdateCount(int count)
	{
		Amount3DText.gameObject.SetActive (count > 0);
		Amount3DText.text = "x"+count.ToString ();
	}
}
