/*
 * Three promotion kinds numbered from zero; Max is three, their count.
 */
namespace ZenteDex.GameData
{
	public enum Type_IngamePromoType
	{
		dDay,
		daily,
		inviteFriend,
		Max,
	}
}
