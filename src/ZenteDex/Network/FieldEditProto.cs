/*
 * Batches several edits to one field into a single request: new placements, moves, storing,
 * selling objects and stack items, and skin changes, stores and sales. The response returns the
 * field, money, DecoInfo, stack item and field object changes as ModifiedInfo maps, and the
 * applied skin changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class FieldEditReq : Req_Valrinor
	{
		public int fieldSeq ;

		/// <summary>
		/// New and moved objects carry full UserFieldObjectEx entries, while objects to sell or
		/// store are sent only as long ids.
		/// </summary>
		public List< UserFieldObjectEx > deployNewFieldObjects ;
		public List< long > sellFieldObjectIds ;
		public Dictionary< int, int > sellInventoryStackItems ;
		public List< UserFieldObjectEx > moveFieldObjects ;
		public List< long > storeFieldObjectIds ;
		/// <summary>
		/// The skin lists for changing, storing and selling all use ZoneSkinInfo; only the changed
		/// list comes back in the response.
		/// </summary>
		public List< ZoneSkinInfo > changeSkin ;
		public List< ZoneSkinInfo > storeSkin ;
		public List< ZoneSkinInfo > sellSkin ;

		public FieldEditReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/edit"; } }
	}

	public class FieldEditRes : Res_Valrinor
	{
		public const long serialVersionUID = 430585385876154345L;

		public int fieldSeq ;

		public UserField userField ;
		public UserMoney money ;

		public DecoInfo decoInfo ;

		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public ModifiedInfo< long, UserFieldObject > fieldObjects ;
		public List< ZoneSkinInfo > changeSkin ;

		public FieldEditRes() : base() {}
	}
}
