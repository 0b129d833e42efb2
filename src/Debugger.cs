/*
 * Copies log text into an on-screen UI Text and the console, and appends the collected text to a
 * file on external storage each time the app is paused; the instance whose Start ran last serves
 * every static Log call.
 */
using UnityEngine;
using System.IO;
/// <summary>
/// Debugger.
/// </summary>
public class Debugger : MonoBehaviour 
{
	public UnityEngine.UI.Text _DebugText;
	
	static Debugger _Debug;

	void Start()
	{
		_Debug = this;
		string folderPath = "/mnt/sdcard/DCIM/";
		if (!System.IO.Directory.Exists (folderPath)) {
			System.IO.Directory.CreateDirectory (folderPath);
		}
	}

	internal static void Log(string text)
	{
		// Calls made before any Start are dropped, including the console line.
		if (_Debug == null) return;
		_Debug._DebugText.text += text + " ";
		Debug.Log (text);
	}
	private void OnApplicationPause(bool pause)
	{

		if (_Debug == null) return;
		if (pause) {
			StreamWriter writer;
			FileInfo file = new FileInfo ("/mnt/sdcard/DCIM/Debugger.txt");
			if (!file.Exists) {
				writer = file.CreateText ();
			} else {
				writer = file.AppendText ();
			}
			// The whole accumulated text is written, not just what was added since the previous
			// pause.
			writer.WriteLine (_Debug._DebugText.text);
			writer.Close ();
			writer.Dispose ();
		}

	}

}
