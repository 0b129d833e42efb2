/*
 * Keeps a persisted record of recent errors: a lazily loaded singleton holds the newest entries
 * first plus a count of errors since the last reset, and each change is saved back as JSON through
 * MyStateManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ErrorData
{
	public LogType LogType;
	public string condition;
	public string stackTrace;
	public long _Time;
}

[Serializable]
public class ErrorLog
{
	const string fileName = "__COIN_DOZER_ERROR";
	public List<ErrorData> ErrorDatas;
	public int Number;

	static ErrorLog _errorLog;
	public static ErrorLog Get()
	{
		// The first access reads the stored JSON or starts an empty log if nothing is stored;
		// later calls reuse this instance.
		if (_errorLog == null) {
			string json = MyStateManager.GetString (fileName);
			if (!string.IsNullOrEmpty (json)) {
				_errorLog = JsonUtility.FromJson<ErrorLog> (json);
			} else {
				_errorLog = new ErrorLog{ ErrorDatas = new List<ErrorData>() };
			}
		}
		return _errorLog;
	}

	public void ResetNumber()
	{
		this.Number = 0;
		MyStateManager.SetString (fileName, GetString ());
		MyStateManager.Save ();
	}

	public void Clear()
	{
		Number = 0;
		ErrorDatas.Clear ();
		MyStateManager.SetString (fileName, GetString ());
		MyStateManager.Save ();
	}

	public bool InserErrorData(ErrorData data)
	{
		data._Time = DateTime.UtcNow.Ticks;
		Number++;
		ErrorDatas.Insert (0, data);
		// The list holds at most 20 entries; because new ones go to the front, removing the last
		// drops the oldest.
		if (ErrorDatas.Count > 20) {
			ErrorDatas.RemoveAt(ErrorDatas.Count - 1);
		}
		MyStateManager.SetString (fileName, GetString ());
		MyStateManager.Save ();
		// Number counts errors since the last reset, not entries in the list: a call that takes it
		// from 10 to 11 returns true, and so does every later call until ResetNumber.
		return Number > 10;
	}

	public bool InserErrorData(string condition,string stackTrace,LogType type)
	{
		return InserErrorData (new ErrorData{ condition = condition, stackTrace = stackTrace, LogType = type });
	}

	public  string GetString()
	{
		return JsonUtility.ToJson (this);
	}

}
