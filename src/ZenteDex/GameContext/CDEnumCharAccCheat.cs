/*
 * Holds four accessory popup lists, one per slot, and exposes each list's selected name as a
 * read-only string.
 */
using EZData;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
	public class CDEnumCharAccCheat : Context
	{
		CDEnumCharAccList m_currList;

		/// <summary>
		/// Each name reads through to its list's CurrSelectName, which SetAccPartTypes resets to a
		/// fixed label.
		/// </summary>
		public string accSlot01CurrentName { get { return m_accSlot01.CurrSelectName; } }
		public string accSlot02CurrentName { get { return m_accSlot02.CurrSelectName; } }
		public string accSlot03CurrentName { get { return m_accSlot03.CurrSelectName; } }
		public string accSlot04CurrentName { get { return m_accSlot04.CurrSelectName; } }

		public CDEnumCharAccList m_accSlot01 = new CDEnumCharAccList();
		public CDEnumCharAccList m_accSlot02 = new CDEnumCharAccList();
		public CDEnumCharAccList m_accSlot03 = new CDEnumCharAccList();
		public CDEnumCharAccList m_accSlot04 = new CDEnumCharAccList();
	}
}
