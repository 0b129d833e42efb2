/*
 * Tap-to-catch helper. Once ShowSpider runs, the game is paused while the spider moves into view
 * and waits a limited time for a tap on a catchable coin or prize. After a tap it homes in below
 * the target and plays CATCH. Once Catched has set m_GetObject, it carries the target to
 * ThrowPosition and drops it there with gravity back on and its collider as a trigger. On timeout,
 * on delivery, or if the target is destroyed, all flags reset and play resumes; while idle the
 * spider drifts back to HidePosition.
 */
using UnityEngine;

public class Spider : MonoBehaviour {

	public Vector3 HidePosition;
	public Vector3 ShowPosition;
	public Vector3 ThrowPosition;

	[HideInInspector]
	public bool IsBusy;

	[HideInInspector]
	public float Time_limit;

	private float m_DistanceThresold = 0.01f;
	private bool m_CanChoose;
	private bool m_Catching;
	private bool m_GetObject;
	private bool m_DoCatch;
	private Transform m_TargetTransform;
	Vector3 offset = new Vector3(0, -0.15f, 0);

	private Animator m_Animator;

	// Use this for initialization
	void Start () {
		m_Animator = GetComponent<Animator>();
	}
	void Update () {
		if (m_CanChoose) {

			// Set every frame while active, so the game stays paused for the whole sequence.
			PlayScene.instance.m_Pause = true;

			// A target destroyed mid-catch compares equal to null, which aborts the catch.
			if(m_Catching && m_TargetTransform == null) {
				m_GetObject = false;
				m_Catching = false;
				m_CanChoose = false;
				IsBusy = false;
				m_DoCatch = false;
				m_TargetTransform = null;
				m_Animator.Play("Idle");
				PlayScene.instance.m_Pause = false;
				PlayScene.instance.SpriderTip.gameObject.SetActive(false);
				return;
			}


			if (m_Catching == false) {
				// The limit runs down only before a target is chosen; the catch itself takes as
				// long as it needs.
				if(Time_limit > 0) {
					Time_limit -= Time.deltaTime;
				} else {
					m_GetObject = false;
					m_Catching = false;
					m_CanChoose = false;
					IsBusy = false;
					m_DoCatch = false;
					m_Animator.Play("Idle");
					PlayScene.instance.m_Pause = false;
					PlayScene.instance.SpriderTip.gameObject.SetActive(false);
					return;
				}
			}

			DetectionInput();
			if(m_Catching == false) {  //移动的方式和爪子不同它是由静止直接出现
				// Moving 20% of the remaining gap each frame makes the spider come in fast and
				// slow down near ShowPosition.
				transform.position = Vector3 .Lerp(transform.position, ShowPosition, 0.2f);
			} else {
				if(m_GetObject) {  //前方投掷金币
					if(Vector3.Distance(transform.position, ThrowPosition) < m_DistanceThresold) {
						m_GetObject = false;
						m_Catching = false;
						m_CanChoose = false;
						IsBusy = false;
						m_DoCatch = false;
						m_TargetTransform.GetComponent<Rigidbody>().useGravity = true;
						m_TargetTransform.GetComponent<Collider>().isTrigger = true;
						m_TargetTransform = null;
						m_Animator.Play("Idle");
						PlayScene.instance.m_Pause = false;
					} else {
						Vector3 dir = Vector3.zero;
						// Matches ThrowPosition's height first at 0.4 units per second, then moves
						// straight there at 0.6.
						if(Mathf.Abs(ThrowPosition.y - transform.position.y) > m_DistanceThresold) {
						dir = (new Vector3(transform.position.x, ThrowPosition.y, transform.position.z) - transform.position).normalized;
							transform.position += dir * 0.4f  * Time.deltaTime;
						} else{
							dir = (ThrowPosition - transform.position).normalized;
							transform.position += dir * 0.6f  * Time.deltaTime;
						}

						// position - offset keeps the target 0.15 above the spider, the same gap
						// used while approaching it.
						m_TargetTransform.position = transform.position - offset;
					}
				} else { //移动到目标附近抓取
					Vector3 toPos = m_TargetTransform.position + offset;
					if(Vector3.Distance(transform.position, toPos) < m_DistanceThresold) {
						// m_DoCatch makes the trigger fire once; the spider then holds here until
						// Catched sets m_GetObject.
						if(m_DoCatch == false) {
							m_DoCatch = true;
							m_Animator.SetTrigger("CATCH");
							m_TargetTransform.GetComponent<Rigidbody>().useGravity = false;
						}
					} else {
						Vector3 dir = (toPos - transform.position).normalized;
						transform.position += dir * 0.8f * Time.deltaTime;
					}
				}
			}
		} else {
			transform.position = Vector3.Lerp(transform.position, HidePosition, 0.015f);
		}
	}

	private void DetectionInput() {
		if(m_CanChoose == false || m_Catching) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray, 50);
			foreach(RaycastHit hit in hits) {
				// Takes the first tagged hit in the array; an Invalid coin or prize there ends the
				// tap without checking further hits.
				if(hit.transform.tag == "CAN_CATCH_OBJECT") {
					if(hit.transform.name.Contains("COIN")) {
						if (hit.transform.GetComponent<Coin>().Invalid) {
							return;
						}
					} else if(hit.transform.name.Contains("PRIZE")) {
						if(hit.transform.GetComponent<Prize>().Invalid) {
							return;
						}
					}
					m_Catching = true;
					m_TargetTransform = hit.transform;
					PlayScene.instance.SpriderTip.gameObject.SetActive(false);
					break;
				}
			}
		}
	}

	public void ShowSpider() {
		m_CanChoose = true;
		IsBusy = true;
		Time_limit = GameSetting.Spider_Time_Limit;
	}

	/// <summary>
	/// Switches to the carry phase and freezes the target's rotation while it is held.
	/// </summary>
	private void Catched() {
		m_GetObject = true;
		m_TargetTransform.GetComponent<Rigidbody>().freezeRotation = true;
	}
}
