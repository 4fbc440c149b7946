/*
 * Popup list of accessory part types. SetAccPartTypes resets the selection label, clears the list
 * and adds one entry per part type; each entry keeps its part type and shows its name. The
 * selected name lives in a bindable string property.
 */
using EZData;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;


namespace ZenteDex.GameContext
{
	public class CDEnumCharAccList : CDUIPopupList
	{
		readonly PropertyString _privateCurrSelectNameProperty = new PropertyString();

		public PropertyString CurrSelectNameProperty
		{
			get { return _privateCurrSelectNameProperty; }
		}

		public string CurrSelectName
		{
			get { return CurrSelectNameProperty.GetValue(); }
			set { CurrSelectNameProperty.SetValue(value); }
		}

		public void SetAccPartTypes(List<DBC_AccPartType> accPartTypes )
		{
			CurrSelectName = "Acc Parts";

			ItemCollection.Clear();

			// A null list leaves the popup empty, and no entry is selected after filling.
			if (accPartTypes != null)
			{
				for (int i = 0; i < accPartTypes.Count; i++)
				{
					this.ItemCollection.Add(new CDEnumCharAccData(accPartTypes[i]));
				}
			}
		}
	}

	public class CDEnumCharAccData : CDUIPopupListItem
	{
		public DBC_AccPartType m_dbcAccPartType;

		public CDEnumCharAccData()
		{

		}

		public CDEnumCharAccData( DBC_AccPartType dbcAccPartType )
		{
			m_dbcAccPartType = dbcAccPartType;
			
			Name = m_dbcAccPartType.Name;
		}
	}

}
