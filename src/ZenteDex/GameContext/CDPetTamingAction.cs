/*
 * A shared countdown timer. IsRemainCountTime reports whether the inherited RemainSeconds is still
 * above zero, so exactly 0 counts as finished.
 */
using System;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZenteDex.GameContext
{
	public class CDPetTamingAction : CDTimer
	{
		private static CDPetTamingAction m_instance = null;
		public static CDPetTamingAction Get
		{
			get { return m_instance ?? (m_instance = new CDPetTamingAction()); }
		}
		


		public bool IsRemainCountTime
		{
			get
			{
				return RemainSeconds > 0;
			}
		}
	}
}
