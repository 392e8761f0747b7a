/*
 * Holds one prop's id, name, icon name and description. InitData sets them and appends the object
 * to MainBaseInfo._propItemList, which is the only list the static lookups search.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropItem
{
	private int propId;
	private string propName;
	private string propIconName;
	private string propDes;
	
	public PropItem()
	{
		
	}
	
	//Copy Construct
	public PropItem(PropItem _obj)
	{
		propId = _obj.PropId;
		propName = _obj.PropName;
		propIconName = _obj.PropIconName;
		propDes = _obj.PropDes;
	}
	
	
	/*Get Set	*/
	public int PropId
	{
		get					{ return propId; }
	}
	public string PropName
	{
		get					{ return propName; }
	}
	public string PropIconName
	{
		get					{ return  propIconName;}
	}
	public string PropDes
	{
		get					{ return propDes;}
	}
	
	//Initialize this item data with gameDataInfoXml
	public void InitData(int _propId, string _propName, string _propIconName, string _propDes)
	{
		propId			 = _propId;
		propName		 = _propName;
		propIconName		 = _propIconName;
		propDes			 = _propDes;
		
		// Each call registers the object again, so repeated calls leave duplicate entries.
		MainBaseInfo._propItemList.Add(this);
	}
	
	
	//Get PropItem data by id
	public static PropItem GetPropItemById(int _propId)
	{
		// Linear search where the first registered prop with the id is copied and returned; null
		// comes back when none matches.
		for(int i=0;i<MainBaseInfo._propItemList.Count;i++)
		{
			if(MainBaseInfo._propItemList[i].PropId == _propId)
			{
				return new PropItem(MainBaseInfo._propItemList[i]);	
			}	
		}
		return  null;
	}
	
	
	//Get PropItem list
	public static List<PropItem> GetPropItemList()
	{
		// Adding to or removing from the returned list leaves the registry unchanged, but its
		// elements are the registered objects.
		return new List<PropItem>(MainBaseInfo._propItemList);	
	}
	
}
