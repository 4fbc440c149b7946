/*
 * Supplies random values for the network layer from one shared System.Random. It gives integers in
 * a range, floats spread across a range, hex strings built from cryptographic random bytes, and
 * weighted index picks.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;



namespace ZenteDex.Network
{
	public static class RsNetRandom
	{
		static System.Random m_random = new System.Random();
		
		static public int CreateRandomNumber(int min, int max) {
			// As with System.Random.Next, min is included and max is excluded.
			return m_random.Next(min, max);
		}
		
		static public float CreateRandomSingle(float min, float max) {
			// The integer runs from 0 to 999999 and is divided by 999999, so the factor covers 0
			// to 1 with both ends included. That lets max itself come out.
			float factor = (float)(RsNetRandom.CreateRandomNumber(0, 1000000) / 999999.0f);
			return min + (max - min) * factor;
		}
		
		static public string CreateRandomString(int num_bytes)
		{
			RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
			byte[] buffer = new byte[num_bytes];
			rng.GetBytes(buffer);

			// Each byte becomes two uppercase hex digits, so 16 bytes give a 32-character string.
			return BytesToHexString(buffer);
		}

		static private string BytesToHexString(byte[] bytes)
		{
			StringBuilder hexString = new StringBuilder(64);
			for(int counter = 0; counter < bytes.Length; counter++) {
				hexString.Append(string.Format("{0:X2}", bytes[counter]));
			}
			return hexString.ToString();
		}

		
		//입력된 확률 값들로 선택된 인덱스를 리턴한다.
		static public int SelectChance(params int[] Chances)
		{
			// Picks an index with odds in proportion to its weight. For weights {10, 30, 60} the
			// range is 100. A draw of 35 fails 35 < 10, drops to 25, then passes 25 < 30 and
			// returns 1.
			if(Chances == null) return 0;
			int Range = 0;
			int i;
			for(i = 0; i < Chances.Length; i++) 
				Range += Chances[i];
		
			int Result = CreateRandomNumber(0, Range);
			for(i = 0; i < Chances.Length; i++)
			{
				if(Result < Chances[i]) return i;
				Result -= Chances[i];
			}
			// Reached only if no weight catches the draw. For example, when every weight is zero
			// the draw is 0 and index 0 comes back.
			return 0;
		}

		//입력된 확률 값들로 선택된 인덱스를 리턴한다.
		static public int SelectChance(List<int> Chances)
		{
			// Same weighted pick as the params version, for a List of weights. A null list returns
			// 0.
			if(Chances == null) return 0;
			int Range = 0;
			int i;
			for(i = 0; i < Chances.Count; i++) 
				Range += Chances[i];
		
			int Result = CreateRandomNumber(0, Range);
			for(i = 0; i < Chances.Count; i++)
			{
				if(Result < Chances[i]) return i;
				Result -= Chances[i];
			}
			return 0;
		}
		
	}
}
