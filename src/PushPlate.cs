/*
 * Drives a pusher plate back and forth by setting its velocity, and reverses it when it enters
 * trigger colliders whose names contain "PP_". A stored count of long pushes lets it pass the
 * "PP_F_S" trigger and travel on to a farther trigger. That trigger's distance is stretched by the
 * farm prize group "3" reward.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class PushPlate : MonoBehaviour {

	public Transform NormalPushTrigger;
	public Transform LongPushTrigger;
	private float longPusherTriggerInitPositionZ;
	public GameObject Light;

	private Rigidbody _body;
	private float _speed;
	private MeshRenderer m_MeshRender;
	private Vector3 dir;
	private AudioSource m_AudioSource;
	
	void Start() {
		m_AudioSource = GetComponent<AudioSource> ();
		m_MeshRender = GetComponent<MeshRenderer>();
		longPusherTriggerInitPositionZ = LongPushTrigger.localPosition.z;
		_speed = GameSetting.PUSH_PLATE_SPEED;
		_body = GetComponent<Rigidbody>();
		Light.SetActive (false);
		UpdateLongPushDistance ();
	}

	void Update() {
        if (PlayScene.instance.IsPause())
        {
            _body.velocity = Vector3.zero;
        }
        else
        {
            // A positive _speed moves the plate along -up; each reversal negates _speed.
            _body.velocity = -transform.up * _speed;
        }
	}

	void UpdateLongPushDistance() {
		// Example: a long trigger starting at z 2 and a normal trigger at z 1, with a reward of
		// 50, give addPercent 0.5, so the long trigger moves to z 1 + 1 × 1.5 = 2.5. Starting from
		// the stored initial z keeps repeated calls from compounding.
		float totalDistance = longPusherTriggerInitPositionZ - NormalPushTrigger.localPosition.z;

		float addPercent = SceneData.GetSceneData (SceneType.Farm).GetPrizeGroupReward ("3")/100;
		Debug.Log ("Push Add Percent: " + addPercent);
		totalDistance *= 1 + addPercent;
		LongPushTrigger.localPosition = new Vector3(LongPushTrigger.localPosition.x, LongPushTrigger.localPosition.y, NormalPushTrigger.localPosition.z + totalDistance);
	}

	void OnTriggerEnter(Collider col) {  
		if (col.name == "PP_F_S") {
			// Only on the forward stroke: a remaining long-push count is spent and the plate
			// passes through; with none left it turns back here.
			if (_speed > 0) {
				if(SceneData.GetSceneData().PushPlateLongCount > 0) {
					SceneData.GetSceneData().PushPlateLongCount--;
				} else {
					_speed = -_speed;
				}
			}
		} else if (col.name.Contains ("PP_")) {
			_speed = -_speed;
			if(col.name == "PP_F_L") {
				LongPushOver();
			}
		}
	}

	void MyMesgDoLongPush() {
        UpdateLongPushDistance();
		Light.SetActive(true);
		if (PlayerData.CurPlayerData.MusicSwitch) {
			m_AudioSource.Play();
		}
	}
	void LongPushOver() {
		Light.SetActive(false);
		if(m_AudioSource.isPlaying) {
			m_AudioSource.Stop();
		}
	}
	
}
