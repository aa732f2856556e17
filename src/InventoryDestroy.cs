/*
 * Finds the root object named InventoryCanvas in Start and destroys it when
 * DestroyInventoryOnClick is called.
 */
using UnityEngine;

public class InventoryDestroy : MonoBehaviour
{
    private InventoryManager inventoryManager;
    private GameObject inventory;


    void Start()
    {
        inventory = GameObject.Find("/InventoryCanvas");
    }

    public void DestroyInventoryOnClick()
    {
        Destroy(inventory);
    }

    void Update()
    {
        
    }
}
