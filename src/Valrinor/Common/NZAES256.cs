using System;
using System.Security.Cryptography;
using System.Text;

namespace Valrinor.Common
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) encryption of a text. The 32-byte key is the SHA-256 of the given key
    /// text and the IV its first 16 bytes, so the same text and key always give the same Base64
    /// result.
    /// </summary>
    internal static class NZAES256
    {
        public static string Encrypt(string plainText, string key)
        {
            if (plainText == null)
            {
                return null;
            }

            byte[] keyBytes;
            using (SHA256 sha = SHA256.Create())
            {
                keyBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            byte[] iv = new byte[16];
            Array.Copy(keyBytes, iv, iv.Length);

            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.Key = keyBytes;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(cipher);
                }
            }
        }
    }
}
