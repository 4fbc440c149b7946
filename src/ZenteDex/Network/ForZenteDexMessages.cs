/*
 * Plain data classes for social and promotion payloads: player notices, promotion masters with
 * their conditions and rewards, a player's promotion history, articles with comments and game
 * feeds, guest book entries and reading history. They hold no logic; they link by nesting, as
 * Article holds a best Comment and a GameFeed, and by borrowing enums, as Article and Comment take
 * their preference from ReadingHistory.PreferenceType. Several enums repeat names with different
 * numbers, so a value from one must not be cast into another.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
	#region Common
	public class PlayerNotice
	{
		/// <summary>
		/// Only GUEST_BOOK is numbered; the rest count up from it, so COMMENT is 1 and ADD_FOLLOWER
		/// is 5, and inserting a member shifts every later value.
		/// </summary>
		public enum NoticeType
		{
			GUEST_BOOK = 0,
			COMMENT,
			LOVE_ARTICLE,
			LOVE_COMMENT,
			COMMENT_REPLY,
			ADD_FOLLOWER
		};

		public enum NoticeGroup
		{
			TIMELINE = 0,
			GUEST_BOOK
		}

		public enum NoticeState
		{
			NEW = 0,
			READ = 1,
			DELETED = 2
		}
		
		public long noticeSeq;
		public string playerId;
		public NoticeGroup noticeGroup;
		public NoticeType noticeType;
		public NoticeState noticeState;
		public string contentId;
		public int combinedCount;
		public long modTime;
		public long readTime;
		public string link;

		public string noticePlayerId;
		public string noticePlayerNickname;
		public int noticePlayerLevel;
		public string noticeProfileUrl;
	}

	public class PromotionCondition
	{
		/// <summary>
		/// Same names and values as PromotionMaster.ConditionId but a distinct type, so moving a
		/// value between them needs a cast and both lists must change together.
		/// </summary>
		public enum ConditionId
		{
			NONE = 0,

			onePer1Day			= 1,
			onlyOne				= 2,
			completeTutorial	= 3,
			dDay				= 4,
			dailyLoginLoop		= 5,
			inviteCount			= 6,
			level				= 7
		}

		public enum ConditionType
		{
			promoCond			= 0,
			rewardCond			= 1
		}

        public int promotionSeq;
        public ConditionId conditionId;
        public ConditionType conditionType;
        public string value;

        public long regTime;
        public long modTime;
        public string adminId;
	}

	public class PromotionMaster
	{
		public enum ConditionId
		{
			NONE = 0,

			onePer1Day			= 1,
			onlyOne				= 2,
			completeTutorial	= 3,
			dDay				= 4,
			dailyLoginLoop		= 5,
			inviteCount			= 6,
			level				= 7
		}

		public enum PromotionType
		{
			dDay				= 0,
			inviteFriend		= 1,
			daily				= 2,
			kakaoEmoticon		= 3,
			kakaoFeed			= 4,
			kakaoBadge			= 5,
			kakaoShare			= 6
		}

		public enum CheckingType
		{
			login				= 0,
			count				= 1,
			levelUp				= 2,
			client				= 3
		}

		public int promotionSeq;
		public string title_kor;
        public string title_eng;
        public string title_jpn;
        public string description;
        public CheckingType checkingType;
		public PromotionType promotionType;
        public long startTime;
        public long endTime;
		/// <summary>
		/// Typed with PromotionMaster.ConditionId, not the PromotionCondition enum that the
		/// promotionConditions entries use.
		/// </summary>
		public ConditionId rewardConditionId;
		public int countInfo;

        public long regTime;
        public long modTime;
        public string adminId;

		public List<PromotionCondition> promotionConditions;
		public List<PromotionReward> promotionRewards;
		public Dictionary<string, PromotionReward> promotionRewardMap;				
	}

	public class PromotionReward
	{
		/// <summary>
		/// Being const, it is static and belongs to no instance, so it is not part of any object's
		/// field data.
		/// </summary>
		public const long serialVersionUID = -7727740115403592568L;

		public int seq;
        public int promotionSeq;
        public string rewardCondition;
		public string senderId;
		public string mailText;
        public int rewardItemId;
        public int rewardAmount;
        public string rewardItemIds;
		public string rewardAmounts;
		public string rewardCharIds;
		public string rewardCharItemIds;
		public string rewardCharAmounts;
		public string imageUrl;
        public string title_kor;
        public string title_eng;
        public string title_jpn;

        public long regTime;
        public long modTime;
        public string adminId;

        public string kakaoAdminKey;
        public string kakaoEventCode;
        public bool effect;
	}

	public class UserPromotionHistory
	{
		public long seq;
		public string playerId;
		public int promotionSeq;
        public int rewardItemId;
        public int rewardAmount;
        public string rewardCondition;
        public string resultText;
		/// <summary>
		/// A string here, while PromotionMaster.promotionType is an enum, so matching a history row
		/// to a promotion type needs a conversion.
		/// </summary>
		public string promotionType;

		public long regTime;
	}
	#endregion

	#region Article/Comment
    public class Article
    {
		public enum State
		{
			NORMAL = 0,
			BLOCKED = 1,
			DELETED = 2,
			PRIVATE = 3
		}

		public enum Type
		{
			USER = 0,
			GAME_FEED = 1,
			ADMIN_TEXT = 2,
			ADMIN_IMAGE = 3,
			ADMIN_TARGET = 4
		}

		/// <summary>
		/// Plain int constants, not an enum; openLevel below holds one of them, and nothing in the
		/// type stops other values.
		/// </summary>
		public const int OPEN_LEVEL_PUBLIC      = 0;
		public const int OPEN_LEVEL_FOLLOWER    = 1;
		public const int OPEN_LEVEL_FRIEND      = 2;
		public const int OPEN_LEVEL_TARGET      = 3;

		public const long serialVersionUID = 2704648353877929114L;

		public string articleId;
        public string authorId;
        public string nickname;
		public string profileUrl;
		public int level;
		public State state;
		public Type type;
		public string content;
		public string categoryId;
        public long regTime;
        public long modTime;
		public int loveCount;
		public int commentCount;
		public int shareCount;
		public int openLevel;
		public string pushStep;
		public string lang;
		public bool canComment;
		public bool canLove;

		public int npcId;
		public string linkUrl;
		public string adminBody;
		public string adminBodyImageUrl;

		public string imageUrl;
		/// <summary>
		/// Uses ReadingHistory.PreferenceType, where LOVE is 1, REPORT 2 and DISCARD 3.
		/// </summary>
		public ReadingHistory.PreferenceType preferenceType;
		public bool commentYn;
		public ArticleSubscription.State subscriptionState;

		public Comment bestComment;
		public GameFeed gameFeed;
	}

	public class ArticleSubscription
	{
		public enum State
		{
			NORMAL = 0,
			BLOCKED = 1
		}

		public string articleId;
		public string subscriberId;
		public State state;
		public long modTime;
		public string reason;
	}


	public class Comment : BriefPlayer
	{
		/// <summary>
		/// Same names and numbers as Article.State, yet a separate type.
		/// </summary>
		public enum State
		{
			NORMAL = 0,
			BLOCKED = 1,
			DELETED = 2,
			PRIVATE = 3
		}

		public string articleId;
		public int commentNo;
		public State state;
		public string commenterId;
		public string content;
		public long regTime;
		public long modTime;
		public int loveCount;
		public ReadingHistory.PreferenceType preferenceType;
	}

	public class GameFeed
	{
		public int type;
		public string value1;
		public string value2;
		public string tags;
	}


	#endregion

	#region Guest book
	public class GuestBook : BriefPlayer
	{
		/// <summary>
		/// DELETED and BLOCKED are 1 and 2 here, the reverse of Article and Comment State; ACTIVE
		/// aliases NORMAL, so the value 0 has two names and its ToString may give either.
		/// </summary>
		public enum State
		{
			NORMAL = 0,
			DELETED = 1,
			BLOCKED = 2,
			ACTIVE = NORMAL
		}

		public enum Type
		{
			GENERAL = 0,
			PRIVATE = 1,
			NOTICE = 2
		}

		/// <summary>
		/// Differs from ReadingHistory.PreferenceType: there is no LOVE, so REPORT is 1 and DISCARD
		/// 2 rather than 2 and 3; casting between the two changes the meaning.
		/// </summary>
		public enum PreferenceType
		{
			NONE = 0,
			REPORT = 1,
			DISCARD = 2
		}

		public string guestBookId;
		public string hostId;
		public string guestId;
		public State state;
		public Type type;
		public string content;
		public long regTime;
		public long modTime;
        public string comment;
        public long commentTime;
		public PreferenceType preferenceType;
    }
	#endregion

	#region Prefernce (love, discard, report)
	public class ReadingHistory
	{
		public enum PreferenceType
		{
			NONE = 0,
			LOVE = 1,
			REPORT = 2,
			DISCARD = 3
		}

		public string articleId;
		public string readerId;
		public PreferenceType preferenceType;
		public long modTime;
	}
	#endregion

}
