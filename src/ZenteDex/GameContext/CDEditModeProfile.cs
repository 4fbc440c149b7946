/*
 * An edit-mode profile whose Init calls CopyTo with a given profile; EditMode_SellItem credits
 * sale prices to it.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	public class CDEditModeProfile : CDProfile
	{

		public CDEditModeProfile()
		{
		}

		public void Init(CDProfile profile)
		{
			this.CopyTo(profile);
		}
	}




}
