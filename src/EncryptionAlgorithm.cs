/*
 * Generic contract for keyed byte-array encryption and decryption, converting bytes to a value,
 * and counting set bits.
 */
using UnityEngine;

internal interface EncryptionAlgorithm<ExpressionType>
{
	byte[] Encryption ( byte[] encryptedVal, byte[] key );
	byte[] Decryption ( byte[] encryptedVal, byte[] key );
	ExpressionType GetExpressionValue ( byte[] value );
	byte NumberOfSetBits ( byte[] value );
}
