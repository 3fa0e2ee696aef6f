using System;

/// <summary>
/// An int kept in memory masked with a per-instance key, so a memory scanner does not find the
/// plain value. A struct: assigning one copies the value.
/// </summary>
public struct SecureInt : IFormattable
{
	static Random _random = new Random();

	int _key;
	int _masked;

	public SecureInt(int value)
	{
		_key = newKey();
		_masked = value ^ _key;
	}

	public int Value
	{
		get { return _masked ^ _key; }
		set { _masked = value ^ _key; }
	}

	public static implicit operator int(SecureInt v)
	{
		return v.Value;
	}

	public string ToString(string format)
	{
		return Value.ToString(format);
	}

	public string ToString(string format, IFormatProvider formatProvider)
	{
		return Value.ToString(format, formatProvider);
	}

	// 인스턴스마다 다른 마스크 키
	internal static int newKey()
	{
		return _random.Next();
	}
}
