/*
 * Instantiates one copy of itemObj per entry in itemNameList at start, parents each copy under
 * this object and names it "item" plus its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopScrollView : MonoBehaviour {
	public GameObject itemObj;
	
	
	private int itemCount;
	private List<Transform> itemList;
	public string[] itemNameList;
	public string[] itemImageList;
	public UILabel charNameLabel;
	public UISprite charImageSprite;
	
	void Start () 
	{
		itemList = new List<Transform>();
		// itemImageList must have at least as many entries as itemNameList.
		itemCount = itemNameList.Length;
		for (int i = 0; i < itemCount; i++)
		{
			// The shared label and sprite are set to entry i just before each clone, so after the
			// loop they hold the last entry.
			charNameLabel.text = itemNameList[i];
			charImageSprite.spriteName = itemImageList[i];
			GameObject item = GameObject.Instantiate(this.itemObj) as GameObject;
			item.transform.parent = transform;
			item.transform.localScale = Vector3.one;
			item.name = "item" + i;
			itemList.Add(item.transform);
		}
	}
}
