/*
 * Upgrades the field given by fieldSeq. The response returns the upgraded UserField, DecoInfo,
 * money, and stack item and dressroom item changes keyed by int and by long.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class FieldUpgradeReq : Req_Valrinor
	{

		public int fieldSeq ;

		public FieldUpgradeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/upgrade"; } }
	}

	public class FieldUpgradeRes : Res_Valrinor
	{
		public const long serialVersionUID = 6909620381591658960L;

		public int fieldSeq ;

		public UserField upgradedUserField ;

		public DecoInfo decoInfo ;

		public UserMoney money ;

		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public ModifiedInfo< long, UserDressroomItem > dressroomItemInventory ;

		public FieldUpgradeRes() : base() {}
	}
}
