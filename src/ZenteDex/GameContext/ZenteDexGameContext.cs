/*
 * Shared game-context types: a character-look interface that supplies kind, id, key, per-part skin
 * names, item ids and dyeing data; a dyeing-part struct; and small enums. Several of these enums
 * end with a Max member.
 */
using UnityEngine;
	
namespace ZenteDex.GameContext
{
    public enum QuestSortState
    {
        MainStory   = 0,
        Complte     = 1,
        New         = 2,
        Event       = 3,
        Normal      = 4,

        /// <summary>
        /// Max follows Normal = 4, so it equals 5, the number of sort states. Likewise, Max is 2 in
        /// eRequestPlaceType and in eStandardTime.
        /// </summary>
        Max
    }

    /// <summary>
    /// 캐릭터 등록 정보.
    /// </summary>
    public interface ICharLook
    {
        eRsCharKind GetCharKind();
        int GetCharID();
        long GetCharUniqueKey();
        int GetCharEolutionLv();
        string GetSkinName( SkeletonRenderer.eParts parts );
        int GetSkinItemID( SkeletonRenderer.eParts parts );

        RsDyeingPartsInfo[] GetDyeingPartsInfos();
        bool    UseDyeingColor();
        bool    UsePartsSkin();
    }

    public enum Type_PetStatus
    {
        GOOD,
        BAD
    }

    public struct RsDyeingPartsInfo
    {
        public bool isDirty;//염색인덱스변경여부.false 시 파트만 색상변경

        public ZenteDex.GameData.Type_ColorKindType colorKind;//염색아이템 구별용
        public UnityEngine.Color compareColor;//비교용 컬러
        public RsCharColorTable.eApplyKind applyKind;//적용파츠부위 구별용

        public int customIndex;//커스텀염색색상 인덱스
    }
    public enum eRequestPlaceType
    {
        Room,
        Square,

        Max,
    }

    /// <summary>
    /// 기준시간 단위 변경.
    /// </summary>
    public enum eStandardTime
    {
        Utc,
        Kst,

        Max,
    }
} // ZenteDex.GameContext
