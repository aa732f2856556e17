using UnityEngine;

/// <summary>
/// One inventory slot: which item it holds, how many and the item's sprite.
/// </summary>
[System.Serializable]
public class ItemSlot
{
    public string itemName;
    public int quantity;
    public Sprite itemSprite;

    //fills the slot up to maxNumberOfItems and returns what did not fit
    public int AddItem(string itemName, int quantity, Sprite itemSprite, int maxNumberOfItems)
    {
        this.itemName = itemName;
        this.itemSprite = itemSprite;
        int added = Mathf.Min(quantity, maxNumberOfItems - this.quantity);
        this.quantity += added;
        return quantity - added;
    }
}

/// <summary>
/// Sits on the root object "InventoryCanvas": shows and hides the inventory menu, stores picked up
/// items in a fixed number of slots and uses them in battle.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public GameObject InventoryMenu;
    public ItemSlot[] itemSlot;
    public int maxNumberOfItems;
    public ItemSO[] itemSOs;

    //hides the menu panel, not the canvas, so "/InventoryCanvas" can still be found
    public void hideInventory()
    {
        InventoryMenu.SetActive(false);
    }

    public void OnInventoryClick()
    {
        InventoryMenu.SetActive(!InventoryMenu.activeSelf);
    }

    //fills slots that already hold this item, then empty ones; returns the amount left over
    public int AddItem(string itemName, int quantity, Sprite itemSprite)
    {
        foreach (ItemSlot slot in itemSlot)
        {
            if (quantity > 0 && slot.quantity > 0 && slot.itemName == itemName)
            {
                quantity = slot.AddItem(itemName, quantity, itemSprite, maxNumberOfItems);
            }
        }
        foreach (ItemSlot slot in itemSlot)
        {
            if (quantity > 0 && slot.quantity == 0)
            {
                quantity = slot.AddItem(itemName, quantity, itemSprite, maxNumberOfItems);
            }
        }
        return quantity;
    }

    //called by an item slot's button: only a held item is used, and a used one is taken out of the inventory
    public void UseItem(string itemName)
    {
        ItemSlot slot = System.Array.Find(itemSlot, s => s.quantity > 0 && s.itemName == itemName);
        if (slot == null)
        {
            return;
        }
        foreach (ItemSO item in itemSOs)
        {
            if (item.itemName == itemName && item.UseItem())
            {
                slot.quantity--;
                if (slot.quantity == 0)
                {
                    slot.itemName = null;
                    slot.itemSprite = null;
                }
                return;
            }
        }
    }
}
