using UnityEngine;
using System.Collections.Generic;

public class itemInventory : MonoBehaviour {

	private Dictionary<ePickupType, int> inventory = new Dictionary<ePickupType, int>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void addItem(ePickupType item)
	{
		if( inventory.ContainsKey(item) == true)
		{
			inventory[item]++;
		}
		else
		{
			inventory.Add(item, 1);
		}
		Debug.Log(item + " " + inventory[item]);
	}
}
