/*
 * Encrypts strings to Base64 and decrypts them back with one shared Rijndael setup: 128-bit
 * blocks, CBC mode, PKCS7 padding and an IV of 16 zero bytes. Because the IV is fixed, equal
 * inputs with equal keys give equal output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace sample_visual_c_sharp_aes256_alrino_net
{
	public class AES256Cipher
	{
		//암호화
		public static string AES_encrypt(string Input, string key)
		{
			var aes = makeAlg(key);
			ICryptoTransform encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
			byte[] xBuff = null;
			using (MemoryStream ms = new MemoryStream())
			{
				using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
				{
					byte[] xXml = Encoding.UTF8.GetBytes(Input);
					cs.Write(xXml, 0, xXml.Length);
				}
				// Read only after the CryptoStream is disposed, because disposing writes the final
				// padded block.
				xBuff = ms.ToArray();
			}
			string Output = System.Convert.ToBase64String(xBuff);

			return Output;	
		}

		//복호화
		public static string AES_decrypt(string Input, string key)
		{
			var aes = makeAlg(key);
			ICryptoTransform decrypt = aes.CreateDecryptor();
			byte[] xBuff = null;
			using (var ms = new MemoryStream())
			{
				// Bad Base64 or invalid padding throws an exception derived from SystemException;
				// it is logged and the method returns null.
				try
				{
					using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
					{
						byte[] xXml = Convert.FromBase64String(Input);
						cs.Write(xXml, 0, xXml.Length);
					}
					xBuff = ms.ToArray();
				}
				catch (SystemException ex)
				{
					Debug.Log(ex.Message);
					return null;
				}

			}

			string Output = Encoding.UTF8.GetString(xBuff);

			return Output;
		}

		private static RijndaelManaged makeAlg(string key)
		{
			RijndaelManaged aes = new RijndaelManaged();
			aes.KeySize = 256;
			aes.BlockSize = 128;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			// The key string's UTF-8 bytes become the key, so it must encode to 16, 24 or 32
			// bytes; any other length makes the setter throw.
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = new byte[16];

			return aes;
		}
	}
}
