using System;

/// <summary>
/// 로그 대상 표시 - 어느 로그 분류(eMask)에 속하는 함수인지
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
public class LogAttribute : Attribute
{
	[Flags]
	public enum eMask
	{
		None = 0,
		Request = 1 << 0,
	}

	public eMask Mask;

	public LogAttribute(eMask mask)
	{
		Mask = mask;
	}
}
