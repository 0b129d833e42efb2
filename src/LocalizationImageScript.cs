/*
 * At Awake, replaces an Image's sprite with the Resources asset at the path given by the localized
 * string for key, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationImageScript : MonoBehaviour  {
	public string key;

	private Image _Image;

	private void Awake()
	{
		_Image = base.GetComponent<Image>();
		if (_Image != null) {
			// If the table is not filled yet, the raw key is used as the path, and a path with no
			// asset gives a null sprite.
			_Image.sprite = Resources.Load<Sprite>(LocalizationHelper.GetLocalizationString(key));
		}
		Destroy(this);
	}
}
