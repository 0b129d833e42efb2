/*
 * Caches its Animator at Start and fires the CHEER trigger whenever MyMesgCheer is called.
 */
using UnityEngine;

public class FarmBird : MonoBehaviour {

	private Animator m_Animator;
	// Use this for initialization
	void Start () {
		m_Animator = GetComponent<Animator>();
	}
	public void MyMesgCheer () {
		m_Animator.SetTrigger("CHEER");
	}
}
