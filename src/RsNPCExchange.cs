/*
 * Plain data holders: an exchange entry with count, key, two colors and sort value, and a result
 * with rarity and item data.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsExchangeData
{
	public int m_itemId;
	public int m_count;
    public long m_UniqueKey;
    public int m_colorA;
    public int m_colorB;
    public int m_sort;
}

public class RsExchangeResultData
{
	public int m_itemId;
	public int m_count;
	public bool m_isRare;
	public 	DBC_ItemData m_ItemData;
}
