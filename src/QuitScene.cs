/*
 * Loads the "Quit" scene additively at most once, until Cancel clears the static flag and unloads
 * it; Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitScene : MonoBehaviour {

	private static bool IsShow;

	public static void TryShow() {
		if (IsShow == true) {
			return;
		}
		IsShow = true;
		SceneManager.LoadScene ("Quit", LoadSceneMode.Additive);
	}

	public void Btn_Quit() {
		Application.Quit ();
	}

	public void Btn_Cancel() {
		IsShow = false;
		SceneManager.UnloadScene ("Quit");
	}
}
