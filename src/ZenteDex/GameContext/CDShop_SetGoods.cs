/*
 * Loads set-goods and season-off data from server responses into lookup dictionaries on the shared
 * shop instance. Both SettingSetGoods overloads build the same per-set-ID maps from two response
 * types, and only the GetSetGoodsRes overload also registers the sets with the tag store.
 * Season-off entries are grouped by set item type and sorted by SortIndex. On the Client kind with
 * nothing loaded, GetSeasonShopSetInfoData seeds them from game data instead.
 */
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
public partial class CDShop
{
    public void SettingSetGoods( Res_GetSetGoods res )
    {
        // A response missing either list is ignored, and the previously loaded sets stay as they
        // were.
        if ( res == null || res.shopSetInfos == null || res.shopSetItems == null )
        {
            return;
        }

        this.shopSetInfos = res.shopSetInfos;
        this.shopSetItems = res.shopSetItems;

        shopSetInfoDict.Clear();
        shopSetItemDict.Clear();

        for (int i = 0; i < this.shopSetInfos.Count; i++)
        {
            UserShopSetInfo setList = this.shopSetInfos[i];

            // For a repeated set ID, the first info wins in the lookup.
            if ( !this.shopSetInfoDict.ContainsKey( setList.shopSetId ) )
            {
                shopSetInfoDict.Add( setList.shopSetId, setList );
            }

            if ( !shopSetItemDict.ContainsKey( setList.shopSetId ) )
            {
                shopSetItemDict.Add( setList.shopSetId, new List<UserShopSetItem>() );
            }

            // Scans all items for each set, so each item lands in the list of its own set. Items
            // whose set ID has no matching info are not stored in any list.
            for (int j = 0; j < this.shopSetItems.Count; j++)
            {
                UserShopSetItem item = this.shopSetItems[j];

                if ( setList.shopSetId == item.shopSetId )
                {
                    this.shopSetItemDict[ setList.shopSetId ].Add( item );
                }
            }
        }
    }

