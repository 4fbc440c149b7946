/*
 * Keeps one lazily created shared instance that records, per uuid, the first response code
 * reported for a Kakao friend, and lets callers ask whether a uuid was stored with a given code.
 * IsResponseDone reflects the stored flag only when the platform manager reports IsIdpKakao2;
 * otherwise it reads as true, so nothing waits on it. Clear empties the codes and resets the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;

#region [카카오톡 초대 정보 컨텍스트]

public class RsKaKaoFriendInfo
{
    private static RsKaKaoFriendInfo m_instance = null;

    public Dictionary<string, int> ResCodeKaKaoFriends = new Dictionary<string, int>();

    private bool m_IsResponseDone;

    // 클래스 객체 접근자
    public static RsKaKaoFriendInfo Get
    {
        get
        {
            if (m_instance == null)
                m_instance = new RsKaKaoFriendInfo();

            return m_instance;
        }
    }

    public bool IsResponseDone
    {
        get
        {
            if (RsPlatformMgr.Get.IsIdpKakao2 == true)
            {
                return m_IsResponseDone;
            }
            return true;
        }
        set
        {
            m_IsResponseDone = value;
        }
    }

    public void Clear()
    {
        this.ResCodeKaKaoFriends.Clear();
        this.IsResponseDone = false;
    }

    public bool IsKaKaoFriend(string playerId)
    {
        return false;
    }

    public string GetKakaoFriendId(string playerId)
    {
        return string.Empty;
    }

    public bool GetKakaoFriendAllowMsg(string playerId)
    {
        string uuid = this.GetKakaoFriendId(playerId);

        if (!string.IsNullOrEmpty(uuid)  && this.IsContainFriendByErrorCode(uuid, -530))
        {
            return false;
        }

        return false;
    }

    public void AddKakaoFriendByErrorCode(string uuid, int code)
    {
        // Only the first code for a uuid is kept; a later code for the same uuid is dropped rather
        // than overwriting it.
        if (this.ResCodeKaKaoFriends != null && this.ResCodeKaKaoFriends.ContainsKey(uuid) == false)
        {
            this.ResCodeKaKaoFriends.Add(uuid, code);
        }
    }

    public bool IsContainFriendByErrorCode(string uuid, int code)
    {
        // A uuid that is absent, or stored with a different code, yields false.
        if (this.ResCodeKaKaoFriends != null &&
            this.ResCodeKaKaoFriends.ContainsKey(uuid) &&
            this.ResCodeKaKaoFriends[uuid] == code)
        {
            return true;
        }

        return false;
    }
}
#endregion
