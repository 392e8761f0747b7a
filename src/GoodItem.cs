/*
 * Holds one shop good, with its content string turned into a list of integer id and count pairs.
 * InitData fills the fields and appends the object to the shared MainBaseInfo._goodItemList, and
 * both static lookups read only that list, so goods must be initialized before GetGoodItemById or
 * GetAllGoodItems can return them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodItem
{
	private int goodItemId;
	private string goodItemName;
	private string goodItemContent;
	private string goodItemDes;
	private int goodItemPriceType;
	private int goodItemPrice;
	private List<Pair<int,int>> itemList;
	
	public GoodItem()
	{
		itemList = new List<Pair<int, int>>();	
	}
	
	//Copy Construct - Copy _obj Data To This
	public GoodItem(GoodItem _obj)
	{
		itemList = new List<Pair<int, int>>();	
		goodItemId = _obj.GoodItemId;
		goodItemName = _obj.GoodItemName;
		goodItemContent = _obj.GoodItemContent;
		goodItemDes = _obj.GoodItemDes;
		goodItemPriceType = _obj.GoodItemPriceType;
		goodItemPrice = _obj.GoodItemPrice;
		// This replaces the list created just above, so the copy shares the source's list and pair
		// changes made through either one show in both.
		itemList = _obj.ItemList;
	}
	
	
	
	/*Get Set	*/
	public int GoodItemId
	{
		get					{ return goodItemId; }
	}
	public string GoodItemName
	{
		get					{ return goodItemName; }
	}
	public string GoodItemContent
	{
		get					{ return  goodItemContent;}
	}
	public string GoodItemDes
	{
		get					{ return goodItemDes;}
	}
	public int GoodItemPriceType
	{
		get					{ return goodItemPriceType;}
	}
	public int GoodItemPrice
	{
		get					{ return goodItemPrice;}
	}
	public List<Pair<int,int>> ItemList
	{
		get					{ return itemList; }
	}
	
	
	//Initialize this item data with gameDataInfoXml
	public void InitData(int _goodItemId,string _goodItemName,string _goodItemContent,string _goodItemDes,int _goodItemPriceType,
		int _goodItemPrice)
	{
		goodItemId			 = _goodItemId;
		goodItemName		 = _goodItemName;
		goodItemContent		 = _goodItemContent;
		goodItemDes			 = _goodItemDes;
		goodItemPriceType	 = _goodItemPriceType;
		goodItemPrice		 = _goodItemPrice;
		
		//goodItemContent = "GoodId:Num&GoodId:Num"
		if(!string.IsNullOrEmpty(goodItemContent))
		{
			// Example: "3:10&5:2" yields pairs (3,10) and (5,2). A part without a colon, or with
			// non-numeric text, makes the indexing or int.Parse throw. Calling InitData again
			// appends more pairs and registers the object a second time.
			string[] items = goodItemContent.Split('&');	
			for(int i=0;i<items.Length;i++)
			{
				string[] item = items[i].Split(':');	
				itemList.Add(new Pair<int, int>(int.Parse(item[0]), int.Parse(item[1])));
			}
		}
		MainBaseInfo._goodItemList.Add(this);
	}
	
	
	//Get GoodItem data by id
	public static GoodItem GetGoodItemById(int _goodId)
	{
		for(int i=0;i<MainBaseInfo._goodItemList.Count;i++)
		{
			// Linear search where the first registered good with the id wins; null comes back when
			// none matches.
			if(MainBaseInfo._goodItemList[i].GoodItemId == _goodId)
			{
				return new GoodItem(MainBaseInfo._goodItemList[i]);	
			}	
		}
		return  null;
	}
	
	
	//Get all GoodItem list
	public static List<GoodItem> GetAllGoodItems()
	{
		// The returned list is new, but it holds the registered objects themselves rather than
		// copies.
		return new List<GoodItem>(MainBaseInfo._goodItemList);	
	}
	
}
