/*
 * Maps each key to a list of values, backed by a Dictionary of Lists. Add appends to the key's
 * list and creates the list on first use. The indexer returns the stored list, or a fresh empty
 * list that is not stored. Enumeration flattens the map into one key/value pair for each stored
 * value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RsMDictionary<TKey, TValue> : IEnumerable
{
    private Dictionary<TKey, List<TValue>> m_datas = new Dictionary<TKey, List<TValue>>();

    public List<TValue> this[TKey key]
    {
        get 
        {
            List<TValue> resvalue = null;
            // A new list returned for a missing key is not stored, so adding items to it leaves
            // the map unchanged; use Add instead.
            return ( TryGetValue(key, out resvalue) ) ? resvalue : new List<TValue>();
        }
        set
        {
            m_datas[key] = value;
        }
    }
    public void Add(TKey key, TValue value)
    {
        List<TValue> values = null;
        if (!m_datas.TryGetValue(key, out values))
        {
            values = new List<TValue>();
            m_datas.Add(key, values);
        }
        values.Add(value);
    }
    public void Clear()
    {
        m_datas.Clear();
    }
	public void ClearValueList(TKey key)
	{
		List<TValue> values = null;
		if (m_datas.TryGetValue(key, out values) && values != null)
		{
			// Empties the list but keeps the key, so ContainsKey stays true.
			values.Clear ();
		}
	}
	public bool ContainsKey(TKey key)
	{
		return m_datas.ContainsKey (key);
	}
	/// <summary>
	/// Scans every list in turn, so the cost grows with the total number of values.
	/// </summary>
	public bool ContainsValue(TValue value)
	{
		using(Dictionary<TKey, List<TValue>>.Enumerator pdict = m_datas.GetEnumerator())
		{
			while(pdict.MoveNext())
			{
				if(pdict.Current.Value.Contains(value))
				{
					return true;
				}
			}
		}

		return false;
	}
	public bool TryGetValue(TKey key, out List<TValue> list)
	{
		return m_datas.TryGetValue (key, out list);
	}
	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		using(Dictionary<TKey, List<TValue>>.Enumerator pdict = m_datas.GetEnumerator())
		{
			while(pdict.MoveNext())
			{
				KeyValuePair<TKey, List<TValue>> plist = pdict.Current;
				// A key whose list is empty yields no pairs. Example: a→[1,2] and b→[] enumerate
				// as (a,1) and (a,2).
				for(int idx = 0; idx < plist.Value.Count; ++idx)
				{
					TValue data = plist.Value[idx];
					yield return new KeyValuePair<TKey, TValue>(plist.Key, data);
				}
			}
		}
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
