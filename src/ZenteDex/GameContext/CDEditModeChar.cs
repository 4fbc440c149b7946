/*
 * Holds a working copy of a character for editing, apart from the character it was copied from,
 * together with bindable flags and values that the editing screens read. Init copies the body ids
 * and worn items from a source CDChar. SetBodyType swaps the body and resets its skins to that
 * body's defaults, and Clear with IndicatorClose returns the screen state to its start. Every
 * screen value sits in an EZData property object that is exposed twice: as the property itself for
 * binding, and as a plain typed accessor that reads and writes through it, so setting the accessor
 * updates whatever is bound.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Edit-mode copy of the player's character for the dress room and dye screens: the clothes and
	/// skins tried on, plus what the screen shows about them (which slots are worn, which part
	/// markers and tabs are on, the price of the change and whether it can be confirmed or rolled
	/// back).
	/// </summary>
	public class CDEditModeChar : CDChar
	{
		public CDEditModeChar()
		{
		}

		/// <summary>Starts from the given character: its body, skins and worn clothes.</summary>
		public void Init(CDChar source)
		{
			// Clear runs first, even for a null source, so values from an earlier edit never
			// survive. A null source leaves an emptied character with the markers off and the
			// price reset.
			Clear();
			if (source == null)
				return;

			// Only the body id and the six skin and colour ids are copied from the source,
			// followed by the worn items below.
			Char_ID = source.Char_ID;
			EyeColorDataID = source.EyeColorDataID;
			HairSkinDataID = source.HairSkinDataID;
			HairColorDataID = source.HairColorDataID;
			ClothSkinDataID = source.ClothSkinDataID;
			BodyColorDataID = source.BodyColorDataID;
			FaceSkinDataID = source.FaceSkinDataID;

			// Each slot gets the result of the item's Clone instead of the source's own object,
			// and an empty slot is carried over as null.
			foreach (KeyValuePair<RsDBChar.eEquip, CDEquipItem> pair in source.EquipItems)
				AddEquip(pair.Key, (pair.Value != null) ? (CDEquipItem)pair.Value.Clone() : null);
		}

		/// <summary>
		/// Changes the body to the character charID, with that body's default skins and colours.
		/// </summary>
		public void SetBodyType(int charID)
		{
			// The id changes even when the table has no row for it; in that case the early return
			// keeps every skin and colour id of the previous body.
			Char_ID = charID;

			DBC_CharData charData = DBC_CharData.GetData(charID, false);
			if (charData == null)
				return;

			// All six ids are replaced together from the new body's defaults, so colours picked
			// for the old body do not carry over.
			HairSkinDataID = charData.DefaultHairSkinPartId;
			HairColorDataID = charData.DefaultHairColorPartId;
			BodyColorDataID = charData.DefaultBodyColorPartId;
			FaceSkinDataID = charData.DefaultFaceSkinPartId;
			EyeColorDataID = charData.DefaultEyeColorPartId;
			ClothSkinDataID = charData.DefaultClothSkinPartId;
		}

		/// <summary>Turns every part marker off.</summary>
		public void IndicatorClose()
		{
			// Only the seven part markers go off; the worn, tab and confirm flags keep their
			// values.
			IsIndicatorHair = false;
			IsIndicatorEye = false;
			IsIndicatorDress = false;
			IsIndicatorAcc1 = false;
			IsIndicatorAcc2 = false;
			IsIndicatorAcc3 = false;
			IsIndicatorAcc4 = false;
		}

		/// <summary>Drops the clothes, the markers and the price of the change.</summary>
		public override void Clear()
		{
			// base.Clear runs first, so CDChar's own reset is done before the edit-only state.
			// Afterwards the change costs 0 in gold and IsSale is off. The worn and tab flags, the
			// confirm and rollback switches, IsBuffEmpty, the price icon and the guide text are
			// not touched here.
			base.Clear();
			IndicatorClose();
			IsSale = false;
			ChangeBuyPriceType = Ref_PriceType.GOLD;
			ChangeBuyPriceValue = 0;
			ChangeSalePriceValue = 0;
			ChangeSaleValue = 0;
		}

		/// <summary>
		/// Backing store for the price type of the change, which Clear sets to GOLD. Like every
		/// value below, the readonly field keeps one property object for the object's lifetime, so
		/// a binding taken from the Property accessor stays valid across Clear and Init.
		/// </summary>
		private readonly Property<Ref_PriceType> _privateChangeBuyPriceTypeProperty = new Property<Ref_PriceType>();
		public Property<Ref_PriceType> ChangeBuyPriceTypeProperty { get { return _privateChangeBuyPriceTypeProperty; } }
		public Ref_PriceType ChangeBuyPriceType { get { return ChangeBuyPriceTypeProperty.GetValue(); } set { ChangeBuyPriceTypeProperty.SetValue(value); } }

		/// <summary>
		/// Part markers, one for each editable part: hair, eye, dress and four accessory slots.
		/// IndicatorClose turns all of them off at once.
		/// </summary>
		private readonly PropertyBool _privateIsIndicatorHairProperty = new PropertyBool();
		public PropertyBool IsIndicatorHairProperty { get { return _privateIsIndicatorHairProperty; } }
		public bool IsIndicatorHair { get { return IsIndicatorHairProperty.GetValue(); } set { IsIndicatorHairProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorEyeProperty = new PropertyBool();
		public PropertyBool IsIndicatorEyeProperty { get { return _privateIsIndicatorEyeProperty; } }
		public bool IsIndicatorEye { get { return IsIndicatorEyeProperty.GetValue(); } set { IsIndicatorEyeProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorDressProperty = new PropertyBool();
		public PropertyBool IsIndicatorDressProperty { get { return _privateIsIndicatorDressProperty; } }
		public bool IsIndicatorDress { get { return IsIndicatorDressProperty.GetValue(); } set { IsIndicatorDressProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorAcc1Property = new PropertyBool();
		public PropertyBool IsIndicatorAcc1Property { get { return _privateIsIndicatorAcc1Property; } }
		public bool IsIndicatorAcc1 { get { return IsIndicatorAcc1Property.GetValue(); } set { IsIndicatorAcc1Property.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorAcc2Property = new PropertyBool();
		public PropertyBool IsIndicatorAcc2Property { get { return _privateIsIndicatorAcc2Property; } }
		public bool IsIndicatorAcc2 { get { return IsIndicatorAcc2Property.GetValue(); } set { IsIndicatorAcc2Property.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorAcc3Property = new PropertyBool();
		public PropertyBool IsIndicatorAcc3Property { get { return _privateIsIndicatorAcc3Property; } }
		public bool IsIndicatorAcc3 { get { return IsIndicatorAcc3Property.GetValue(); } set { IsIndicatorAcc3Property.SetValue(value); } }

		private readonly PropertyBool _privateIsIndicatorAcc4Property = new PropertyBool();
		public PropertyBool IsIndicatorAcc4Property { get { return _privateIsIndicatorAcc4Property; } }
		public bool IsIndicatorAcc4 { get { return IsIndicatorAcc4Property.GetValue(); } set { IsIndicatorAcc4Property.SetValue(value); } }

		/// <summary>
		/// Worn flags for the same seven parts as the markers; Clear and IndicatorClose leave them
		/// as they are.
		/// </summary>
		private readonly PropertyBool _privateIsEquipHairProperty = new PropertyBool();
		public PropertyBool IsEquipHairProperty { get { return _privateIsEquipHairProperty; } }
		public bool IsEquipHair { get { return IsEquipHairProperty.GetValue(); } set { IsEquipHairProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipEyeProperty = new PropertyBool();
		public PropertyBool IsEquipEyeProperty { get { return _privateIsEquipEyeProperty; } }
		public bool IsEquipEye { get { return IsEquipEyeProperty.GetValue(); } set { IsEquipEyeProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipDressProperty = new PropertyBool();
		public PropertyBool IsEquipDressProperty { get { return _privateIsEquipDressProperty; } }
		public bool IsEquipDress { get { return IsEquipDressProperty.GetValue(); } set { IsEquipDressProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipAcc1Property = new PropertyBool();
		public PropertyBool IsEquipAcc1Property { get { return _privateIsEquipAcc1Property; } }
		public bool IsEquipAcc1 { get { return IsEquipAcc1Property.GetValue(); } set { IsEquipAcc1Property.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipAcc2Property = new PropertyBool();
		public PropertyBool IsEquipAcc2Property { get { return _privateIsEquipAcc2Property; } }
		public bool IsEquipAcc2 { get { return IsEquipAcc2Property.GetValue(); } set { IsEquipAcc2Property.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipAcc3Property = new PropertyBool();
		public PropertyBool IsEquipAcc3Property { get { return _privateIsEquipAcc3Property; } }
		public bool IsEquipAcc3 { get { return IsEquipAcc3Property.GetValue(); } set { IsEquipAcc3Property.SetValue(value); } }

		private readonly PropertyBool _privateIsEquipAcc4Property = new PropertyBool();
		public PropertyBool IsEquipAcc4Property { get { return _privateIsEquipAcc4Property; } }
		public bool IsEquipAcc4 { get { return IsEquipAcc4Property.GetValue(); } set { IsEquipAcc4Property.SetValue(value); } }

		/// <summary>
		/// Flags for the editing screen's tabs, kept apart from the markers and not reset by Clear.
		/// </summary>
		private readonly PropertyBool _privateIsTagCharEditBtProperty = new PropertyBool();
		public PropertyBool IsTagCharEditBtProperty { get { return _privateIsTagCharEditBtProperty; } }
		public bool IsTagCharEditBt { get { return IsTagCharEditBtProperty.GetValue(); } set { IsTagCharEditBtProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsTagEditBodyProperty = new PropertyBool();
		public PropertyBool IsTagEditBodyProperty { get { return _privateIsTagEditBodyProperty; } }
		public bool IsTagEditBody { get { return IsTagEditBodyProperty.GetValue(); } set { IsTagEditBodyProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsTagEditFaceProperty = new PropertyBool();
		public PropertyBool IsTagEditFaceProperty { get { return _privateIsTagEditFaceProperty; } }
		public bool IsTagEditFace { get { return IsTagEditFaceProperty.GetValue(); } set { IsTagEditFaceProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsTagEditSkinProperty = new PropertyBool();
		public PropertyBool IsTagEditSkinProperty { get { return _privateIsTagEditSkinProperty; } }
		public bool IsTagEditSkin { get { return IsTagEditSkinProperty.GetValue(); } set { IsTagEditSkinProperty.SetValue(value); } }

		/// <summary>
		/// Sale flag; Clear turns it off and zeroes the three price values.
		/// </summary>
		private readonly PropertyBool _privateIsSaleProperty = new PropertyBool();
		public PropertyBool IsSaleProperty { get { return _privateIsSaleProperty; } }
		public bool IsSale { get { return IsSaleProperty.GetValue(); } set { IsSaleProperty.SetValue(value); } }

		/// <summary>
		/// Whether the screen's confirm and rollback actions are enabled; both keep their values
		/// through Clear.
		/// </summary>
		private readonly PropertyBool _privateIsEnabledConfirmProperty = new PropertyBool();
		public PropertyBool IsEnabledConfirmProperty { get { return _privateIsEnabledConfirmProperty; } }
		public bool IsEnabledConfirm { get { return IsEnabledConfirmProperty.GetValue(); } set { IsEnabledConfirmProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsEnabledRollbackProperty = new PropertyBool();
		public PropertyBool IsEnabledRollbackProperty { get { return _privateIsEnabledRollbackProperty; } }
		public bool IsEnabledRollback { get { return IsEnabledRollbackProperty.GetValue(); } set { IsEnabledRollbackProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsBuffEmptyProperty = new PropertyBool();
		public PropertyBool IsBuffEmptyProperty { get { return _privateIsBuffEmptyProperty; } }
		public bool IsBuffEmpty { get { return IsBuffEmptyProperty.GetValue(); } set { IsBuffEmptyProperty.SetValue(value); } }

		/// <summary>
		/// Buy price of the change, read together with ChangeBuyPriceType; Clear sets it to 0.
		/// </summary>
		private readonly PropertyInt _privateChangeBuyPriceValueProperty = new PropertyInt();
		public PropertyInt ChangeBuyPriceValueProperty { get { return _privateChangeBuyPriceValueProperty; } }
		public int ChangeBuyPriceValue { get { return ChangeBuyPriceValueProperty.GetValue(); } set { ChangeBuyPriceValueProperty.SetValue(value); } }

		/// <summary>
		/// ChangeSalePriceValue and ChangeSaleValue both go to 0 in Clear; this class computes
		/// neither.
		/// </summary>
		private readonly PropertyInt _privateChangeSalePriceValueProperty = new PropertyInt();
		public PropertyInt ChangeSalePriceValueProperty { get { return _privateChangeSalePriceValueProperty; } }
		public int ChangeSalePriceValue { get { return ChangeSalePriceValueProperty.GetValue(); } set { ChangeSalePriceValueProperty.SetValue(value); } }

		private readonly PropertyInt _privateChangeSaleValueProperty = new PropertyInt();
		public PropertyInt ChangeSaleValueProperty { get { return _privateChangeSaleValueProperty; } }
		public int ChangeSaleValue { get { return ChangeSaleValueProperty.GetValue(); } set { ChangeSaleValueProperty.SetValue(value); } }

		/// <summary>
		/// The price icon name and the guide text are plain strings for the screen; Clear does not
		/// reset them, so they keep the last values written.
		/// </summary>
		private readonly PropertyString _privateChangePriceIconProperty = new PropertyString();
		public PropertyString ChangePriceIconProperty { get { return _privateChangePriceIconProperty; } }
		public string ChangePriceIcon { get { return ChangePriceIconProperty.GetValue(); } set { ChangePriceIconProperty.SetValue(value); } }

		private readonly PropertyString _privateChangeGuideProperty = new PropertyString();
		public PropertyString ChangeGuideProperty { get { return _privateChangeGuideProperty; } }
		public string ChangeGuide { get { return ChangeGuideProperty.GetValue(); } set { ChangeGuideProperty.SetValue(value); } }
	}
}
