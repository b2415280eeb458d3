/*
 * Drop target for inventory drags. When a drag is in progress, it spawns the dragged item's model
 * at the player's position and then ends the drag through InventoryController.closeDraggerItem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropBox : MonoBehaviour, IDropHandler {

    InventoryController inventory;

	// Use this for initialization
	void Start () {
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
	
	}

    public void OnDrop(PointerEventData data)
    {
        if (inventory.draggingItem == true)
        {
            dropItem(inventory.dragItem);
            inventory.closeDraggerItem();
        }
    }

    void dropItem(Item item)
    {
        // The model spawns with no rotation. The inventory list is not changed in this method.
        Instantiate(item.itemModel, GameObject.FindGameObjectWithTag("Player").transform.position, Quaternion.identity);
    }

}
