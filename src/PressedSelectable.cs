/*
 * A UI Selectable that, on pointer down, passes the pointer raycast's screen position to an
 * optional callback before the normal press handling runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressedSelectable : Selectable
{
	public delegate void OnPressed(Vector3 p);

	public OnPressed _OnPressed;

	public override void OnPointerDown (PointerEventData eventData)
	{
		if (_OnPressed != null) {
            _OnPressed(eventData.pointerCurrentRaycast.screenPosition);
		}
		base.OnPointerDown (eventData);
	}
}
