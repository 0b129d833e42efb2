/*
 * Key-value map stored as two parallel public lists so that list-aware serializers can save it;
 * entries match by index, and lookups scan the keys linearly.
 */
using System.Collections.Generic;

[System.Serializable]
public class SerializableDictionary<TKey, TValue>
{
    public List<TKey> _keys = new List<TKey>();
    
    public List<TValue> _values = new List<TValue>();

	void CheckState() 
	{
		// The lists can be null after deserialization, so every accessor recreates them first.
		if (_keys == null) {
			_keys = new List<TKey>();
		}
		if (_values == null) {
			_values = new List<TValue>();
		}
	}

	//把列表做一下屏蔽
    public List<TKey> Keys
	{
		get { 
			CheckState();
			return _keys;
		}
	}

    public List<TValue> Values
	{
		get { 
			CheckState();
			return _values;
		}
	}

    public int Count
	{
		get { 
			CheckState();
			// Max keeps Count defined even if the two lists differ in length.
			return UnityEngine.Mathf.Max(_keys.Count, _values.Count);
		}
	}

    public TValue this[TKey key]
    {
        get 
		{
			CheckState();
			// A missing key returns default(TValue) instead of throwing; with duplicate keys the
			// first match wins.
			if (ContainsKey(key)) {
				return _values[_keys.IndexOf(key)];
			} else {
				return default(TValue);
			}
		}
    }

    public bool ContainsKey(TKey key) 
	{
		CheckState();
		return _keys.Contains(key);
	}

    public void Add(TKey key, TValue value)
	{ 
		CheckState();
        // There is no duplicate check, so the same key can be added twice.
        _keys.Add(key);
        _values.Add(value);
    }
}
