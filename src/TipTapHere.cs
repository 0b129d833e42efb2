/*
 * Blinks the child graphics of a tap hint until it is tapped. After a tap the hint stays hidden
 * for five days per scene type, using a tick timestamp stored under a scene-specific key.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TipTapHere : MonoBehaviour {

	Graphic[] graphics;
	bool loop;
	private string fileName;

	// Use this for initialization
	void Start () {
		fileName = string.Format ("DoTapHere_Ticks_{0}", PlayerData.CurPlayerData._SceneType);
		graphics = GetComponentsInChildren<Graphic> ();

		if (MyStateManager.HasKey (fileName)) {
			DateTime dt = new DateTime(long.Parse(MyStateManager.GetString(fileName)));
			// Tapped within the last five days: fade to invisible at once and skip the blinking.
			if (DateTime.Now.Subtract(dt).TotalDays < 5) {
				foreach (Graphic graphic in graphics) {
					graphic.CrossFadeAlpha(0, 0.01f, true);
				}
				return;
			}

		}
		foreach (Graphic graphic in graphics) {
			// loop is still false here, so the first fade goes to full alpha.
			graphic.CrossFadeAlpha(loop ? 0.5f : 1, 0.5f, true);
		}

		InvokeRepeating ("LoopCrossFadeAlpha", 0.5f, 0.5f);
	}
	
	void LoopCrossFadeAlpha() {
		loop = !loop;
		foreach (Graphic graphic in graphics) {
			graphic.CrossFadeAlpha(loop ? 0.5f : 1, 0.5f, true);
		}
	}

	public void OnTapHere() {
		MyStateManager.SetString (fileName, DateTime.Now.Ticks.ToString());
		MyStateManager.Save ();
		// Removes only this component, not its GameObject or graphics.
		Destroy (this);
	}
}
