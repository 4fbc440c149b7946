/*
 * Holds one quest reward as public fields: a reward type plus the numbers that type may use. The
 * constructor starts the type at NONE and every number at zero.
 */
using UnityEngine;
using ZenteDex.GameData;


public class QuestRewardInfo {

    public Ref_RewardType RewardType;
    public int StatusValue;
    public int ItemId;
    public int ItemCount;
    public int GFNpcId;
    public int GFValue;
	public int ZoneId;
	public int BuffValue;

    public QuestRewardInfo()
    {
        RewardType = Ref_RewardType.NONE;
        StatusValue = 0;
        ItemId = 0;
        ItemCount = 0;
        GFNpcId = 0;
        GFValue = 0;
		ZoneId = 0;
		BuffValue = 0;
    }
}
