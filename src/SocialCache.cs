/*
 * Keeps per-day lists of invited users and friends, saved as JSON through MyStateManager; Get
 * returns null until Launer has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 社交缓存.
/// </summary>
[Serializable]
public class SocialCache
{
	const string fileKey = "_______FacebookCache";
	public List<string> _Invitables;
	public List<string> _Friends;
	public long _date;
	
	public static SocialCache _friendData;

	public static SocialCache Get()
	{
		return _friendData;
	}

	public static void Launer(DateTime _Now)
	{
		if (_friendData == null) {
			_friendData = JsonUtility.FromJson<SocialCache>(MyStateManager.GetString(fileKey));
			// If nothing usable was stored the result is null, so a new empty cache stamped with
			// _Now is made.
			if (_friendData == null) {
				_friendData = new SocialCache();
				_friendData._Invitables = new List<string>();
				_friendData._Friends = new List<string>();
				_friendData._date = _Now.Ticks;
			}
		} 
		// Only calendar days are compared: a stamp at 23:50 and a _Now at 00:05 on the next day
		// clear both lists. The cleared state is saved only by the next Add call.
		if (new DateTime(_friendData._date).Date != _Now.Date){
			_friendData._date = _Now.Ticks;
			_friendData._Invitables = new List<string>();
			_friendData._Friends = new List<string>();
		}
	}

	public void AddInviteFriends(IEnumerable<string> to)
	{
		// Duplicates are kept, and each call writes the whole cache back to storage.
		_Invitables.AddRange (to);
		MyStateManager.SetString (fileKey, JsonUtility.ToJson (this));
		MyStateManager.Save ();
	}

	public void AddFriends(IEnumerable<string> to)
	{
		_Friends.AddRange (to);
		MyStateManager.SetString (fileKey, JsonUtility.ToJson (this));
		MyStateManager.Save ();
	}
}
