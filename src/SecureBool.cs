/// <summary>
/// A bool kept in memory masked with a per-instance key. A struct: assigning one copies the
/// value.
/// </summary>
public struct SecureBool
{
	int _key;
	int _masked;

	public SecureBool(bool value)
	{
		_key = SecureInt.newKey();
		_masked = (value ? 1 : 0) ^ _key;
	}

	public bool Value
	{
		get { return (_masked ^ _key) != 0; }
		set { _masked = (value ? 1 : 0) ^ _key; }
	}

	public static implicit operator bool(SecureBool v)
	{
		return v.Value;
	}
}
