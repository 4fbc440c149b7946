/*
 * Data holders for social query results: lists of related players and their IDs, the relation and
 * contents for one player, and follow, friend and block counts. The types hold public fields only
 * and have no behaviour.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	/// <summary>
	/// Same five counters as ValrinorSocialCounts and the nested
	/// ValrinorSocialCount.ValrinorSocialCounts; this one is the type of
	/// ValrinorSocialEntity.counts.
	/// </summary>
	public class SocialCounts
	{
		public int followCount;
		public int followedCount;
		public int friendCount;
		public int blockedCount;
		public int blockCount;
	}

	public class ValrinorSocial
	{
		public List<ValrinorSocialEntity> friends;
		public List<ValrinorSocialEntity> followers;
		public List<ValrinorSocialEntity> follows;
		public List<ValrinorSocialEntity> blocks;
		public List<ValrinorSocialEntity> blockeds;
		public List<string> followIds;
		public List<string> friendIds;
		public List<string> friendAndFollowIds;
		public List<string> blockIds;
		public List<string> blockedIds;
		public List<string> blockAndBlockedIds;
		public bool more;
	}

	public class ValrinorSocialContents
	{
		public bool favorite;
		public int todayHeartCount;
		public long heartTime;
		public long visitTime;

		/// <summary>
		/// Member names match the field names of ValrinorSocialContents, and the numbers run 0 to
		/// 3.
		/// </summary>
		public enum Key
		{
			favorite = 0,
			todayHeartCount = 1,
			heartTime = 2,
			visitTime = 3,
		}
	}

	public class ValrinorSocialCount
	{
		/// <summary>
		/// Qualified with the outer class so it refers to the nested counts type, not the top-level
		/// one of the same name.
		/// </summary>
		public ValrinorSocialCount.ValrinorSocialCounts counts;

		public class ValrinorSocialCounts
		{
			public int followCount;
			public int followedCount;
			public int friendCount;
			public int blockedCount;
			public int blockCount;
		}
	}

	public class ValrinorSocialCountResponse
	{
		/// <summary>
		/// Refers to the top-level ValrinorSocialCounts, not the nested one.
		/// </summary>
		public ValrinorSocialCounts counts;
	}

	public class ValrinorSocialCounts
	{
		public int followCount;
		public int followedCount;
		public int friendCount;
		public int blockedCount;
		public int blockCount;
	}

	public class ValrinorSocialEntity
	{
		public string playerId;
		public ValrinorSocialEntity.RelationType relationType;
		public ValrinorSocialContents contents;
		public long regTime;
		public SocialCounts counts;

		/// <summary>
		/// NO_RELATION is 0, the default, so a field never assigned reads as no relation.
		/// </summary>
		public enum RelationType
		{
			NO_RELATION = 0,
			FOLLOW = 1,
			FRIEND = 2,
			FOLLOWED = 3,
			BLOCK = 4,
			BLOCKED = 5,
		}
	}

	public class ValrinorSocialPlayerIds
	{
		public List<string> playerIds;
		public bool more;
	}
}
