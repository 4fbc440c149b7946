/*
 * Holds one profile-image slot's values as EZData property objects, each exposed both as the
 * property and as a plain get/set wrapper. Cloning and copying both hand the work to
 * RsNetFunction.CopyTo, with the target slot first and this instance second.
 */
using System;
using EZData;
using ZenteDex.Network;

public class CDProfileImageSlot : Context, ICloneable, IRsCopy
{
    /// <summary>
    /// Each value lives in a private property object created with the instance. The Property getter
    /// returns that same object, and the plain accessor reads and writes through its GetValue and
    /// SetValue.
    /// </summary>
    PropertyString _privatePlayerIDProperty = new PropertyString();
    public PropertyString PlayerIDProperty { get { return _privatePlayerIDProperty; } }
    public string PlayerID { get { return PlayerIDProperty.GetValue(); } set { PlayerIDProperty.SetValue(value); } }

    PropertyString _privateProfileUrlProperty = new PropertyString();
    public PropertyString ProfileUrlProperty { get { return _privateProfileUrlProperty; } }
    public string ProfileUrl { get { return ProfileUrlProperty.GetValue(); } set { ProfileUrlProperty.SetValue(value); } }

    /// <summary>
    /// Both flags start false until set.
    /// </summary>
    PropertyBool _privateIsInvalidUserProperty = new PropertyBool(false);
    public PropertyBool IsInvalidUserProperty { get { return _privateIsInvalidUserProperty; } }
    public bool IsInvalidUser { get { return IsInvalidUserProperty.GetValue(); } set { IsInvalidUserProperty.SetValue(value); } }

    PropertyBool _privateIsNpcProperty = new PropertyBool(false);
    public PropertyBool IsNpcProperty { get { return _privateIsNpcProperty; } }
    public bool IsNpc { get { return IsNpcProperty.GetValue(); } set { IsNpcProperty.SetValue(value); } }

    PropertyString _privatePlayerNickNameProperty = new PropertyString();
    public PropertyString PlayerNickNameProperty { get { return _privatePlayerNickNameProperty; } }
    public string PlayerNickName { get { return PlayerNickNameProperty.GetValue(); } set { PlayerNickNameProperty.SetValue(value); } }

    /// <summary>
    /// Starts at 0 until set.
    /// </summary>
    PropertyInt _privateFoodOrderNoProperty = new PropertyInt(0);
    public PropertyInt FoodOrderNoProperty { get { return _privateFoodOrderNoProperty; } }
    public int FoodOrderNo { get { return FoodOrderNoProperty.GetValue(); } set { FoodOrderNoProperty.SetValue(value); } }

    
    /// <summary>
    /// Returns a new, empty slot filled by RsNetFunction.CopyTo, passing the new object first and
    /// this instance second. CopyTo(object) passes its arguments in the same order.
    /// </summary>
    public object Clone()
    {
        CDProfileImageSlot newObj = new CDProfileImageSlot();
        RsNetFunction.CopyTo(newObj, this);
        return newObj;
    }

    public void CopyTo(object destObject)
    {
        // If destObject is not a CDProfileImageSlot, destSlot is null and that null is passed on to
        // CopyTo.
        CDProfileImageSlot destSlot = destObject as CDProfileImageSlot;
        RsNetFunction.CopyTo(destSlot, this);
    }
}
