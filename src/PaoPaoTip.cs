/*
 * Shows its Tip text for 6.5 seconds, then triggers the CLOSE animation once; the object is
 * destroyed 2 seconds after that, which leaves time for the animation to play.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaoPaoTip : MonoBehaviour
{
    public Text Text_Tip;

    [HideInInspector]
    public string Tip;

    Animator m_Animator;

    bool close;
    float stayTime = 6.5f;
    void Start()
    {
        Text_Tip.text = Tip.ToString();

        m_Animator = GetComponent<Animator>();

        Destroy(gameObject, stayTime + 2f);
    }

    void Update()
    {
        if (stayTime > 0)
        {
            stayTime -= Time.deltaTime;
        }
        else
        {
            if (!close)
            {
                close = true;
                m_Animator.SetTrigger("CLOSE");
            }
        }
    }

}
