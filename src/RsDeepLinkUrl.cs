/*
 * Parses deep-link URLs made of one of two scheme prefixes followed by TYPE.value, then acts on
 * them. ParseDeepLinkUrl strips the prefix, splits at the first dot and converts the left part to
 * Type_MyhomelinkType by name. MyHomeDeppLinkUrl acts on the result at once and reports whether it
 * was handled. The coroutine _PromotionDeepLink handles only purchase and shop links, and keeps
 * yielding until the purchase finishes or the opened shop mode leaves the UI mode list. Both parse
 * the value as an integer for every type except friend visits.
 */
using UnityEngine;
using System.Collections;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


public class RsDeepLinkUrl
{
    public const string valrinorKey = "zinnylink://";
    public const string myhomeKey = "myhomelink://";

    /// <summary>
    /// 해당 url을 파싱합니다.
    /// </summary>
    public static bool ParseDeepLinkUrl(string linkurl, out Type_MyhomelinkType type, out string value)
    {
        type = Type_MyhomelinkType.Max;
        value = string.Empty;

        if (string.IsNullOrEmpty(linkurl))
        {
            return false;
        }

        // Replace removes every occurrence of the prefix, not only a leading one, and the first
        // key is tested first when both appear.
        if (linkurl.Contains(valrinorKey))
        {
            linkurl = linkurl.Replace(valrinorKey, string.Empty);
        }
        else if (linkurl.Contains(myhomeKey))
        {
            linkurl = linkurl.Replace(myhomeKey, string.Empty);
        }
        else
        {
            return false;
        }

        string szType = string.Empty;
        string szValue = string.Empty;

        int index = linkurl.IndexOf('.'); //전체에서 '.'의 인덱스를 찾아낸다.

        if (index == -1)
        {
            return false;
        }

        szType = linkurl.Substring(0, index); //szType 변수에 type 대입
        szValue = linkurl.Substring(index + 1, linkurl.Length - index - 1); //szValue 변수에 value 대입

        // Enum.Parse matches member names case-sensitively and also accepts numeric text; a name
        // that matches no member throws instead of returning false.
        type = (Type_MyhomelinkType)(System.Enum.Parse(typeof(Type_MyhomelinkType), szType));
        value = szValue;

        return true;
    }

    /// <summary>
    /// Returns true when the link was acted on and false on a failed parse, a non-integer value, an
    /// unknown field or a shortcut the helper rejects. Types outside the switch still return true
    /// after their value parses.
    /// </summary>
    public static bool MyHomeDeppLinkUrl(string linkurl)
    {
        Type_MyhomelinkType type = Type_MyhomelinkType.Max;
        string szValue = string.Empty;

        if (!ParseDeepLinkUrl(linkurl, out type, out szValue))
        {
            return false;
        }

        // Friend visits take the value as a raw string and skip integer parsing, so it goes to the
        // visit request exactly as written.
        if (type == Type_MyhomelinkType.VISITFRIEND)
        {
            RsTask.Get.Request(RsRequest._User_Visit(szValue, false), false, null);
            return true;
        }
        else
        {
            int iValue = 0;

            if (!int.TryParse(szValue, out iValue))
            {
                return false;
            }

            switch (type)
            {
                case Type_MyhomelinkType.IAP://실제 인앱결제 창을 띄우는게 아니라 인앱결제 요청을 바로 보낸다.
                    {
                        // The purchase type is set before PurchaseProduct so that the product id
                        // in the value is bought as a cash purchase.
                        RsBillingMgr.Get.SetPurchaseType(eBillingPurhcaseType.Cash);
                        RsBillingMgr.Get.PurchaseProduct(iValue);
                        
                        return true;
                    }
                case Type_MyhomelinkType.SHOPOPEN:
                    {
                        // The tab is stored before Begin so the shop opens on it; the integer
                        // value is cast straight to the tab enum.
                        RsUIMode.WindowShop.OpenTabType = (Type_ShopTapType)iValue;

                        RsUIMode.Begin(eRsUIMode.Shop_Main, RsUIMode.eOption.useWindowTask);
                        
                        return true;
                    }
                case Type_MyhomelinkType.CASHSHOPOPEN:
                    {
                        RsUIMode.WindowShopCash.SetCashShopTab((Type_ShopTapType)iValue);
                        RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
                        
                        return true;
                    }
                case Type_MyhomelinkType.UIOPEN:
                    {
                        // Passes on the shortcut helper's own result, so an unlinkable UI type
                        // reports false.
                        return RsUtil.ShortCutUILink((Ref_UiLinkType)iValue);
                    }
                case Type_MyhomelinkType.MOVEFIELD:
                    {
                        // The value is a field id looked up in the field table; an id with no row
                        // reports false.
                        DBC_FieldList findField = DBC_FieldList.GetData(iValue, true);

                        if(null == findField)
                        {
                            return false;
                        }

                        //내 필드면 바로 들어간다.
                        if(Type_FieldType.Square == findField.FieldType)
                        {
                            // Square fields join a channel through the square manager, and regular
                            // fields send the player home instead.
                            RsSquareMgr.Get._ChannelJoin(0, true);
                            return true;
                        }
                        else if (Type_FieldType.Regular == findField.FieldType)
                        {
                            RsSquareMgr.Get.GoMyHome();
                        
                            return true;
                        }
                        else
                        {
                            if (RsGlobalUserMgr.Get.MyData.Home.HasFieldByID(iValue))
                            {
                                //내필드인지 체크하는데이게 없어서 해당필드게 있는지 체크해본다.
                            }
                            return false;   
                        }
                    }
            default:
                break;
            }

            return true;
        }
    }

