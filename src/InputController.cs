/*
 * Turns a mouse drag or an arrow-key release into a direction message sent to this GameObject with
 * SendMessage. A press records its start point, and once the drag goes beyond 5% of screen width,
 * the larger axis decides a single message. The state then moves to ADD, so the drag sends nothing
 * more until release returns it to NULL.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

    /// <summary>
    /// Recomputed in Start, where the screen size is read again.
    /// </summary>
    private float fingerActionSensitivity = Screen.width * 0.05f;
    private float fingerBeginX;
    private float fingerBeginY;
    private float fingerCurrentX;
    private float fingerCurrentY;
    private float fingerSegmentX;
    private float fingerSegmentY;
    /// <summary>
    /// Left at the default 0, which is distinct from TOUCH (1) and ADD (2).
    /// </summary>
    private int FINGER_STATE_NULL;
    private int FINGER_STATE_TOUCH = 1;
    private int FINGER_STATE_ADD = 2;
    private int fingerTouchState;
	// Use this for initialization
	void Start () {
        fingerActionSensitivity = Screen.width * 0.05f;
        fingerBeginX = 0;
        fingerBeginY = 0;
        fingerCurrentX = 0;
        fingerCurrentY = 0;
        fingerSegmentX = 0;
        fingerSegmentY = 0;
        fingerTouchState = FINGER_STATE_NULL;
	}
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // Only a press while idle starts a drag.
            if (fingerTouchState == FINGER_STATE_NULL)
            {
                fingerTouchState = FINGER_STATE_TOUCH;
                fingerBeginX = Input.mousePosition.x;
                fingerBeginY = Input.mousePosition.y;
            }
        }
        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;
            fingerSegmentX = fingerCurrentX - fingerBeginX;
            fingerSegmentY = fingerCurrentY - fingerBeginY;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            // Compares squared lengths to avoid a square root. On a 1000-pixel-wide screen the
            // threshold is 50, so a drag of (30, 40) gives 2500, which is not above 2500 and does
            // not fire yet.
            float fingerActionDistance = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;
            if (fingerActionDistance > fingerActionSensitivity * fingerActionSensitivity)
            {
                toAddFingerAction();
            }
        }
        // Release resets to idle whether or not a swipe fired, so a short tap sends nothing.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            fingerTouchState = FINGER_STATE_NULL;
        }

        //keyboard response start
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            gameObject.SendMessage("OnRight", SendMessageOptions.DontRequireReceiver);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            gameObject.SendMessage("OnLeft", SendMessageOptions.DontRequireReceiver);
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            gameObject.SendMessage("OnDown", SendMessageOptions.DontRequireReceiver);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            gameObject.SendMessage("OnUp", SendMessageOptions.DontRequireReceiver);
        }
        //keyboard response end
    }
    void toAddFingerAction()
    {
        fingerTouchState = FINGER_STATE_ADD;
        // The smaller axis is zeroed; on a tie X is zeroed, so the swipe counts as vertical.
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0;
        }
        else
        {
            fingerSegmentX = 0;
        }

        // Both axes can't be zero here because the distance passed the threshold. A positive Y
        // (screen upward) sends OnUp; otherwise OnDown is sent.
        if (fingerSegmentX == 0)
        {
            if (fingerSegmentY > 0)
            {
                gameObject.SendMessage("OnUp", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gameObject.SendMessage("OnDown", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (fingerSegmentY == 0)
        {
            if (fingerSegmentX > 0)
            {
                gameObject.SendMessage("OnRight", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gameObject.SendMessage("OnLeft", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
