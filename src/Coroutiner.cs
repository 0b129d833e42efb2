/*
 * Runs coroutines from static code by giving each one its own host object, and uses that to fetch
 * text and images with the legacy WWW class. StartCoroutine makes a new "Coroutiner" GameObject
 * for each call, and its CoroutinerInstance runs the work and then destroys the host. Loaded
 * images become sprites kept in a static dictionary keyed by URL.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 协同者.
/// </summary>
public class Coroutiner
{
	public static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	public static Coroutine StartCoroutine(IEnumerator iterationResult)
	{
		var hostObj = new GameObject("Coroutiner");
		var newComponent = hostObj.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
		return newComponent.ProcessWork(iterationResult);
	}

	public static void LoadImgFromURL(string imgURL, Action<Sprite> callback)
	{
		if (callback == null )		return;

		// For a cached URL the callback runs before this method returns; otherwise it runs later
		// from the coroutine.
		if (sprites.ContainsKey (imgURL)) {
			callback(sprites[imgURL]);
		}else{
			StartCoroutine(LoadImgEnumerator(imgURL,callback));
		}
	}
	public static void LoadText(string url, System.Action<string> callback)
	{
		if (callback == null) {
			return;
		}
		StartCoroutine(LoadTextEnumerator(url, callback));
	}

	static IEnumerator LoadTextEnumerator(string url, System.Action<string> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if(www.error != null)
		{
			callback(null);
		}else
		{
			callback(www.text);
		}
	}

	static IEnumerator LoadImgEnumerator(string imgURL, Action<Sprite> callback)
	{
		WWW www = new WWW(imgURL);
		yield return www;
		// A failed download passes null and caches nothing, so the next call tries again.
		if(www.error != null) 
		{
			callback(null);
		}else
		{
			// The rect covers the whole texture, and pivot (0,0) puts the sprite's origin at its
			// bottom-left corner.
			Sprite _new = Sprite.Create (www.texture,new Rect (0f,0f,www.texture.width,www.texture.height),new Vector2 (0f,0f));
			// Two loads of one URL started before either finishes both download; the first to
			// finish is cached, and the later one hands only its own sprite to its caller.
			if(!sprites.ContainsKey(imgURL))
			{
				sprites.Add(imgURL,_new);
			}
			callback(_new);
		}
	}
}

public class CoroutinerInstance : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	public Coroutine ProcessWork(IEnumerator iterationResult)
	{
		return StartCoroutine(DestroyWhenComplete(iterationResult));
	}

	public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
	{
		// Yielding on the inner coroutine delays the host's destruction until the work has ended.
		yield return StartCoroutine(iterationResult);
		Destroy(this.gameObject);
	}
}
