/*
 * Shows one inventory slot and turns pointer events on it into drag-and-drop moves. Update mirrors
 * InventoryController.Item[slotNumber] each frame, treating a null itemName as empty. The handlers
 * share state through fields on the inventory object: tooltip and trap flags, the drag source
 * index, and the carried item. OnDrag lifts the item out of the slot into the inventory's drag
 * display. OnDrop then places the item, or swaps it with the target's contents.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlotScript : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler, IDropHandler, IPointerExitHandler, IDragHandler {

    public Item item;
    private Image itemImage;
    private InventoryController inventory;
    public int slotNumber;
    private Text itemAmo;


    // Use this for initialization
    void Start () {

        // Relies on child order: child 0 holds the icon Image, and child 1 holds the count Text.
        itemAmo = gameObject.transform.GetChild(1).GetComponent<Text>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();

    }
    // Update is called once per frame
    void Update () {
        // Hides the count by default, then shows it only for the five listed types. Any other type
        // keeps it hidden.
        if (inventory.Item[slotNumber].itemName != null)
        {
            itemAmo.enabled = false;
            item = inventory.Item[slotNumber];
            itemImage.enabled = true;
            itemImage.sprite = inventory.Item[slotNumber].itemIcon;

            if (inventory.Item[slotNumber].itemType == Item.ItemType.Amo)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;

            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Craft)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;

            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Food)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;

            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.OffHand)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;

            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Build)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;

            }
        }
        else
        {
            itemAmo.enabled = false;
            itemImage.enabled = false;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Only the first pressed slot is recorded as the source until something else clears
        // slot_From.
        if (inventory.slot_From == null)
        {
            inventory.slot_From = this;
        }
        if (inventory.Item[slotNumber].itemName != null)
        {
            inventory.showTooltip(inventory.Slots[slotNumber].GetComponent<RectTransform>().localPosition, inventory.Item[slotNumber]);
        }
        // Set on press and cleared on release unless enterTrap is set. While exitTrap is true,
        // leaving a slot clears isInSlots.
        inventory.exitTrap = true;
    }

    public void OnPointerEnter(PointerEventData data)
    {
        if (inventory.draggingItem && inventory.Item[slotNumber].itemName != null)
        {
            inventory.showTooltip(inventory.Slots[slotNumber].GetComponent<RectTransform>().localPosition, inventory.Item[slotNumber]);
        }
        inventory.isInSlots = true;
    }

    public void OnPointerExit(PointerEventData data)
    {
        if(inventory.exitTrap == true)
        {
            inventory.isInSlots = false;
        }
        inventory.closeTooltip();
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (inventory.enterTrap == false)
        {
            inventory.exitTrap = false;
        }
    }

    /// <summary>
    /// Acts only while the slot still holds a named item. It records this slot as the drag source,
    /// hands the item to the drag display and empties the slot, so the carried item exists only in
    /// the drag state.
    /// </summary>
    public void OnDrag(PointerEventData data)
    {
        if (inventory.Item[slotNumber].itemName != null)
        {
            inventory.showDragItem(inventory.Item[slotNumber], slotNumber);
            inventory.slot_FromID = slotNumber;
            inventory.Item[slotNumber] = new Item();
            itemAmo.enabled = false;
            inventory.OMT = true;
            inventory.closeTooltip();
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // An empty target simply receives the carried item.
        if(inventory.Item[slotNumber].itemName == null && inventory.draggingItem == true)
        {
            inventory.Item[slotNumber] = inventory.dragItem;
            inventory.closeDraggerItem();
        }
        else if(inventory.draggingItem == true && inventory.Item[slotNumber].itemName != null)
        {
            // An occupied target swaps: its item moves to indexOfDraggedItem and the carried item
            // takes its place.
            inventory.Item[inventory.indexOfDraggedItem] = inventory.Item[slotNumber];
            inventory.Item[slotNumber] = inventory.dragItem;
            inventory.closeDraggerItem();
        }
    }

    public void MoveBack()
    {
        // Puts the carried item back into the slot recorded when the drag began.
        inventory.Item[inventory.slot_FromID] = inventory.dragItem;
    }
}
