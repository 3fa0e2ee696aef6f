/// <summary>
/// Untyped base of WatchVar: a named value.
/// </summary>
public class WatchVarBase
{
	public string name;
	protected object _value;

	public WatchVarBase(string name)
	{
		this.name = name;
	}

	public WatchVarBase(string name, object val)
	{
		this.name = name;
		this._value = val;
	}
}
