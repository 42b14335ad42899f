/*
 * Shows one inventory item's icon and count, or an empty slot, and opens the item popup for this
 * slot's index when it holds an item.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
	public int position;

	public Image item;

	public Text quantity;

	public GameObject quantityDisplay;

	public void LoadInventory(GameManager.InventoryItem itemInSlot)
	{
		item.sprite = itemInSlot.GetItem().icon;
		item.enabled = true;
		// A count appears only for stacks above one; a single item hides the quantity display.
		if (itemInSlot.quantity > 1)
		{
			quantity.text = itemInSlot.quantity.ToString();
			quantityDisplay.gameObject.SetActive(true);
		}
		else
		{
			quantityDisplay.gameObject.SetActive(false);
		}
	}

	public void Empty()
	{
		item.enabled = false;
		quantityDisplay.gameObject.SetActive(false);
	}

	public void Open()
	{
		// item.enabled serves as the filled flag: LoadInventory sets it and Empty clears it.
		if (item.enabled)
			StartCoroutine(UIController.instance.itemPopup.OpenDefault(position));
	}
}
