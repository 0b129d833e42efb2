using UnityEngine;

/// <summary>
/// The coin walls along the table's sides (this object, the walls its children). They rise to
/// UpPosition while SceneData's CarrotRemainStayTime, set by the carrot button and the group prop,
/// is above zero, count it down, and sink back to DownPosition after.
/// </summary>
public class CarrotWall : MonoBehaviour {

	public Vector3 DownPosition;
	public Vector3 UpPosition;

	void Update () {
		// The time stands still, and the walls with it, while the game is paused.
		if (PlayScene.instance.IsPause())
			return;

		Vector3 target = DownPosition;
		if (SceneData.GetSceneData().CarrotRemainStayTime > 0) {
			SceneData.GetSceneData().CarrotRemainStayTime -= Time.deltaTime;
			target = UpPosition;
		}
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, GameSetting.CARROT_SPEED * Time.deltaTime);
	}
}
