/*
 * Keeps the player's avatars in one shared dictionary keyed by avatar id, together with an expand
 * id that starts at 1; the instance is created on first access. SetList replaces the dictionary
 * from a network list of UserAvatar or RsDBAvatar. It adds each entry and then recomputes the
 * expand id from the avatar count. Single entries can also be added or updated in place, and
 * callers read avatars back by id or as a list sorted by id.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenteDex.GameContext
{
    public class CDAvatarPreset : EZData.Context
    {
        private int mAvatarExpandId = 1;
        private Dictionary<int, CDAvatar> mAvatarDic = new Dictionary<int, CDAvatar>();

        #region 싱글톤
        private static CDAvatarPreset m_instance = null;

        public static CDAvatarPreset Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDAvatarPreset();
                }

                return m_instance;
            }
        }
        #endregion//싱글톤

        #region 프로퍼티
        public int AvatarExpandId { get { return mAvatarExpandId; } }
        public Dictionary<int, CDAvatar> AvatarDic { get { return mAvatarDic; } }
        #endregion//프로퍼티

        #region 게임 함수
        /// <summary>
        /// The only place the expand id returns to 1; SetList clears the dictionary but keeps the
        /// id.
        /// </summary>
        public void ClearAvartDic()
        {
            if (null != mAvatarDic)
            {
                mAvatarDic.Clear();
                mAvatarExpandId = 1;
            }
        }

        /// <summary>
        /// Finds the first expand row whose MaxCnt equals the avatar count and raises the id to
        /// that row's AvatarId, never lowering it. Example: with 3 avatars, a row with MaxCnt 3 and
        /// AvatarId 4 moves an id of 1 to 4. If no row matches the count exactly, nothing changes.
        /// </summary>
        public void UpdateAvatarExpandId()
        {
            GameData.DBC_AvatarInventoryExpandData expandData = GameData.DBC_AvatarInventoryExpandData.GetAll().Find(d => d.MaxCnt == AvatarDic.Count);
            if (null != expandData)
            {
                if (mAvatarExpandId < expandData.AvatarId)
                {
                    mAvatarExpandId = expandData.AvatarId;
                }
            }
        }

        public CDAvatar GetAvatar(int avatarId)
        {
            if (AvatarDic.ContainsKey(avatarId))
            {
                return AvatarDic[avatarId];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Updates only avatars already in the dictionary. A null argument or an unknown id is
        /// ignored, and nothing is added.
        /// </summary>
        public void SetAvatar(Network.UserAvatar userAvatar)
        {
            if (null != userAvatar)
            {
                CDAvatar avatar = GetAvatar(userAvatar.avatarId);
                if (null != avatar)
                {
                    avatar.SetByDB(userAvatar);
                }
            }
        }
        public void SetAvatar(Network.RsDBAvatar userAvatar)
        {
            if (null != userAvatar)
            {
                CDAvatar avatar = GetAvatar(userAvatar.AvatarId);
                if (null != avatar)
                {
                    avatar.SetByDB(userAvatar);
                }
            }
        }
        /// <summary>
        /// Returns false for null or for an id already present, and leaves the existing avatar
        /// untouched.
        /// </summary>
        public bool AddAvatar(Network.UserAvatar userAvatar)
        {
            if (null != userAvatar &&
                false == mAvatarDic.ContainsKey(userAvatar.avatarId))
            {
                CDAvatar avatar = new CDAvatar();
                avatar.SetByDB(userAvatar);

                mAvatarDic.Add(avatar.AvatarId, avatar);
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool AddAvatar(Network.RsDBAvatar userAvatar)
        {
            if (null != userAvatar &&
                false == mAvatarDic.ContainsKey(userAvatar.AvatarId))
            {
                CDAvatar avatar = new CDAvatar();
                avatar.SetByDB(userAvatar);

                mAvatarDic.Add(avatar.AvatarId, avatar);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// A null list throws at Count. Within a list, the first entry for an id wins, because
        /// AddAvatar drops later duplicates.
        /// </summary>
        public void SetList(List<Network.UserAvatar> userAvatarList)
        {
            mAvatarDic.Clear();

            for (int i = 0; i < userAvatarList.Count; ++i)
            {
                Network.UserAvatar userAvatar = userAvatarList[i];
                AddAvatar(userAvatar);
            }

            UpdateAvatarExpandId();
        }
        public void SetList(List<Network.RsDBAvatar> userAvatarList)
        {
            mAvatarDic.Clear();

            for (int i = 0; i < userAvatarList.Count; ++i)
            {
                Network.RsDBAvatar userAvatar = userAvatarList[i];
                AddAvatar(userAvatar);
            }

            UpdateAvatarExpandId();
        }
        /// <summary>
        /// Returns a new list sorted ascending by AvatarId, so dictionary order plays no part.
        /// Changing the list does not change the dictionary, though the avatar objects themselves
        /// are shared.
        /// </summary>
        public List<CDAvatar> GetListSortById()
        {
            List<CDAvatar> list = mAvatarDic.Values.ToList();
            list.Sort((left, right) => left.AvatarId.CompareTo(right.AvatarId));
            return list;
        }
        #endregion//게임 함수
    }
}
