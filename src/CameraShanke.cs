using UnityEngine;

/// <summary>
/// On the main camera: Shanke(seconds) jitters the camera around where it stands for that long.
/// </summary>
public class CameraShanke : MonoBehaviour {

	public float Amount = 0.01f;

	float m_ShankeTime;
	Vector3 m_OriginalPosition;

	public void Shanke(float seconds) {
		// A shake during a shake keeps the first resting place.
		if (m_ShankeTime <= 0)
			m_OriginalPosition = transform.localPosition;
		m_ShankeTime = seconds;
	}

	void Update () {
		if (m_ShankeTime <= 0)
			return;

		m_ShankeTime -= Time.deltaTime;
		if (m_ShankeTime > 0)
			transform.localPosition = m_OriginalPosition + new Vector3(Random.Range(-Amount, Amount), Random.Range(-Amount, Amount), 0);
		else
			transform.localPosition = m_OriginalPosition;
	}
}
