/*
 * Instantiates a scene prefab from Resources and, on Awake, builds its pig, creates empty "Coins"
 * and "Prizes" containers under the scene root and points its canvas at the main camera. Each
 * frame a UI object follows a world point and a text shows this scene's wheel charge count. A
 * self-rescheduling Invoke makes the pig act at random intervals for as long as the component
 * lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneConfig {
	public int representativeCoins;

	public int UnLockLevel;
	public string UnLockString;
}

public class BaseScene : MonoBehaviour {


	[HideInInspector]
	public Transform Transform_Coins;
	[HideInInspector]
	public Transform Transform_Prizes;
	public Transform Transform_Pig;

	private PigController _PigController;

	public SceneType _Type;
	public Transform Transform_WheelBox_EffectPoint;
	public Transform Transform_WheelBox_EffectUIPoint;

	public Canvas _Canvas;
	public Text _Text;
	public GameObject _UIObject;

	/// <summary>
	/// Beach loads the beach prefab; Farm and any other value fall through to the farm prefab.
	/// </summary>
	public static BaseScene Create3D(SceneType type) {
		GameObject go = null;
		switch(type) {
		case SceneType.Beach:
			go = GameObject.Instantiate(Resources.Load<GameObject>("Scene/BeachScene"));
			return go.GetComponent<BaseScene>();
		case SceneType.Farm:
		default:
			go = GameObject.Instantiate(Resources.Load<GameObject>("Scene/FarmScene"));
			return go.GetComponent<BaseScene>();
		}
	}

	private static Transform CreateTransform(string name, Transform parent) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go.transform;
	}

	void Awake()
	{
		CreatePigController ();

		Transform_Coins = CreateTransform ("Coins", this.transform);
		Transform_Prizes = CreateTransform ("Prizes", this.transform);
		_Canvas.worldCamera = Camera.main;
		_Canvas.planeDistance = 1;
		// Random.Range with int arguments excludes the upper bound, so the first pig action comes
		// after 10 to 29 seconds.
		Invoke ("DoSomeThing", Random.Range (10, 30));
	}

	void CreatePigController() {
		GameObject go = Instantiate (Resources.Load<GameObject> ("Pig/Pig"));
		go.transform.SetParent (Transform_Pig, false);
		_PigController = go.GetComponent<PigController> ();
		// Picks the animator by the player's current scene type rather than by _Type; anything but
		// Beach gets the farm controller.
		switch (PlayerData.CurPlayerData._SceneType) {
		case SceneType.Beach:
			_PigController.CreateAnimator("Pig Beach Scene Animator Controller");
			break;
		case SceneType.Farm:
		default:
			_PigController.CreateAnimator("Pig Farm Scene Animator Controller");
			break;
		}
	}

	void Update() {
		_UIObject.transform.position = Transform_WheelBox_EffectUIPoint.position;
		// Reads SceneData every frame, so a charge count of 4 shows as "4/10"; the 10 is fixed
		// text.
		_Text.text = string.Format ("{0}/10", SceneData.GetSceneData (_Type).WheelGameChargeCount);
	}

	public void DoSomeThing() {
		_PigController.DoSomeThing();
		// Rescheduling here keeps the cycle going, with a fresh random delay each time.
		Invoke ("DoSomeThing", Random.Range (10, 30));
	}
}
