/*
 * Keeps one static stock of item counts keyed by the Items enum names, plus a list of the enum
 * values held at least once; AddItem, RemoveItem and resetInv change both together so they stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Inventory
{
	protected static IDictionary<string, int> Contents;
	public static IList<int> AvailableItems;
	
	public static int counter = 0;
	
	public Inventory ()
	{
	}
	
	public enum Items {Grenade, Invisibility, SunBlock, Crystal};
	
	static Inventory()
	{
		Contents = new Dictionary<string, int>();
		
		foreach(Object i in Enum.GetValues(typeof(Items)))
		{
			Contents.Add(i.ToString(), 0);
		}
		
		AvailableItems = new List<int>();
	}
	
	public static void AddItem(string itemName)
	{
		if (Contents.ContainsKey(itemName))
		{
			Contents[itemName]++;
			// A value is listed only when it is not already listed, so counter rises each time an
			// item type goes from unlisted to listed.
			if (!AvailableItems.Contains((int)Enum.Parse(typeof(Inventory.Items), itemName)))
			{
				AvailableItems.Add((int)Enum.Parse(typeof(Inventory.Items), itemName));
				counter++;
			}
		}
	}
	
	public static void RemoveItem(Items i)
	{
		if(Contents.ContainsKey(i.ToString()) && Contents[i.ToString()] > 0)
		{
			Contents[i.ToString()]--;
			// Dropping to zero delists the value, so a later AddItem lists it again and raises
			// counter again.
			if (Contents[i.ToString()] == 0)
			{
				AvailableItems.Remove((int)i);
			}
		}
	}
	
	public static int GetItemAmount(Items i)
	{
		int c = 0;
		if (Contents.ContainsKey(i.ToString()))
		{
			Contents.TryGetValue(i.ToString(), out c);
		}
		
		return c;
	}
	
	public static void resetInv(){
		AvailableItems.Clear();
		Contents.Clear();
		foreach(Object i in Enum.GetValues(typeof(Items))){
			Contents.Add(i.ToString(), 0);
		}
	}
}
