/*
 * Declares only a serialVersionUID constant and no instance fields.
 */
namespace ZenteDex.Network
{
	public class DailyMissionReward
	{
		public const long serialVersionUID = -436915689374129677L;
		
	}
}
