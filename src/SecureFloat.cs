using System;

/// <summary>
/// A float kept in memory with its bits masked by a per-instance key. A struct: assigning one
/// copies the value.
/// </summary>
public struct SecureFloat
{
	int _key;
	int _masked;

	public SecureFloat(float value)
	{
		_key = SecureInt.newKey();
		_masked = BitConverter.SingleToInt32Bits(value) ^ _key;
	}

	public float Value
	{
		get { return BitConverter.Int32BitsToSingle(_masked ^ _key); }
		set { _masked = BitConverter.SingleToInt32Bits(value) ^ _key; }
	}

	public static implicit operator float(SecureFloat v)
	{
		return v.Value;
	}
}
