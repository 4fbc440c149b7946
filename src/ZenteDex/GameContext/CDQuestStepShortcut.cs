/*
 * Keeps the display state of one quest step in a single, lazily created shared object: two
 * strings, two integers and twelve flags. Each value is held in its own readonly EZData property
 * object. Each plain C# property only forwards to that object's GetValue and SetValue, so code
 * holding the exposed property object and code using the plain property see the same value. No
 * member here reads or changes another, so any rule linking the values, such as progress against
 * its target or which flags may be on together, is left to the callers that set them.
 */
using System;
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDQuestStepShortcut : Context
	{
		/// <summary>
		/// These are created once with the instance and never reassigned, so the property objects
		/// handed out by the ...Property accessors stay the same for the life of the instance.
		/// </summary>
		private readonly PropertyString _privateQuestTitleProperty = new PropertyString();
		private readonly PropertyString _privateStepDescProperty = new PropertyString();
		private readonly PropertyInt _privateProgressValueProperty = new PropertyInt();
		private readonly PropertyInt _privateComplateValueProperty = new PropertyInt();
		private readonly PropertyBool _privateIsShowNpcIconProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToInvenProperty = new PropertyBool();
		private readonly PropertyBool _privateToInvenParentProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToFarmingProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToCraftingProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToShopProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToNpcShopProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToMarketProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToRequestBoardProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToFieldProperty = new PropertyBool();
		private readonly PropertyBool _privateIsToDressroomProperty = new PropertyBool();
		private readonly PropertyBool _privateIsFarmStartProperty = new PropertyBool();
		
		/// <summary>
		/// This is the cached instance returned by Get; it stays null until Get is first read.
		/// </summary>
		static CDQuestStepShortcut m_instance = null;

		/// <summary>
		/// The constructor is public, so other instances can be built; they hold their own values
		/// and are not the one Get returns.
		/// </summary>
		public CDQuestStepShortcut() : base(){}

		public static CDQuestStepShortcut Get 
		{ 
			get 
			{
				// The instance is created on first access only and then reused, so every reader of
				// Get shares one set of values.
				if(m_instance == null)
				{
					m_instance = new CDQuestStepShortcut();
				}
				return m_instance;
			}
		}

		#region Property
		//Quest Title
		public PropertyString QuestTitleProperty { get { return _privateQuestTitleProperty; } }
		/// <summary>
		/// Reads and writes go straight to the property object; this class keeps no copy of the
		/// value.
		/// </summary>
		public string QuestTitle
		{
			get { return this.QuestTitleProperty.GetValue(); }
			set { this.QuestTitleProperty.SetValue(value); }
		}

		//Step Desc
		public PropertyString StepDescProperty { get { return _privateStepDescProperty; } }
		public string StepDesc
		{
			get { return this.StepDescProperty.GetValue(); }
			set { this.StepDescProperty.SetValue(value); }
		}

		//Progress Value
		public PropertyInt ProgressValueProperty { get { return _privateProgressValueProperty; } }
		/// <summary>
		/// No range is enforced: nothing here clamps ProgressValue to ComplateValue or rejects
		/// negatives.
		/// </summary>
		public int ProgressValue
		{
			get { return this.ProgressValueProperty.GetValue(); }
			set { this.ProgressValueProperty.SetValue(value); }
		}

		//Complate Value
		public PropertyInt ComplateValueProperty { get { return _privateComplateValueProperty; } }
		public int ComplateValue
		{
			get { return this.ComplateValueProperty.GetValue(); }
			set { this.ComplateValueProperty.SetValue(value); }
		}

		//IsShowNpcIcon
		public PropertyBool IsShowNpcIconProperty { get { return _privateIsShowNpcIconProperty; } }
		public Boolean IsShowNpcIcon
		{
			get { return this.IsShowNpcIconProperty.GetValue(); }
			set { this.IsShowNpcIconProperty.SetValue(value); }
		}	

		//IsToInven
		public PropertyBool IsToInvenProperty { get { return _privateIsToInvenProperty; } }
		/// <summary>
		/// IsToInven and ToInvenParent are separate properties; setting one leaves the other as it
		/// was.
		/// </summary>
		public Boolean IsToInven
		{
			get { return this.IsToInvenProperty.GetValue(); }
			set { this.IsToInvenProperty.SetValue(value); }
		}	

		//ToInvenParent
		public PropertyBool ToInvenParentProperty { get { return _privateToInvenParentProperty; } }
		public Boolean ToInvenParent
		{
			get { return this.ToInvenParentProperty.GetValue(); }
			set { this.ToInvenParentProperty.SetValue(value); }
		}	

		//Is ToFarming
		public PropertyBool IsToFarmingProperty { get { return _privateIsToFarmingProperty; } }
		/// <summary>
		/// None of the flags clears the others, so several can be true at once unless callers reset
		/// them.
		/// </summary>
		public Boolean IsToFarming
		{
			get { return this.IsToFarmingProperty.GetValue(); }
			set { this.IsToFarmingProperty.SetValue(value); }
		}	
		
		//Is ToCrafting
		public PropertyBool IsToCraftingProperty { get { return _privateIsToCraftingProperty; } }
		public Boolean IsToCrafting
		{
			get { return this.IsToCraftingProperty.GetValue(); }
			set { this.IsToCraftingProperty.SetValue(value); }
		}	

		//Is ToShop
		public PropertyBool IsToShopProperty { get { return _privateIsToShopProperty; } }
		public Boolean IsToShop
		{
			get { return this.IsToShopProperty.GetValue(); }
			set { this.IsToShopProperty.SetValue(value); }
		}	
		
		//Is ToNpcShop
		public PropertyBool IsToNpcShopProperty { get { return _privateIsToNpcShopProperty; } }
		public Boolean IsToNpcShop
		{
			get { return this.IsToNpcShopProperty.GetValue(); }
			set { this.IsToNpcShopProperty.SetValue(value); }
		}	

		//Is ToMarket
		public PropertyBool IsToMarketProperty { get { return _privateIsToMarketProperty; } }
		public Boolean IsToMarket
		{
			get { return this.IsToMarketProperty.GetValue(); }
			set { this.IsToMarketProperty.SetValue(value); }
		}	

		//Is ToRequestBoard
		public PropertyBool IsToRequestBoardProperty { get { return _privateIsToRequestBoardProperty; } }
		public Boolean IsToRequestBoard
		{
			get { return this.IsToRequestBoardProperty.GetValue(); }
			set { this.IsToRequestBoardProperty.SetValue(value); }
		}	

		//Is ToField
		public PropertyBool IsToFieldProperty { get { return _privateIsToFieldProperty; } }
		public Boolean IsToField
		{
			get { return this.IsToFieldProperty.GetValue(); }
			set { this.IsToFieldProperty.SetValue(value); }
		}	

		//Is ToDressroom
		public PropertyBool IsToDressroomProperty { get { return _privateIsToDressroomProperty; } }
		public Boolean IsToDressroom
		{
			get { return this.IsToDressroomProperty.GetValue(); }
			set { this.IsToDressroomProperty.SetValue(value); }
		}	

		//Is FarmStart
		public PropertyBool IsFarmStartProperty { get { return _privateIsFarmStartProperty; } }
		/// <summary>
		/// Like the other flags, this one keeps its last value across uses of the shared instance
		/// until it is set again.
		/// </summary>
		public Boolean IsFarmStart
		{
			get { return this.IsFarmStartProperty.GetValue(); }
			set { this.IsFarmStartProperty.SetValue(value); }
		}	

		#endregion
	}
}
