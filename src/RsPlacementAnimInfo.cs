/*
 * Inspector data naming the animation to play for each placement state of an object, such as
 * inventory and shop display, production steps, farming and eating. GetAniName turns a state into
 * the matching name.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;

public class RsPlacementAnimInfo : MonoBehaviour
{
    /// <summary>
    /// Only UI_Inventory and UI_Shop carry the RsEnumString attribute tied to Ref_AnimationLists.
    /// The other name fields are free strings.
    /// </summary>
    [RsEnumString(typeof(Ref_AnimationLists))]
    public string UI_Inventory;
    public bool UI_InventoryIsLoop;

    [RsEnumString(typeof(Ref_AnimationLists))]
    public string UI_Shop;
    public bool UI_ShopIsLoop;

    public string Produce_Normal_Ready;
    public string Produce_Select_Ready;

    public string Produce_Start;
    public string Produce_Walk;

    public string Produce_Normal_Doing1;
    public string Produce_Normal_Doing2;
    public string Produce_Normal_Complete;

    public string Produce_Select_Doing1;
    public string Produce_Select_Doing2;
    public string Produce_Select_Complete;
    public string Produce_Select_Remove;

    /// <summary>
    /// GetAniName never reads the _AttachedSkin and _ForceAni companions of the Char_ groups, nor
    /// the IsLoop flags. Those stay separate fields.
    /// </summary>
    public string Char_Farming_Start;
    public string Char_Farming_Start_AttachedSkin;
    public bool Char_Farming_Start_ForceAni = true;

    public string Char_Farming_Select;
    public string Char_Farming_Select_AttachedSkin;
    public bool Char_Farming_Select_ForceAni = true;

    public string Char_Farming_Complete;
    public string Char_Farming_Complete_AttachedSkin;
    public bool Char_Farming_Complete_ForceAni = true;

    public string Char_EatFood;
    public string Char_EatFood_AttachedSkin;
    public bool Char_EatFood_ForceAni= true;


    /// <summary>
    /// Each listed state maps to its own field, with Char_Eat_Food mapping to Char_EatFood. None
    /// and any unlisted state give an empty string. A field left unset returns whatever it holds.
    /// </summary>
    public string GetAniName(eRsPlacementAnimState state)
    {
        switch (state)
        {
            case eRsPlacementAnimState.None:                   return string.Empty;

            case eRsPlacementAnimState.UI_Inventory: return this.UI_Inventory;
            case eRsPlacementAnimState.UI_Shop: return this.UI_Shop;

            case eRsPlacementAnimState.Produce_Normal_Ready : return Produce_Normal_Ready;
            case eRsPlacementAnimState.Produce_Select_Ready : return Produce_Select_Ready;
            case eRsPlacementAnimState.Produce_Start: return Produce_Start;
            case eRsPlacementAnimState.Produce_Walk: return Produce_Walk;
            case eRsPlacementAnimState.Produce_Normal_Doing1: return Produce_Normal_Doing1;
            case eRsPlacementAnimState.Produce_Normal_Doing2: return Produce_Normal_Doing2;
            case eRsPlacementAnimState.Produce_Normal_Complete: return Produce_Normal_Complete;
            case eRsPlacementAnimState.Produce_Select_Doing1: return Produce_Select_Doing1;
            case eRsPlacementAnimState.Produce_Select_Doing2: return Produce_Select_Doing2;
            case eRsPlacementAnimState.Produce_Select_Complete: return Produce_Select_Complete;
            case eRsPlacementAnimState.Produce_Select_Remove: return Produce_Select_Remove;

            case eRsPlacementAnimState.Char_Farming_Start: return Char_Farming_Start;
            case eRsPlacementAnimState.Char_Farming_Select : return Char_Farming_Select;
            case eRsPlacementAnimState.Char_Farming_Complete: return Char_Farming_Complete;
            case eRsPlacementAnimState.Char_Eat_Food: return Char_EatFood;
        }
        return string.Empty;
    }
}
