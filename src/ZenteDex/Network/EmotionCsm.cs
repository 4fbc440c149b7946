/*
 * A chat emotion event that adds one emotionId string to CommonCsm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class EmotionCsm : CommonCsm
	{
		public const long serialVersionUID = -5588740145235602281L;

		public string emotionId ;

		public EmotionCsm() : base() {}
	}
}
