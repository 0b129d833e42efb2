using UnityEngine;

/// <summary>
/// A quick pulse: each time it is enabled the object swells to Scale times its size and back in
/// Duration seconds, then the component turns itself off.
/// </summary>
public class MyRapidScale : MonoBehaviour {

	public float Scale = 1.2f;
	public float Duration = 0.3f;

	Vector3 m_BaseScale;
	float m_Time;

	void Awake () {
		m_BaseScale = transform.localScale;
	}

	void OnEnable () {
		m_Time = 0;
	}

	void OnDisable () {
		transform.localScale = m_BaseScale;
	}

	void Update () {
		m_Time += Time.deltaTime;
		if (m_Time >= Duration) {
			enabled = false;
			return;
		}
		transform.localScale = m_BaseScale * Mathf.Lerp(1, Scale, Mathf.Sin(m_Time / Duration * Mathf.PI));
	}
}