    public void SettingSetGoods(GetSetGoodsRes res)
    {
        if (res== null || res.shopSetInfos == null || res.shopSetItems == null)
        {
            return;
        }

        this.shopSetInfos = res.shopSetInfos;
        this.shopSetItems = res.shopSetItems;

        shopSetInfoDict.Clear();
        shopSetItemDict.Clear();

        for (int i = 0; i < this.shopSetInfos.Count; i++)
        {
            UserShopSetInfo setList = this.shopSetInfos[i];

            if (!this.shopSetInfoDict.ContainsKey(setList.shopSetId))
            {
                shopSetInfoDict.Add(setList.shopSetId, setList);
            }

            if (!shopSetItemDict.ContainsKey(setList.shopSetId))
            {
                shopSetItemDict.Add(setList.shopSetId, new List<UserShopSetItem>());
            }

            for (int j = 0; j < this.shopSetItems.Count; j++)
            {
                UserShopSetItem item = this.shopSetItems[j];

                if (setList.shopSetId == item.shopSetId)
                {
                    this.shopSetItemDict[setList.shopSetId].Add(item);
                }
            }
        }

        // Registers the set infos under the SET tab so its new-tag state follows the latest sets.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            Get.ShopTagCheck.SetItemListByTab((int)Type_ShopTapType.SET, shopSetInfos);
        }
        else
        {
            RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab( (int)Type_ShopTapType.SET, shopSetInfos );
        }
    }

    public List<UserShopSetInfo> GetShopSetInfo()
    {
        return shopSetInfos;
    }

    public UserShopSetInfo GetSetInfoByShopSetId( int shopSetId )
    {
        // Returns null for a set ID not present in the last loaded response.
        if ( shopSetInfoDict != null && shopSetInfoDict.ContainsKey( shopSetId ) )
            return shopSetInfoDict[ shopSetId ];
        return null;
    }

    public List< UserShopSetItem > GetSetGoodsByShopSetId( int shopSetId )
    {
        if ( shopSetItemDict != null && shopSetItemDict.ContainsKey( shopSetId ) )
            return shopSetItemDict[ shopSetId ];
        return null;
    }

    public void SettingSeasonOffInfos( GetSeasonShopSetRes res )
    {
        if ( res == null )
            return;

        m_SeasonOffInfoDict.Clear();
        
        for (int i = 0; i < res.seasonShopSetList.Count; i++)
        {
            SeasonShopSet item = res.seasonShopSetList[ i ];

            if ( !m_SeasonOffInfoDict.ContainsKey(( Type_SetItemType )item.setItemType ) )
            {
                m_SeasonOffInfoDict.Add( ( Type_SetItemType )item.setItemType, new List< SeasonOffShopInfo >() );
            }

            // Each entry combines the DB row for the server's seasonSetId with the server record.
            SeasonOffShopInfo seasonOffInfo = new SeasonOffShopInfo( DBC_SeasonShopSetInfo.GetData( item.seasonSetId ), item );
            if ( !m_SeasonOffInfoDict[(Type_SetItemType)item.setItemType].Contains( seasonOffInfo ) )
            {
                m_SeasonOffInfoDict[ (Type_SetItemType)item.setItemType ].Add( seasonOffInfo );
            }
        }

        var iter = m_SeasonOffInfoDict.GetEnumerator();
        while ( iter.MoveNext() )
        {
            iter.Current.Value.Sort( delegate ( SeasonOffShopInfo left, SeasonOffShopInfo right )
            {
                return left.SortIndex.CompareTo( right.SortIndex );
            } );
        }
    }

	/// <summary>
	/// Season Off 상점 정보. NONE 이면 전체 타입을 모아서 가져옴.
	/// </summary>
	public List< SeasonOffShopInfo > GetSeasonShopSetInfoData( Type_SetItemType setItemType = Type_SetItemType.NONE )
    {
        // Seeding happens only on the Client kind and only when nothing is loaded. Entries built
        // this way carry no server record.
        if (RsNetwork.Kind == eRsNetworkKind.Client && m_SeasonOffInfoDict.Count == 0 )
        {
            List< DBC_SeasonShopSetInfo > list = RsNetGameData.Get.GetSeasonShopSetInfoData( Type_SetItemType.NONE );
            if ( list != null )
            {
                for (int i = 0; i < list.Count; i++)
                {
                    DBC_SeasonShopSetInfo item = list[ i ];
                    if ( !m_SeasonOffInfoDict.ContainsKey( item.SetItemType ) )
                    {
                        m_SeasonOffInfoDict.Add( item.SetItemType, new List< SeasonOffShopInfo >() );
                    }

                    SeasonOffShopInfo seasonOffInfo = new SeasonOffShopInfo( item, null );
                    if ( !m_SeasonOffInfoDict[ item.SetItemType ].Contains( seasonOffInfo ) )
                    {
                        m_SeasonOffInfoDict[ item.SetItemType ].Add( seasonOffInfo );
                    }
                }

                var iter = m_SeasonOffInfoDict.GetEnumerator();
                while ( iter.MoveNext() )
                {
                    iter.Current.Value.Sort( delegate ( SeasonOffShopInfo left, SeasonOffShopInfo right )
                    {
                        return left.SortIndex.CompareTo( right.SortIndex );
                    } );
                }
            }
        }

        // For NONE with more than one type, a new merged list sorted by SortIndex is returned.
        // Example: type A holding indexes 1 and 3 plus type B holding 2 gives 1, 2, 3. With
        // exactly one type, its stored list itself is returned, so edits to it change the cache.
        // With no types, the result is null.
        if ( setItemType == Type_SetItemType.NONE )
        {
			if(m_SeasonOffInfoDict.Count > 1)
			{
				List< SeasonOffShopInfo > result = new List<SeasonOffShopInfo>();
				var iter = m_SeasonOffInfoDict.GetEnumerator();
                while ( iter.MoveNext() )
                {
                    KeyValuePair< Type_SetItemType, List< SeasonOffShopInfo > > entry = iter.Current;
                    result.AddRange( entry.Value );
                }

                result.Sort( delegate( SeasonOffShopInfo left, SeasonOffShopInfo right )
                {
                    return left.SortIndex.CompareTo( right.SortIndex );
                } );

                return result;
            }
            else if ( m_SeasonOffInfoDict.Keys.Count > 0 )
            {
                return m_SeasonOffInfoDict[ m_SeasonOffInfoDict.Keys.ElementAt( 0 ) ];
            }
            return null;
		}
		else
		{
		    // A specific type returns its stored list, or null when that type is absent.
		    return m_SeasonOffInfoDict.ContainsKey( setItemType ) ? m_SeasonOffInfoDict[ setItemType ] : null;
		}
	}

	public bool IsShowSeasonOffToggleTab()
	{
		// Uses the same more-than-one-type test as the merge in GetSeasonShopSetInfoData, so the
		// toggle shows exactly when lists are merged.
		return m_SeasonOffInfoDict.Count > 1;
	}


	private Dictionary<int, UserShopSetInfo> shopSetInfoDict = new Dictionary< int, UserShopSetInfo >();
	private Dictionary<int, List<UserShopSetItem>> shopSetItemDict = new Dictionary< int, List<UserShopSetItem> >();

    private Dictionary<Type_SetItemType, List<SeasonOffShopInfo>> m_SeasonOffInfoDict = new Dictionary< Type_SetItemType, List<SeasonOffShopInfo> >();

    /// <summary>
    /// Both raw lists are null until the first successful SettingSetGoods, so GetShopSetInfo
    /// returns null before then.
    /// </summary>
    private List<UserShopSetItem> shopSetItems;
    private List<UserShopSetInfo> shopSetInfos;
}
}
