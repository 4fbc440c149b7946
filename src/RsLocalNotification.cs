using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 로컬 알림 한 건
/// </summary>
public class RsLocalNotificationData
{
	public int index;
	public string title;
	public string message;
	public string ticker;
	public int delaySeconds;
	public int group;
	public int badgeNumber;
}

/// <summary>
/// 로컬 알림 (플랫폼별 구현)
/// </summary>
public abstract class RsLocalNotification
{
	public abstract void Init();
	public abstract void Set(RsLocalNotificationData data);
	public abstract void RemoveAll();
	public abstract bool IsSupportedInboxStyle();
	public abstract bool IsSupportedStackNotification();
}

/// <summary>
/// 안드로이드 로컬 알림 - 예약된 알림을 시각 순으로 보관한다
/// </summary>
public class RsLocalNotificationAndroid : RsLocalNotification
{
	public class Scheduled
	{
		public DateTime fireTime;
		public RsLocalNotificationData data;
	}

	private List<Scheduled> mScheduled = new List<Scheduled>();

	public List<Scheduled> ScheduledList { get { return mScheduled; } }

	public override void Init()
	{
		mScheduled.Clear();
	}

	public override void Set(RsLocalNotificationData data)
	{
		if (data == null || data.delaySeconds <= 0)
			return;

		Scheduled item = new Scheduled();
		item.fireTime = DateTime.Now.AddSeconds(data.delaySeconds);
		item.data = data;

		int pos = mScheduled.FindIndex(s => s.fireTime > item.fireTime);
		if (pos < 0)
			mScheduled.Add(item);
		else
			mScheduled.Insert(pos, item);

		Debug.Log(string.Format("RsLocalNotification.Set [{0}] {1} : {2} (+{3}s)", data.index, data.title, data.message, data.delaySeconds));
	}

	public override void RemoveAll()
	{
		mScheduled.Clear();
	}

	public override bool IsSupportedInboxStyle()
	{
		return true;
	}

	public override bool IsSupportedStackNotification()
	{
		return true;
	}
}
