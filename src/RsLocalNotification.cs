/// <summary>
/// 로컬 알림 한 건
/// </summary>
public class RsLocalNotificationData
{
	public int index;
	public string title;
	public string message;
	public string ticker;
	/// <summary>
	/// Passed to the plugin with group, index, title, message and ticker, in that argument order.
	/// </summary>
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
/// 안드로이드 로컬 알림 - TsUnityNotification 플러그인에 맡긴다
/// </summary>
public class RsLocalNotificationAndroid : RsLocalNotification
{
	public override void Init()
	{
		TsUnityNotification.Init();
	}

	public override void Set(RsLocalNotificationData data)
	{
		// badgeNumber is not passed on here.
		TsUnityNotification.SetNotification(data.group, data.index, data.delaySeconds, data.title, data.message, data.ticker);
	}

	public override void RemoveAll()
	{
		TsUnityNotification.CancelAll();
	}

	public override bool IsSupportedInboxStyle()
	{
		// Both Supported answers are read straight from the plugin's flags, with nothing cached in
		// this class.
		return TsUnityNotification.isSupportedInboxStyle;
	}

	public override bool IsSupportedStackNotification()
	{
		return TsUnityNotification.isSupportedStackNotification;
	}
}
