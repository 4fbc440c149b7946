/*
 * Request sending a step id and a Type that, unless set, is openLink, the enum's zero member.
 */
using System;
using ZenteDex;

namespace ZenteDex.Network
{
	public class DoQuestReq : Req_Valrinor
	{
		public enum Type
		{
			openLink,
			showCutscene
		}

		public int stepId;

		public DoQuestReq.Type type;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/quest/doQuest";
			}
		}
	}
}
