/*
 * Keeps the mailbox's posts, keyed by post key, together with bindable count, new-post and empty
 * flags, and drives the mailbox furniture in the current home field. Loading clears the
 * dictionary, rebuilds it from the network records and then calls RefreshPostBoxObject, which
 * updates the new-post balloon and then the empty or full animation. NewPostState and
 * PostBoxObjectState both locate the mailbox through the current field and ObjectManager, and they
 * return without effect when any step finds nothing.
 */
using System.Collections.Generic;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDPostBox : Context
    {
        private readonly PropertyInt _privatePostCurCountProperty = new PropertyInt();

        public PropertyInt PostCurCountProperty
        {
            get { return _privatePostCurCountProperty; }
        }
        public int PostCurCount
        {
            get { return PostCurCountProperty.GetValue(); }
            set { PostCurCountProperty.SetValue(value); }
        }

        private readonly PropertyInt _privatePostMaxCountProperty = new PropertyInt();

        public PropertyInt PostMaxCountProperty
        {
            get { return _privatePostMaxCountProperty; }
        }
        public int PostMaxCount
        {
            get { return PostMaxCountProperty.GetValue(); }
            set { PostMaxCountProperty.SetValue(value); }
        }
        Dictionary<long, CDPost> m_PostDict = new Dictionary<long, CDPost>();

        private readonly PropertyBool _privateIsNewPostProperty = new PropertyBool();

        public PropertyBool IsNewPostProperty
        {
            get { return _privateIsNewPostProperty; }
        }
        public bool IsNewPost
        {
            get { return IsNewPostProperty.GetValue(); }
            set { IsNewPostProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsEmpytProperty = new PropertyBool();

        public PropertyBool IsEmpytProperty
        {
            get { return _privateIsEmpytProperty; }
        }
        public bool IsEmpyt
        {
            get { return IsEmpytProperty.GetValue(); }
            set { IsEmpytProperty.SetValue(value); }
        }

        public Dictionary<long, CDPost> PostDict { get { return m_PostDict; } }

        //쪽지 정보 셋팅 기본 쪽지 긁어올때  
        public void SetByDB(ZenteDex.Network.RsDBPostBox dbPostBox)
        {
            ZenteDex.Network.RsNetFunction.CopyTo(this, dbPostBox);
            //기존 리스트 클리어
            m_PostDict.Clear();

            SetByDB(dbPostBox.PostDict);
        }
        /// <summary>
        /// Adds entries without clearing first, so a key already in m_PostDict makes Dictionary.Add
        /// throw; the overload above clears before calling this one. PostCurCount takes the
        /// incoming count rather than the resulting total.
        /// </summary>
        public void SetByDB(Dictionary<long, ZenteDex.Network.RsDBPost> dbPostDict)
        {
            System.Collections.IDictionaryEnumerator e = dbPostDict.GetEnumerator();
            PostCurCount = dbPostDict.Count;
            PostMaxCount = 100;  // 지금은 DB에서 안받아오고 고정. 
            while (e.MoveNext())
            {
                ZenteDex.Network.RsDBPost data = e.Value as ZenteDex.Network.RsDBPost;
                long key = (long)e.Key;
                CDPost cdPost = new CDPost();
                cdPost.SetByDB(data);
                m_PostDict.Add(key, cdPost);
            }
            IsEmpyt = m_PostDict.Count == 0 ? true : false;

            RefreshPostBoxObject();
        }

        //쪽지 단건 삭제
        public void RemovePost(long nPostKey)
        {
            // Only the dictionary entry is removed, and a missing key is ignored. PostCurCount,
            // IsEmpyt and the mailbox animation are left as they were.
            PostDict.Remove(nPostKey);
        }

        //우체통 관련 연출
        public void RefreshPostBoxObject()
        {
            // The new-post balloon is refreshed first; in the Valrinor branch the empty or full
            // animation is applied only when there is no new post, because NewPostState already
            // sets the full state otherwise.
            NewPostState(IsNewPost);

            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (false == IsNewPost)
                    PostBoxObjectState(IsEmpyt);
            }
            else
            {
                // Outside the Valrinor branch, the state follows the dictionary itself: one or
                // more posts selects the full animation and none selects the empty one, and
                // IsEmpyt is updated to match.
                if (PostDict.Count > 0)
                    SetPostBoxStateClose(false);
                else
                    SetPostBoxStateClose(true);
            }
        }

        public void SetNewPostState(bool bNew)
        {
            IsNewPost = bNew;
            NewPostState(IsNewPost);
        }

        public void SetPostBoxStateClose(bool bEmpty)
        {
            IsEmpyt = bEmpty;
            PostBoxObjectState(bEmpty);
        }

        /// <summary>
        /// When bNew is false, this only removes the balloon. During the tutorial the balloon is
        /// removed but not added back.
        /// </summary>
        public void NewPostState(bool bNew)
        {
            if (ObjectManager.instance == null)
                return;

            if (RsGlobalUserMgr.Get.MyData.Home.CurrentField == null)
                return;

            RsUIPanelFieldBalloon.Get.RemoveBalloon(ZenteDex.GameData.Ref_BalloonIconType.MAILBOXNEW);
            CDFieldObject cdfieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByUILinkeType(ZenteDex.GameData.Ref_UiLinkType.MAILBOX);
            if (cdfieldObject == null)
                return;

            RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdfieldObject.FieldObject_UniqueKey);
            if (placementObject == null)
                return;

            if (Constants.IsStartTutorial == true)
                return;

            if (bNew)
            {
                PostBoxObjectState(false, placementObject);
                RsUIPanelFieldBalloon.Get.AddDefaultBalloon(ZenteDex.GameData.Ref_BalloonIconType.MAILBOXNEW, placementObject, false);
            }
        }

        public void PostBoxObjectState(bool bEmpty, RsPlacementObject placementObject = null)
        {
            if (ObjectManager.instance == null)
                return;

            if (placementObject == null)
            {
                if (RsGlobalUserMgr.Get.MyData.Home.CurrentField == null)
                    return;

                CDFieldObject cdfieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByUILinkeType(ZenteDex.GameData.Ref_UiLinkType.MAILBOX);
                if (cdfieldObject == null)
                    return;

                placementObject = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdfieldObject.FieldObject_UniqueKey);
                if (placementObject == null)
                    return;
            }

            // bEmpty true selects so_state01_stand01 and false selects so_state02_stand01.
            // NewPostState passes false, so a new post shows the second state.
            if (bEmpty)
                placementObject.SetAniState(ZenteDex.GameData.Ref_AnimationLists.so_state01_stand01, RsSkelAnimControl.ePlayType.AutoSetting, false);
            else
                placementObject.SetAniState(ZenteDex.GameData.Ref_AnimationLists.so_state02_stand01, RsSkelAnimControl.ePlayType.AutoSetting, false);
        }
    }
}
