using System;
using UnityEngine;

/// <summary>
/// 예외 기록 (펫 AI 등에서 잡은 예외를 로그로 남긴다)
/// </summary>
public static class Debugger
{
	public static void LogError(Exception e)
	{
		if (e != null)
			Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
	}
}
