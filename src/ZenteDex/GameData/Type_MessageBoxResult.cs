namespace ZenteDex.GameData
{
	public enum Type_MessageBoxResult
	{
		/// <summary>
		/// OkYes is 0, so an unset result reads as OkYes.
		/// </summary>
		OkYes = 0,
		Cancel,
		No,

		Max,
		// The same answers under the other names callers read.
		OK = OkYes,
		Ok = OkYes,
		Yes = OkYes,
		YES = OkYes,
		Confirm = OkYes,
		Result_OK = OkYes,
		ResultYes = OkYes,
		Result_1 = OkYes,
		_OK = OkYes,
		_1 = OkYes,
		MBR_OK = OkYes,
		RIGHT = OkYes,
		CANCEL = Cancel,
	}
}
