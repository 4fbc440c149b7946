using ZenteDex.GameData;


public class RsBuildVersion
{

	static public string BuildVersion
	{
		get
		{
			return "1.0.6";
		}
	}

	static public int RevisionNumber
	{
		get
		{
			return 10010;
		}
	}

	static public int AOSBuildNumber
	{
		get
		{
			return 9;
		}
	}

	static public int IOSBuildNumber
	{
		get
		{
			return 14;
		}
	}

	static public string BuildScriptingBackend
	{
		get
		{
#if ENABLE_IL2CPP
			return "I";
#else
			return "M";
#endif
		}
	}

}
