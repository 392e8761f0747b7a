/// <summary>
/// 商品, the entries of MainBaseInfo.Goods.
/// </summary>
public class Goods
{
}
