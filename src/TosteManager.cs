/*
 * Shows a short message by instantiating the Toste prefab under the scene's Canvas. The prefab
 * grows from zero to full scale and is destroyed after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TosteManager : MonoBehaviour
{


    public Text _Text;

	// Use this for initialization
	void Start ()
    {
        this.transform.localScale = Vector3.zero;
        this.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Grows at 5 units per second, so reaching full size takes about 0.2 s. The last step can
        // pass 1 slightly, since it is not clamped.
        if (transform.localScale.x < 1)
            transform.localScale += Vector3.one * Time.deltaTime * 5;
    }



    public static void ShowMessage(string message, float time)
    {

        GameObject instance = Instantiate<GameObject>(Resources.Load<GameObject>("Toste"));
        instance.name = "Toste";

        Debug.Log("设置文字。");


        instance.GetComponent<TosteManager>()._Text.text = message;


        // time is in seconds; the one-argument overload passes 2.
        Destroy(instance, time);

        // false keeps the prefab's local layout instead of preserving its world position. This
        // requires an active object named Canvas.
        instance.transform.SetParent(GameObject.Find("Canvas").transform, false);

    }



    public static void ShowMessage(string message)
    {
        ShowMessage(message, 2f);
    }
}
