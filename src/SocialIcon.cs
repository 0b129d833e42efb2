/*
 * Puts the logged-in user's icon into this object's UI Image, polling every frame until login,
 * then requesting it once.
 */
using UnityEngine;

public class SocialIcon : MonoBehaviour {
	UnityEngine.UI.Image _Image;
	bool loading=false;

	void Start () {
		_Image = GetComponent<UnityEngine.UI.Image> ();
		DownloadIcon ();
	}

	void DownloadIcon() {
		if (loading) {
			return; 
		}
		if (SocialManager.IsLogin ()) {
			// Never reset, so later frames return early and the icon is requested at most once.
			loading = true;
			SocialManager.GetUserIcon ((Sprite sprite) => {
				_Image.sprite=sprite;   
			});
		}
	}

	void Update () {
		DownloadIcon ();
	}
}
