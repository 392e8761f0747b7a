/// <summary>
/// One fish type of a purchase: how many, their serial numbers and what they cost.
/// </summary>
public class BuyDetail
{
	public int type;
	public int quantity;
	public int serialStart;
	public int serialEnd;
	public float expense;

	public BuyDetail(int type, int quantity, int serialStart, int serialEnd, float expense)
	{
		this.type = type;
		this.quantity = quantity;
		this.serialStart = serialStart;
		this.serialEnd = serialEnd;
		this.expense = expense;
	}
}
