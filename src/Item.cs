/// <summary>
/// Plain holder for item stat values, with no behavior of its own.
/// </summary>
public class Item {
	public float power;
	public float spTime;
	public float bombTime;
	public int HP;
	public float critical;

	public Item() {
	}
}
