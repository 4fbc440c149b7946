/*
 * Renames the field given by fieldSeq to fieldName. The response returns only fieldSeq, not the
 * new name.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class FieldNameChangeReq : Req_Valrinor
	{
		public int fieldSeq ;
		public string fieldName ;

		public FieldNameChangeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/name/change"; } }
	}

	public class FieldNameChangeRes : Res_Valrinor
	{
		public const long serialVersionUID = 1218515739393625455L;

		public int fieldSeq ;

		public FieldNameChangeRes() : base() {}
	}
}
