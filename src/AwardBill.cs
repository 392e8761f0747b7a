/// <summary>
/// Holds one award entry's fields; the empty constructor leaves all defaults.
/// </summary>
public class AwardBill {
	public int time;
	public string name;
	public int rank;
	public float money;
	public string headUrl;

	public AwardBill() {

	}
}
