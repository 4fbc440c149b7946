// The server address setting: handed to the game before its first frame.
namespace GamePlayer
{
	public static class ServerSetting
	{
		public static void Apply(Settings s)
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER", s.Port > 0 ? s.Server + ":" + s.Port : s.Server);
		}
	}
}