    /// <summary>
    /// Unlike MyHomeDeppLinkUrl, every type here needs an integer value. Types other than IAP,
    /// SHOPOPEN and CASHSHOPOPEN end the coroutine with no action.
    /// </summary>
    public static IEnumerator _PromotionDeepLink(string deepLinkUrl)
    {
        Type_MyhomelinkType type = Type_MyhomelinkType.Max;
        string szValue = string.Empty;

        if (!ParseDeepLinkUrl(deepLinkUrl, out type, out szValue))
        {
            yield break;
        }

        int iValue = 0;

        if (!int.TryParse(szValue, out iValue))
        {
            yield break;
        }

        if (type == Type_MyhomelinkType.IAP)//실제 인앱결제 창을 띄우는게 아니라 인앱결제 요청을 바로 보낸다.
        {
            bool bwait = true;

            RsBillingMgr.Get.SetPurchaseType(eBillingPurhcaseType.Cash);
            // The callback clears bwait whatever the result. The loop then also waits for any
            // purchase-failed message box to close, so the caller resumes only after the player
            // dismisses it.
            RsBillingMgr.Get.PurchaseProduct(iValue, (res) =>
            {
                bwait = false;
            });

            while (true)
            {
                if (!bwait && !RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_MessageBox.Shop_Cash_Buy_Failed))
                {
                    break;
                }

                // Yielding a plain value waits one frame in a Unity coroutine, so this polls once
                // per frame.
                yield return true;
            }
        }
        else
        {
            eRsUIMode checkMode = eRsUIMode.None;

            if (type == Type_MyhomelinkType.SHOPOPEN)
            {
                RsUIMode.WindowShop.OpenTabType = (Type_ShopTapType)iValue;

                RsUIMode.Begin(eRsUIMode.Shop_Main, RsUIMode.eOption.useWindowTask);

                checkMode = eRsUIMode.Shop_Main;
            }
            else if (type == Type_MyhomelinkType.CASHSHOPOPEN)
            {
                RsUIMode.WindowShopCash.SetCashShopTab((Type_ShopTapType)iValue);

                RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);

                checkMode = eRsUIMode.Shop_Cash;
            }

            if (checkMode != eRsUIMode.None)
            {
                bool bwait = true;

                // The mode list is rescanned each frame, and the loop ends once the opened shop
                // mode is no longer in it; the loop always yields at least once, even if the mode
                // never appeared.
                while (bwait)
                {
                    bwait = false;

                    foreach (eRsUIMode mode in RsUIMode.Array)
                    {
                        if (mode == checkMode)
                        {
                            bwait = true;
                            break;
                        }
                    }

                    yield return true;
                }
            }
        }
    }
}
