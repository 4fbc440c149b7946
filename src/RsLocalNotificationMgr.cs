/*
 * Builds and schedules local push notifications from the current game state through an Android
 * notification backend. The lazily created singleton picks the backend and its icon and sound
 * names. Init loads four push text rows and the user's push options. SetNotificationAll cancels
 * everything already scheduled, gathers farm, upgrade, NPC shop and free lucky-box reminders into
 * a staging list, sorts them by delay, drops night-time ones when night push is off, and hands the
 * rest to the backend. Init must run before SetNotificationAll: a null push row drops its
 * category, and m_bUsePush starts false, which makes scheduling a no-op.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
/// <summary>
/// 로컬 Notification 관리.
/// </summary>
public class RsLocalNotificationMgr
{
    private static RsLocalNotificationMgr m_instance = null;
    /// <summary>
    /// The first access also builds the backend and calls its Init, so that side effect happens
    /// wherever the singleton is first touched.
    /// </summary>
    public static RsLocalNotificationMgr Get
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RsLocalNotificationMgr();
                m_instance.CreateInstance_LocalNoti();
            }
            return m_instance;
        }
    }
    string m_iconBig = "app_icon";
    public string iconBig { get { return m_iconBig; } }
    string m_iconSmall = "app_icon";
    public string iconSmall { get { return m_iconSmall; } }
    string m_sound = string.Empty;
    public string soundName { get { return m_sound; } }


    DBC_PushData m_dbcPush_Farm = null;

    DBC_PushData m_dbcPush_Upgrade = null;

    DBC_PushData m_dbcPush_NpcShop = null;

    DBC_PushData m_dbcPush_FreeLuckyBox = null;

    /// <summary>
    /// 밤 시간 기본은 21시 부터 8시 까지이며 별 변수로 체크합니다.
    /// </summary>
    public static bool IsInNight(int delaySeconds)
    {
        // The hour is taken from local device time plus the delay, not from server time.
        string sHour = DateTime.Now.AddSeconds(delaySeconds).ToString("HH");
        int nHour = Convert.ToInt32(sHour);
        // The window wraps past midnight, hence the OR: with 21 and 8, a delay landing at 22:00 or
        // 03:00 counts as night, while 08:00 or 20:59 does not.
        if (RsLocalNotificationMgr.nightBegin <= nHour || nHour < RsLocalNotificationMgr.nightEnd)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Night bounds are in local hours; nightBegin is inclusive and nightEnd exclusive.
    /// </summary>
    private static int nightBegin = 21;

    private static int nightEnd = 8;

    RsLocalNotification m_localNoti = null;

    /// <summary>
    /// Last index handed out; CreateLocalNotificationData pre-increments it, so the first id after
    /// a reset to 0 is 1.
    /// </summary>
    int m_index = 0;

    bool m_bUsePush = false;

    bool m_bUsePushAtNight = false;

    /// <summary>
    /// Becomes true only after SetNotificationAll schedules a batch, and is cleared by
    /// RemoveNotificationAll.
    /// </summary>
    public bool m_bSetNoti = false;

    /// <summary>
    /// Staging list filled by the SetNotification_ builders and emptied after each scheduling pass.
    /// </summary>
    List<RsLocalNotificationData> m_NotificationList = new List<RsLocalNotificationData>();

    /// <summary>
    /// Per-farm accumulator keyed by Farm_ID, holding the shortest remaining time seen so far.
    /// </summary>
    class farm_notification
    {
        public float m_remain = 0.0f;
        public DBC_FarmData m_dbcFarm = null;
    }

    /// <summary>
    /// Per-item upgrade entry keyed by Item_ID, where m_grade is the grade the item will reach.
    /// </summary>
    class upgrade_notification
    {
        public float m_remain = 0.0f;
        public int m_grade = 0;
        public DBC_ItemData m_dbcItem = null;
    }

    public RsLocalNotificationData CreateLocalNotificationData()
    {
        // group is always -1000, and delaySeconds stays 0 until the caller sets it.
        return new RsLocalNotificationData()
        {
            index = ++m_index,
            title = string.Empty,
            message = string.Empty,
            ticker = string.Empty,
            delaySeconds = 0,
            group = -1000,
        };
    }

    void CreateInstance_LocalNoti()
    {
		////android
		m_localNoti = new RsLocalNotificationAndroid();

        // Only the small icon and the sound change from their defaults; the big icon keeps the
        // initial name.
        m_iconSmall = "ic_myhomenoti";

		m_sound = "push";

		if (m_localNoti != null)
		{
			m_localNoti.Init();
		}
    }

    /// <summary>
    /// Sorts in ascending delay order so the soonest notification comes first. List.Sort is not
    /// stable, so entries with equal delays may swap.
    /// </summary>
    private static Comparison<RsLocalNotificationData> cm = (RsLocalNotificationData lhs, RsLocalNotificationData rhs) =>
    {
        return lhs.delaySeconds.CompareTo(rhs.delaySeconds);
    };

    /// <summary>
    /// If the local DB manager is missing, the previous flag values are kept, and they start as
    /// false.
    /// </summary>
    public void SetPushAlarm()
    {
        if (null != RsGlobalLocalDBMgr.Get)
        {
            m_bUsePush = RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
            m_bUsePushAtNight = RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON;
        }
    }

    public void Init()
    {
        // Rows are fetched by fixed table ids; a null result disables that category in the
        // builders below.
        m_dbcPush_Farm = DBC_PushData.GetData(1, true);
        m_dbcPush_Upgrade = DBC_PushData.GetData(2, true);
        m_dbcPush_NpcShop = DBC_PushData.GetData(3, true);
        m_dbcPush_FreeLuckyBox = DBC_PushData.GetData(23, true);

        SetPushAlarm();
    }

    public void RemoveNotificationAll()
    {
        if (RsNetwork.IsInstancing)
		{
			
		}

		if (m_localNoti != null)
		{
			m_localNoti.RemoveAll();
		}

		m_index = 0;

		m_bSetNoti = false;
    }

	public void SetNotificationAll()
    {
		// Cancelling first and restarting the indices makes each pass replace the previous set
		// instead of adding to it.
		RemoveNotificationAll();

		if (m_bUsePush && m_localNoti != null)
		{
			SetNotification_FieldObject();

			SetNotification_NpcShop();

            SetNotification_LuckyBox();

			m_NotificationList.Sort(RsLocalNotificationMgr.cm);
            
			bool bInbox = false;

			// Inbox merging is used only when the device supports inbox style but not stacking.
			bInbox = m_localNoti.IsSupportedInboxStyle() && !m_localNoti.IsSupportedStackNotification();

			string sInbox = string.Empty;

			for (int i = 0; i < m_NotificationList.Count; i++)
			{
				RsLocalNotificationData data = m_NotificationList[i];

				if (!m_bUsePushAtNight && IsInNight(data.delaySeconds))
				{
					continue;
				}

				// Each message is put in front of the running text: with messages A, B and C in
				// delay order, the notifications read A, then B over A, then C over B over A.
				// Night-skipped entries add nothing.
				if (bInbox)
				{
					if (!string.IsNullOrEmpty(sInbox))
					{
						sInbox = data.message + "\n" + sInbox;

						data.message = sInbox;
					}
					else
					{
						sInbox = data.message;
					}
				}

				// Every notification carries badge number 1 rather than a running count.
				data.badgeNumber = 1;

				m_localNoti.Set(data);
			}

			m_NotificationList.Clear();

			m_bSetNoti = true;
		}
    }

	void SetNotification_FieldObject()
    {
		if (!RsGlobalUserMgr.IsInstancing)
		{
			return;
		}

		Dictionary<int, farm_notification> farm_dic = new Dictionary<int, farm_notification>();

		Dictionary<int, upgrade_notification> upgrade_dic = new Dictionary<int, upgrade_notification>();

        foreach (KeyValuePair<int, CDField> pair in RsGlobalUserMgr.Get.MyData.Home.FieldDic)
		{
			CDField field = pair.Value;
			
            if (field == null)
			{
				continue;
			}

			for (int j = 0; j < field.FieldObjectList.Count; j++)
			{
				CDFieldObject fieldObject = field.FieldObjectList[j];
				
                if (fieldObject == null)
				{
					continue;
				}

				// Only base farming in a producing status counts. Farms sharing a Farm_ID merge
				// into one notification at the earliest finish, so remains of 300 and 120 give a
				// single entry at 120 seconds.
				if (fieldObject.CurrentFarm != null && fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming)
				{
					bool bProduce = false;

					switch (fieldObject.CurrentFarm.CurrentStatus)
					{
					case CDFarm.eStatus.Produce1:
					case CDFarm.eStatus.Produce2:
						bProduce = true;
						break;
					default:
						bProduce = false;
						break;
					}

					if (bProduce)
					{
						farm_notification notify = null;

						if (farm_dic.TryGetValue(fieldObject.CurrentFarm.Farm_ID, out notify))
						{
							notify.m_remain = Mathf.Min(notify.m_remain, fieldObject.CurrentFarm.RemainSeconds);
						}
						else
						{
							notify = new farm_notification();

							notify.m_remain = fieldObject.CurrentFarm.RemainSeconds;
						}

						notify.m_dbcFarm = fieldObject.CurrentFarm.FarmData;

						farm_dic[fieldObject.CurrentFarm.Farm_ID] = notify;
					}
				}

				if (fieldObject.UpgradeState == eFieldObjectState.UpgradeProgress)
				{
					upgrade_notification notify = new upgrade_notification();

					// Measured against RsTimeSystem.UtcNow, a past UpgradeTime gives a negative
					// remain, which the loop below drops.
					notify.m_remain = (float)(fieldObject.UpgradeTime - RsTimeSystem.UtcNow).TotalSeconds;

					notify.m_grade = fieldObject.ItemData.Grade + 1;

					notify.m_dbcItem = fieldObject.ItemData;

					// When several objects share an Item_ID, only the last one seen is kept,
					// unlike the minimum taken for farms.
					upgrade_dic[fieldObject.Item_ID] = notify;
				}
			}
		}

        foreach (var pair in farm_dic)
		{
			// Entries with nothing left to wait for are skipped.
			if (pair.Value.m_remain <= 0.0f)
			{
				continue;
			}

			DBC_PushData dbcPush = m_dbcPush_Farm;

			DBC_FarmData dbcFarm = pair.Value.m_dbcFarm;

			if (dbcPush != null && dbcFarm != null)
			{
				RsLocalNotificationData data = CreateLocalNotificationData();

				data.title = dbcPush.PushTitle;
				data.message = RsString.GetWithFormat(data, dbcPush.PushDesc, dbcFarm.Name);
				data.ticker = data.message;

				// Adding 0.5 before truncation rounds to the nearest second: 119.6 becomes 120 and
				// 119.4 becomes 119.
				data.delaySeconds = (int)(pair.Value.m_remain + 0.5f);

				m_NotificationList.Add(data);
			}
		}

        foreach (var pair in upgrade_dic)
		{
			if (pair.Value.m_remain <= 0.0f)
			{
				continue;
			}

			DBC_PushData dbcPush = m_dbcPush_Upgrade;
			
            DBC_ItemData dbcItem = pair.Value.m_dbcItem;

			if (dbcPush != null && dbcItem != null)
			{
				RsLocalNotificationData data = CreateLocalNotificationData();

				data.title = dbcPush.PushTitle;
				data.message = RsString.GetWithFormat(data, dbcPush.PushDesc, dbcItem.Name, pair.Value.m_grade);
				data.ticker = data.message;

				data.delaySeconds = (int)(pair.Value.m_remain + 0.5f);

				m_NotificationList.Add(data);
			}
		}
    }

	void SetNotification_NpcShop()
    {
		if (m_dbcPush_NpcShop == null)
		{
			return;
		}

		Dictionary<int, CDShopNpcItem> npcShopGoods = CDShopNpc.Get.GetShopNpcGoods();

		if (npcShopGoods == null)
		{
			return;
		}

		// All goods waiting for stock collapse into one notification at their earliest remaining
		// time. The first match seeds remain, so the minimum is never taken against the initial 0.
		float remain = 0.0f;

		RsLocalNotificationData notify = null;

        foreach (var pair in npcShopGoods)
		{
			CDShopNpcItem goods = pair.Value;

			if (goods == null)
			{
				continue;
			}

			eShopNpcItemState iState = goods.ShopNpcItemState;

			if (iState == eShopNpcItemState.WaitStock)
			{
				if (notify == null)
				{
					notify = Get.CreateLocalNotificationData();

					notify.title = m_dbcPush_NpcShop.PushTitle;
					notify.message = m_dbcPush_NpcShop.PushDesc;
					notify.ticker = notify.message;

					remain = goods.RemainSeconds;
				}

				remain = Mathf.Min(remain, goods.RemainSeconds);
				
                notify.delaySeconds = (int)(remain + 0.5f);
			}
		}

		if (notify != null)
		{
			m_NotificationList.Add(notify);
		}
    }

    void SetNotification_LuckyBox()
    {
        List<RsLuckyBoxData> lstLuckyBox = RsLuckyBoxMgr.Get.GetFreeLBoxList();

        for (int i = 0; i < lstLuckyBox.Count; i++)
        {
            RsLuckyBoxData data = lstLuckyBox[i];

            var dbcPush = m_dbcPush_FreeLuckyBox;

            // The count comes from one shared info object, so every box faces the same test: with
            // freeMaxCount 5, a count of 2 schedules it, while 0 or 5 skip it.
            var remainCount = CDLuckyBoxInfo.Get.FreeLBRemainCount;

            if (dbcPush != null && data != null && remainCount > 0 && remainCount < data.freeMaxCount)
            {
                RsLocalNotificationData lnd = CreateLocalNotificationData();

                lnd.title = dbcPush.PushTitle;
                lnd.message = RsString.GetWithFormat(lnd, dbcPush.PushDesc);
                lnd.ticker = lnd.message;

                // This delay uses server-based UTC, unlike the upgrade reminder, and truncates
                // instead of rounding. Zero or negative delays are dropped.
                var remain = data.freeRemainDate - RsNetwork.CalculateServerUtcNow;

                lnd.delaySeconds = (int)remain.TotalSeconds;

                if (lnd != null && lnd.delaySeconds > 0)
                {
                    m_NotificationList.Add(lnd);
                }
            }
        }
        
    }
}
