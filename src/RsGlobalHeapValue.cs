/*
 * Keeps game values in memory alongside an XOR-masked copy so that outside changes to the plain
 * bytes can be detected. Each SafeValue has three heap buffers: the plain value, the masked copy,
 * and a float whose bytes, taken from unscaled time at Set, serve as the key. Set refreshes all
 * three. Get compares the plain bytes with the unmasked copy, at most once per tick while
 * RsGlobalHeapValueTick counts. On a mismatch, Get restores the value from the masked copy and
 * calls Application.Quit. Each value type supplies a HeapValue for its bytes and an algorithm that
 * masks, unmasks and converts them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;


/// <summary>
/// 暗号化に用いるビット演算のユーティリティ
/// </summary>
class BitUtil
{
	/// <summary>
	/// 立っているビットの数を数える
	/// </summary>
	/// <returns>立っているビットの数</returns>
	/// <param name="i">対象の値</param>
	public static byte NumberOfSetBits( uint i)
	{
		// Parallel bit count: first each 2-bit pair, then each nibble, holds its own count.
		// Multiplying by 0x01010101 sums the four byte counts into the top byte. For example, 0xF0
		// gives 4.
		i = i - ((i >> 1) & 0x55555555);
		i = (i & 0x33333333) + ((i >> 2) & 0x33333333);
		return (byte)((((i + (i >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24);
	}

	public static int BitPattern(bool b)
	{
		// Alternating-bit words: 0x55555555 for false, and for true the same pattern shifted right
		// one place.
		return b ? 0x2aaaaaaa : 0x55555555;
	}
}

/// <summary>
/// float の暗号化アルゴリズム
/// </summary>
class FloatEncryptionAlgorithm : EncryptionAlgorithm<float>
{
	public byte[] Decryption(byte[] encryptedVal, byte[] key)
	{
		// XOR is its own inverse, so unmasking repeats masking.
		return Encryption(encryptedVal, key);
	}

	public byte[] Encryption(byte[] encryptedVal, byte[] key)
	{
		// Masks the four bytes as one 32-bit word with the first four key bytes, so the float's
		// bit pattern is changed exactly and restored exactly.
		return BitConverter.GetBytes(BitConverter.ToUInt32(encryptedVal, 0) ^ BitConverter.ToUInt32(key, 0));
	}

	public float GetExpressionValue(byte[] value)
	{
		return BitConverter.ToSingle(value, 0);
	}

	public uint ToEncryptionValue(float value)
	{
		// Raw IEEE 754 bits of the float. For example, 1.0f gives 0x3F800000.
		return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
	}

	public byte NumberOfSetBits(byte[] value)
	{
		return BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0));
	}
}

/// <summary>
/// int の暗号化アルゴリズム
/// </summary>
class IntEncryptionAlgorithm : EncryptionAlgorithm<int>
{
	public byte[] Decryption(byte[] encryptedVal, byte[] key)
	{
		return Encryption(encryptedVal, key);
	}

	public byte[] Encryption(byte[] encryptedVal, byte[] key)
	{
		// Same 32-bit XOR as the float case, applied to the int's bytes.
		return BitConverter.GetBytes(BitConverter.ToUInt32(encryptedVal, 0) ^ BitConverter.ToUInt32(key, 0));
	}

	public int GetExpressionValue(byte[] value)
	{
		return BitConverter.ToInt32(value, 0) ;
	}
	
	public byte NumberOfSetBits(byte[] value)
	{
		return BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0));
	}
}

/// <summary>
/// 64bit int の暗号化アルゴリズム
/// </summary>
class Int64EncryptionAlgorithm : EncryptionAlgorithm<long>
{
	public byte[] Decryption(byte[] encryptedVal, byte[] key)
	{
		return Encryption(encryptedVal, key);
	}
	
	public byte[] Encryption(byte[] encryptedVal, byte[] key)
	{
		// The 4-byte key is repeated in both 32-bit halves so its pattern can mask all 64 bits.
		var k = BitConverter.ToUInt32(key, 0);
		var value64 = ((ulong)k << 32) | k;
		return BitConverter.GetBytes(BitConverter.ToUInt64(encryptedVal, 0) ^ value64);
	}
	
	public long GetExpressionValue(byte[] value)
	{
		return BitConverter.ToInt64(value, 0) ;
	}

	public byte NumberOfSetBits(byte[] value)
	{
		// Adds the set-bit counts of both 32-bit halves of the eight bytes.
		return (byte)(BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0)) + BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 4)));
	}
}

/// <summary>
/// 文字列の暗号化アルゴリズム
/// </summary>
class StringEncryptionAlgorithm : EncryptionAlgorithm<string>
{
	/// <summary>
	/// Output buffers reused across calls, one per direction. The algorithm instance is static, so
	/// every SafeString shares them, and a returned array is overwritten by the next call;
	/// HeapValueString.Bytes copies it for that reason.
	/// </summary>
	private byte[] DescryptionTemp;
	private byte[] EncryptionTemp;
	const int XORSize64 = 8;
	const int XORSize32 = 4;

	public byte[] Decryption(byte[] encryptedVal, byte[] key)
	{
		if (encryptedVal == null) { return null; }

		XORProcess(encryptedVal, key, ref DescryptionTemp);

		return DescryptionTemp;
	}
	
	public byte[] Encryption(byte[] encryptedVal, byte[] key)
	{
		if (encryptedVal == null) { return null; }

		XORProcess(encryptedVal, key, ref EncryptionTemp);

		return EncryptionTemp;
	}

	private void XORProcess(byte[] original, byte[] key, ref byte[] resultValue)
	{
		// Reallocates only when the length changes.
		if (resultValue == null || resultValue.Length != original.Length)
		{
			resultValue = new byte[original.Length];
		}
		// The key's first four bytes are read as a float and widened to double to give eight mask
		// bytes. The first four of those mask a 4-byte block.
		var k = BitConverter.GetBytes((double)BitConverter.ToSingle(key, 0));
		var xorValue64 = BitConverter.ToUInt64(k, 0);
		var xorValue32 = BitConverter.ToUInt32(k, 0);
		int loop = 0;

		// Masks 8-byte blocks while they fit, then one 4-byte block, then copies the rest
		// unchanged. For example, with 14 bytes, bytes 0–7 are one 64-bit block, bytes 8–11 one
		// 32-bit block, and bytes 12–13 are copied.
		while (loop < original.Length)
		{
			if (loop + XORSize64 <= original.Length)
			{
				byte[] resultByteData = BitConverter.GetBytes(BitConverter.ToUInt64(original, loop) ^ xorValue64);
				resultByteData.CopyTo(resultValue, loop);
				
				loop += XORSize64;
				continue;
			}

			if (loop + XORSize32 <= original.Length)
			{
				byte[] resultByteData = BitConverter.GetBytes(BitConverter.ToUInt32(original, loop) ^ xorValue32);
				resultByteData.CopyTo(resultValue, loop);

				loop += XORSize32;
				continue;
			}

			resultValue[loop] = original[loop];

			loop++;
		}
	}

	public string GetExpressionValue(byte[] value)
	{
		if (value == null) { return null; }

		// Reads the bytes as UTF-16, the encoding HeapValueString writes.
		return Encoding.Unicode.GetString(value);
	}

	public byte NumberOfSetBits(byte[] value)
	{
		return 0;
	}
}
//*************************************************
/// <summary>
/// HeapValue
/// </summary>
class HeapValueFloat : HeapValue<float>
{
	/// <summary>
	/// Fixed four-byte store. Bytes returns the live array, and its setter copies into it, so the
	/// array itself is never replaced.
	/// </summary>
	byte[] _value = new byte[4];

	public float Value
	{
		get { return BitConverter.ToSingle(_value, 0); }
		set { BitConverter.GetBytes(value).CopyTo(_value, 0); }
	}

	public byte[] Bytes
	{
		get { return _value; }
		set { value.CopyTo(_value, 0); }
	}
}
//*************************************************
class HeapValueByte : HeapValue<byte>
{
	byte _value;
	
	public byte Value
	{
		get { return _value; }
		set { _value = value; }
	}
	
	public byte[] Bytes
	{
		// Each read allocates a new one-element array, and the setter takes only the first
		// element.
		get { return new byte[] { _value }; }
		set { _value = value[0]; }
	}
}
//*************************************************
class HeapValueInt : HeapValue<int>
{
	byte[] _value = new byte[4];

	public int Value
	{
		get { return BitConverter.ToInt32(_value, 0); }
		set { BitConverter.GetBytes(value).CopyTo(_value, 0); }
	}

	public byte[] Bytes
	{
		get { return _value; }
		set { value.CopyTo(_value, 0); }
	}
}
//*************************************************
class HeapValueInt64 : HeapValue<long>
{
	byte[] _value = new byte[8];

	public long Value
	{
		get { return BitConverter.ToInt64(_value, 0); }
		set { BitConverter.GetBytes(value).CopyTo(_value, 0); }
	}

	public byte[] Bytes
	{
		get { return _value; }
		set { value.CopyTo(_value, 0); }
	}
}
//*************************************************
class HeapValueString : HeapValue<string>
{
	/// <summary>
	/// Null stands for a null string. The Bytes setter copies into its own array and reallocates
	/// only when the length differs.
	/// </summary>
	byte[] _value;
	
	public string Value
	{
		get 
		{
			if (_value != null)
			{
				return Encoding.Unicode.GetString(_value);
			}
			return null;
		}
		set 
		{
			if (value != null)
			{
				_value = Encoding.Unicode.GetBytes(value); 
			}
			else
			{
				_value = null;
			}
		}
	}
	
	public byte[] Bytes
	{
		get { return _value; }
		set 
		{
			if (value == null) { _value = null; }
			else 
			{
				if (_value == null || _value.Length != value.Length) 
				{ 
					_value = new byte[value.Length]; 
				}
				value.CopyTo(_value, 0); 
			}
		}
	}
}

//*************************************************
class SafeFloat : SafeValue<float, float, HeapValueFloat, FloatEncryptionAlgorithm>
{
	public SafeFloat() { }

	public SafeFloat(float startValue)
	{
		Set(startValue);
	}
}
//------------------------------------------
class SafeBoolean : SafeValue<bool, int, HeapValueInt, IntEncryptionAlgorithm>
{
	public SafeBoolean() { }
	
	public SafeBoolean(bool startValue)
	{
		Set(startValue);
	}

	public void Set(bool oValue)
	{
		// Stored as 1 or 0, so Get returns that int, not a bool.
		base.Set(oValue?1:0);
	}
}
//------------------------------------------
class SafeInt : SafeValue<int, int, HeapValueInt, IntEncryptionAlgorithm>
{
	public SafeInt() { }

	public SafeInt(int startValue)
	{
		Set(startValue);
	}
}
//------------------------------------------
class SafeInt64 : SafeValue<long, long, HeapValueInt64, Int64EncryptionAlgorithm>
{
	public SafeInt64() { }

	public SafeInt64(long startValue)
	{
		Set(startValue);
	}
}
//------------------------------------------
class SafeString : SafeValue<string, string, HeapValueString, StringEncryptionAlgorithm>
{
	public SafeString() {}

	public SafeString(string startValue)
	{
		Set(startValue);
	}
}
//*************************************************
class SafeInt_EqualityComparer : System.Collections.Generic.IEqualityComparer<SafeInt>
{
	internal static readonly SafeInt_EqualityComparer Instance = new SafeInt_EqualityComparer();
	

	public bool Equals(SafeInt x, SafeInt y)
	{
		// Compares decoded values through Get, so a comparison can trigger the tamper scan.
		return x.Get() == y.Get();
	}

	public int GetHashCode(SafeInt x)
	{
		return x.Get().GetHashCode();
	}
}
//-------------------------------------------------
class SafeInt64_EqualityComparer : System.Collections.Generic.IEqualityComparer<SafeInt64>
{
	internal static readonly SafeInt64_EqualityComparer Instance = new SafeInt64_EqualityComparer();

	public bool Equals(SafeInt64 x, SafeInt64 y)
	{
		return x.Get() == y.Get();
	}

	public int GetHashCode(SafeInt64 x)
	{
		// Hashes only the low 32 bits, so values that differ only above bit 31 collide, while
		// Equals still compares all 64 bits.
		return ((int)x.Get()).GetHashCode();
	}
}
//-------------------------------------------------
class SafeFloat_EqualityComparer : System.Collections.Generic.IEqualityComparer<SafeFloat>
{
	internal static readonly SafeFloat_EqualityComparer Instance = new SafeFloat_EqualityComparer();

	public bool Equals(SafeFloat x, SafeFloat y)
	{
		return x.Get() == y.Get();
	}

	public int GetHashCode(SafeFloat x)
	{
		// The cast truncates toward zero, so 1.2 and 1.7 share a hash, while Equals still tells
		// them apart.
		return ((int)x.Get()).GetHashCode();
	}
}
//-------------------------------------------------
class SafeBool_EqualityComparer : System.Collections.Generic.IEqualityComparer<SafeBoolean>
{
	internal static readonly SafeBool_EqualityComparer Instance = new SafeBool_EqualityComparer();

	public bool Equals(SafeBoolean x, SafeBoolean y)
	{
		return x.Get() == y.Get();
	}

	public int GetHashCode(SafeBoolean x)
	{
		return x.Get().GetHashCode();
	}
}
//*************************************************
/// <summary>
/// Global HeapValue Tick
/// </summary>
public class RsGlobalHeapValueTick : MonoBehaviour
{
	// コンストラクタ
	void Awake(){
		// Starting at 1 enables Get's per-tick caching, which only records ticks above zero.
		SafeValueTick.nowTick = 1;
		SafeValueTick.unscaledTime = Time.unscaledTime;
	}
	
	void Update(){
		// Each frame is a new tick, so each SafeValue scans again on its first Get of the frame.
		SafeValueTick.nowTick++;
		SafeValueTick.unscaledTime = Time.unscaledTime;
	}
}
//*************************************************
/// <summary>
/// SafeValueTick
/// </summary>
class SafeValueTick
{
	/// <summary>
	/// Above zero, Scan reports no tampering for every value.
	/// </summary>
	static public int ignoreScan=0;
	/// <summary>
	/// Chooses whether Set builds the key from unscaled time or uses a fixed float.
	/// </summary>
	static public bool ApplicationIsPlaying=false;
	/// <summary>
	/// Stays -1 until RsGlobalHeapValueTick wakes, and while it is -1 every Get scans.
	/// </summary>
	public static int nowTick = -1;
	public static bool allowScan = true;
	public static float unscaledTime=0f;
	/// <summary>
	/// Makes Set skip the masked copy and mark the value as unchecked.
	/// </summary>
	public static bool isInitValue = false;
}
//*************************************************	
/// <summary>
/// 保護対象の値の型の基底クラス
/// </summary>
class SafeValue<ValueType, ProtectedType, HeapValueType, EncryptionType>
	where HeapValueType : HeapValue<ProtectedType>, new()
	where EncryptionType : EncryptionAlgorithm<ProtectedType>, new()
{

	public static EncryptionType EncryptionAlgorythm = new EncryptionType();

	public HeapValueType value;
	public HeapValueType encryped;
	public HeapValueFloat time;

	protected ProtectedType _tickValue;
	protected int _getTick;
	protected bool _isInitValue;

	/// <summary>
	/// コンストラクタ 中で必ずSetを呼んで初期化すること
	/// </summary>
	public SafeValue()
	{
		// All three buffers must exist before Set writes them. Setting default(ProtectedType)
		// gives each new instance a consistent masked copy.
		encryped = new HeapValueType();
		value = new HeapValueType();
		time = new HeapValueFloat();
		IsHacked = false;

		Set(default(ProtectedType));
	}

	/// <summary>
	/// 値がセットされた時に実行 (全ての値のセットは必ずここを通ること)
	/// </summary>
	public virtual void Set(ProtectedType Value)
	{
		if (SafeValueTick.ApplicationIsPlaying)
		{
			// A key taken from the time of this Set, so values set at different moments are
			// normally masked with different keys.
			time.Value = 0.03432512f + SafeValueTick.unscaledTime;
		}
		else {
			time.Value = 7.534325f;
		}
		value.Value = Value;
		// In init mode no masked copy is written, and _isInitValue makes Get and Scan skip this
		// value.
		if (!SafeValueTick.isInitValue)
		{
			encryped.Bytes = EncryptionAlgorythm.Encryption(value.Bytes, time.Bytes);
		}
		// Zeroing _getTick forces the next Get to scan, even within the same tick.
		_getTick = 0;
		_tickValue = Value;
		_isInitValue = SafeValueTick.isInitValue;
	}

	/// <summary>
	/// 値が取得された時に実行 (ゲーム中の値の取得は必ずここを通ること)
	/// </summary>
	public virtual ProtectedType Get()
	{
		// Scans at most once per tick and otherwise returns the cached _tickValue. IsHacked is
		// sticky through |=, so after one mismatch every later scan repeats the restore and quit.
		if (_getTick != SafeValueTick.nowTick && !_isInitValue)
		{
			IsHacked |= Scan();
			if (IsHacked)
			{
				// Puts back the last value stored through Set before quitting, so the returned
				// value is that one.
				value.Bytes = EncryptionAlgorythm.Decryption(encryped.Bytes, time.Bytes);
				Application.Quit();
			}
			_tickValue = value.Value;
			// With no tick counter, _getTick stays 0, so the next Get scans again.
			if (SafeValueTick.nowTick > 0)
			{
				_getTick = SafeValueTick.nowTick;
			}
		}
		return _tickValue;
	}

	/// <summary>
	/// 暗号化された値の取得
	/// </summary>
	/// <returns>暗号化された値</returns>
	public ProtectedType GetEncryped()
	{
		// Returns the masked bytes read as ProtectedType, not the real value.
		return encryped.Value;
	}


	/// <summary>
	/// 値が改竄されていたらtrue
	/// </summary>
	public bool IsHacked
	{
		get;
		set;
	}

	/// <summary>
	/// 値が改竄されていたらtrue
	/// </summary>
	public bool Scan()
	{
		// Reports no tampering while scanning is suspended globally or the value was set in init
		// mode. A null plain buffer, as from a null SafeString, also counts as untouched.
		if (SafeValueTick.ignoreScan > 0
			|| _isInitValue)
		{
			return false;
		}

		if (value.Bytes == null)
		{
			return false;
		}
		
		if (!EqualEncryption())
		{
			return true;
		}
		
		return false;
	}

	public bool EqualEncryption(){
		// Unmasks with the stored key and compares byte by byte against the plain buffer.
		if (!value.Bytes.SequenceEqual(EncryptionAlgorythm.Decryption(encryped.Bytes, time.Bytes)))
		{
			return false;
		}
		return true;
	}
}
