/// <summary>
/// Adds an amount to what return_Basic carries.
/// </summary>
public class return_Coupon : return_Basic
{
	public int amount;
}
