/*
 * A pickup that offers its name, quantity and sprite to the inventory manager when a collider
 * tagged "Player" enters its trigger. Start fetches that manager from "/InventoryCanvas".
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] private string itemName;
    [SerializeField] private int quantity;
    [SerializeField] private Sprite sprite;
    private InventoryManager inventoryManager;
    private GameObject inventory;
    // Start is called before the first frame update
    void Start()
    {
        inventory = GameObject.Find("/InventoryCanvas");
        inventory.SetActive(true);
        inventoryManager = inventory.GetComponent<InventoryManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            int leftOverItems = inventoryManager.AddItem(itemName, quantity, sprite);
            // AddItem returns what did not fit. With 5 offered and 3 taken, 2 stay on this pickup,
            // and a result of zero or less destroys it.
            if (leftOverItems <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                quantity = leftOverItems;
            }
        }
    }
}
