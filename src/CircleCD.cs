/*
 * Drains an image's fill from 1 to 0 over CD seconds, then destroys the object; CD must be set
 * before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleCD : MonoBehaviour {

    [HideInInspector]
    public float CD;

    float m_CurTime;
    Image m_Image;

	// Use this for initialization
	void Start ()
    {
        m_Image = GetComponent<Image>();
        m_CurTime = 0;

        Destroy(gameObject, CD);
	}
	
	void Update ()
    {
        if (m_CurTime < CD)
        {
            m_CurTime += Time.deltaTime;

            m_Image.fillAmount = 1 - m_CurTime / CD;
        }
    }
}
