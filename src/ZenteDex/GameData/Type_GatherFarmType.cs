namespace ZenteDex.GameData
{
	/// <summary>
	/// 채집 방식 타입
	/// </summary>
	public enum Type_GatherFarmType
	{
		BEACHCOLLECT=1,
		FORESTCOLLECT,
		
		Max
	}
	
}
