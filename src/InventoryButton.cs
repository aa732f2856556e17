using UnityEngine;

public class InventoryButton : MonoBehaviour
{
    private InventoryManager im;
    // Start is called before the first frame update
    void Start()
    {
        // A root object named InventoryCanvas with an InventoryManager must exist when Start runs.
        im = GameObject.Find("/InventoryCanvas").GetComponent<InventoryManager>();
    }
    public void OnItemClick()
    {
        im.OnInventoryClick();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
