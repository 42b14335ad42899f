/*
 * Builds a paged inventory screen from 12-slot pages, three rows of four, and fills the slots in
 * order from the saved inventory list. It adds pages when there are more items than slots.
 * InitializeInventory must build the pages before Open refreshes the slots, because Open also
 * closes the items menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemDisplay : UIPage
{
	public GameObject inventorySlotPrefab;

	public GameObject inventoryPagePrefab;

	public ScrollRect inventoryTransform;

	public List<InventorySlot> inventorySlot;

	public Button buttonLeft;

	public Button buttonRight;

	public int currentPage;

	public int totalPages;

	public bool allowSell;

	public bool init;

	public void InitializeInventory()
	{
		inventorySlot = new List<InventorySlot>();
		// Pages are counted from 0, and the loop runs up to totalPages inclusive: 5 items gives 0
		// and one page, and 12 items gives 1 and two pages (24 slots).
		totalPages = Mathf.FloorToInt(GameManager.instance._save.inventoryItems.Count / 12f);
		for (int i = 0; i <= totalPages; i++)
		{
			CreatePage(i);
		}
		InventorySlotIn();
		init = true;
	}

	public void CreatePage(int i)
	{
		GameObject page = Object.Instantiate(inventoryPagePrefab, inventoryTransform.content);
		page.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(UIController.instance.GetUIWidth(), page.transform.GetComponent<RectTransform>().sizeDelta.y);
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 4; k++)
			{
				inventorySlot.Add(Object.Instantiate(inventorySlotPrefab, page.transform).GetComponent<InventorySlot>());
				// position is the slot's index across all pages, and the slot passes it to the
				// item popup.
				inventorySlot[inventorySlot.Count - 1].position = inventorySlot.Count - 1;
			}
		}
	}

	public override void Open()
	{
		base.Open();
		InventorySlotIn();
		UIController.instance.itemsMenu.itemsOpened = false;
	}

	public void InventorySlotIn()
	{
		// Adds a page and checks again until the slots cover the items; for example, 30 items with
		// 24 slots adds a third page.
		if (inventorySlot.Count < GameManager.instance._save.inventoryItems.Count)
		{
			totalPages++;
			CreatePage(totalPages);
			InventorySlotIn();
			return;
		}
		for (int i = 0; i < inventorySlot.Count; i++)
		{
			if (i < GameManager.instance._save.inventoryItems.Count)
			{
				inventorySlot[i].LoadInventory(GameManager.instance._save.inventoryItems[i]);
			}
			else
			{
				inventorySlot[i].Empty();
			}
		}
	}
}
