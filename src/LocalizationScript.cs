/*
 * At Awake, sets a Text's content to the localized string for key (or the key itself) and then
 * removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationScript : MonoBehaviour  {
	public string key;

	private Text _Text;

	private void Awake()
	{
		_Text = base.GetComponent<Text>();
		if (_Text != null) {
			_Text.text = LocalizationHelper.GetLocalizationString(key);
		}
		Destroy(this);
	}
}
