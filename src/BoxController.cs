using UnityEngine;

/// <summary>
/// Tags which scene purpose this box serves through _Type.
/// </summary>
public class BoxController : MonoBehaviour {

    //此类是对场景中的box进行管理

    public SceneType _Type;//代表场景的用处

	// Update is called once per frame
	void Update () {
		
	}
}
