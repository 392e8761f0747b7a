using System.Collections.Generic;

/// <summary>
/// 商城: the diamond and coin tiers from MainBaseInfo, as (index, (price, amount)).
/// </summary>
public class ShoppingModel : ModelBase
{
	public List<Pair<int, Pair<int, int>>> GoldCoins;
	public List<Pair<int, Pair<int, int>>> DiamondMoney;
	public float ProxyGive;
	public GoodItem CurrentPropGoodItem;
}
