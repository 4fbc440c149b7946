/*
 * Response types for bubble routes, one per route named in the comment above each class; all are
 * empty Res_Valrinor subclasses, so deserializing a reply into one gives an object with no fields
 * to read.
 */
namespace ZenteDex.Network
{
	// myhome://bubble/blocked
	public class BlockedRes : Res_Valrinor
	{
		public BlockedRes()
		{
		}
	}

    // myhome://bubble/unblocked
    public class UnBlockedRes : Res_Valrinor
    {
        /// <summary>
        /// UnBlockedRes (route unblocked) and UnblockRes (route unblock) are separate types for
        /// separate routes despite near-identical names; choose by route, not by name.
        /// </summary>
        public UnBlockedRes()
        {
        }
    }

	// myhome://bubble/unblock
	public class UnblockRes : Res_Valrinor
	{
		public UnblockRes()
		{
		}
	}

	// myhome://bubble/unfollow
	public class UnfollowRes : Res_Valrinor
	{
		public UnfollowRes()
		{
		}
	}

	// myhome://bubble/setFavoriteFollowing
	public class SetFavoriteFollowingRes : Res_Valrinor
	{
		public SetFavoriteFollowingRes()
		{
		}
	}

	// myhome://bubble/discardComment
	public class DiscardCommentRes : Res_Valrinor
	{
		public DiscardCommentRes()
		{
		}
	}

	// myhome://bubble/openSession
	public class OpenSessionRes : Res_Valrinor
	{
		public OpenSessionRes()
		{
		}
	}

	// myhome://bubble/setEtcDatum
	public class SetEtcDatumRes : Res_Valrinor
	{
		public SetEtcDatumRes()
		{
		}
	}

	// myhome://bubble/removeEtcData
	public class RemoveEtcDataRes : Res_Valrinor
	{
		public RemoveEtcDataRes()
		{
		}
	}
	
	// myhome://bubble/setEtcData
	public class SetEtcDataRes : Res_Valrinor
	{
		public SetEtcDataRes()
		{
		}
	}
	
	// myhome://bubble/replaceEtcData
	public class ReplaceEtcDataRes : Res_Valrinor
	{
		public ReplaceEtcDataRes()
		{
		}
	}
}
