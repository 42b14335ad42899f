/*
 * Runs a pop-out bag panel that lists the saved inventory in 12-slot pages. The pages are built at
 * Start and grow on demand, in the same way as the inventory screen. ToggleItems flips the open
 * state and refreshes the slots. Update then moves a progress value between 0 and 1, sizes the
 * panel through the shared bounce curve and swaps the bag button's sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemsMenu : MonoBehaviour
{
	public Image itemsMenu;

	public ScrollRect itemsScroll;

	public GameObject itemsPage;

	public GameObject itemSlotPrefab;

	public bool itemsOpened;

	public float itemsMenuProgress;

	public List<InventorySlot> slots;

	public int totalPages;

	public Sprite openBag;

	public Sprite closedBag;

	public void Start()
	{
		slots = new List<InventorySlot>();
		// Counted from 0 with an inclusive loop, so 0–11 items make one page and 12–23 make two.
		totalPages = Mathf.FloorToInt(GameManager.instance._save.inventoryItems.Count / 12f);
		for (int i = 0; i <= totalPages; i++)
		{
			CreatePage(i);
		}
		InventorySlotIn();
	}

	public void CreatePage(int i)
	{
		GameObject page = Object.Instantiate(itemsPage, itemsScroll.content);
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 4; k++)
			{
				slots.Add(Object.Instantiate(itemSlotPrefab, page.transform).GetComponent<InventorySlot>());
				slots[slots.Count - 1].position = slots.Count - 1;
			}
		}
	}

	public void InventorySlotIn()
	{
		// Adds pages one at a time until every saved item has a slot, then loads the items or
		// empties each slot.
		if (slots.Count < GameManager.instance._save.inventoryItems.Count)
		{
			totalPages++;
			CreatePage(totalPages);
			InventorySlotIn();
			return;
		}
		for (int i = 0; i < slots.Count; i++)
		{
			if (i < GameManager.instance._save.inventoryItems.Count)
			{
				slots[i].LoadInventory(GameManager.instance._save.inventoryItems[i]);
			}
			else
			{
				slots[i].Empty();
			}
		}
	}

	public void ToggleItems()
	{
		itemsOpened = !itemsOpened;
		InventorySlotIn();
	}

	private void Update()
	{
		if (itemsOpened)
		{
			UIController.instance.itemsBtn.image.sprite = openBag;
			itemsMenu.gameObject.SetActive(true);
			if (itemsMenuProgress < 1f)
			{
				// At a rate of 2 per second, opening or closing takes about half a second.
				itemsMenuProgress += Time.deltaTime * 2f;
			}
			else
			{
				// A step that passes 1 is clamped on the next frame, so the curve is read at 1
				// from then on.
				itemsMenuProgress = 1f;
			}
		}
		else if (itemsMenuProgress > 0f)
		{
			itemsMenuProgress -= Time.deltaTime * 2f;
		}
		else
		{
			// The panel is turned off and the bag shown closed only after the shrink is done, so
			// the closing animation stays visible.
			itemsMenuProgress = 0f;
			itemsMenu.gameObject.SetActive(false);
			UIController.instance.itemsBtn.image.sprite = closedBag;
		}
		// LerpUnclamped lets curve values above 1 push past 990x800, which gives the bounce; at
		// progress 0 the panel is 250x250.
		itemsMenu.rectTransform.sizeDelta = Vector2.LerpUnclamped(Vector2.one * 250f, new Vector2(990f, 800f), UIController.instance.bounceCurve.Evaluate(itemsMenuProgress));
	}
}
