/*
 * Holds a 5×5 bag. Start builds 25 slot objects, each with a matching empty Item, so Slots[i],
 * Item[i] and slotNumber i describe one cell. Items are added by database id: ammo, build, craft,
 * food and off-hand types stack onto an existing slot, and other types take the first empty slot.
 * Drag state lives in public fields. showDragItem starts a drag and closeDraggerItem ends it.
 * Update moves the drag icon and, if the mouse is released outside the slots while OMT is set,
 * sends the item back to slot_From.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class InventoryController : MonoBehaviour {

    UIController uiController;
    public GameObject slots;
    public List<GameObject> Slots = new List<GameObject>();
    public List<Item> Item = new List<Item>();
    ItemDatabase database;
    public GameObject dragtItemGameObject;
    /// <summary>
    /// Layout cursor for Start. It gives columns at -120, -60, 0, 60 and 120 and rows from 120 down
    /// to -120, 60 units apart.
    /// </summary>
    int x = -120, y = 120;
    public GameObject tolltip;
    public bool draggingItem;
    public Item dragItem;
    public int indexOfDraggedItem;
    public GameObject upItemPrefab;
    Transform mainCanvas;
    public RectTransform Canvas;
    public SlotScript slot_From;
    public bool isInSlots;
    public bool exitTrap, enterTrap;
    public int slot_FromID;
    public bool OMT;
    bool dragLayer;
    
    // Use this for initialization
    void Start () {
        uiController = GameObject.FindGameObjectWithTag("mainCanvas").GetComponent<UIController>();
        mainCanvas = GameObject.FindGameObjectWithTag("mainCanvas").GetComponent<Transform>();
        int number = 0;
        database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                 GameObject _slot = Instantiate(slots);
                _slot.GetComponent<SlotScript>().slotNumber = number;
                Slots.Add(_slot);
                Item.Add(new Item());             
                _slot.transform.SetParent(gameObject.transform);
                _slot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                _slot.name = "slot" + i + "." + j;
                _slot.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
                x += 60;
                if (j == 4)
                {
                    x = -120;
                    y -= 60;
                }
                number++;
            }
        }
        // The axe (id 0) and pick (id 4) are given as starter items unless "Load" is 1, which
        // MainMenu.LoadGame sets.
        if(PlayerPrefs.GetInt("Load") != 1) {
            AddItem(0);
            AddItem(4);
        }
        
    }
    void Update() {
        if (draggingItem)
        {          
            var scale = Canvas.localScale;
            var positionDif = Input.mousePosition - Canvas.localPosition;
            // The mouse offset from the canvas origin, divided by the canvas x scale, gives
            // canvas-local units. The icon is then shifted 20 left and 20 up.
            var result = positionDif/scale.x;          
            dragtItemGameObject.GetComponent<RectTransform>().localPosition = result + new Vector3(-20, 20, 0);
            if (dragLayer != true)
            {
                uiController.ChangeBtnLayer(0);
            }
        }
        if (Input.GetMouseButtonUp(0) && OMT == true && isInSlots != true)
        {
            slot_From.MoveBack();
            closeDraggerItem();
            OMT = false;
        }
    }

    public void showTooltip(Vector3 toolPosition, Item item)
    {
        tolltip.SetActive(true);
        tolltip.GetComponent<RectTransform>().localPosition = new Vector3(toolPosition.x - 10, toolPosition.y + 35, toolPosition.z );
        tolltip.transform.GetChild(0).GetComponent<Text>().text = item.itemName;
        tolltip.transform.GetChild(2).GetComponent<Text>().text = item.itemDesc;
    }

    public void showDragItem(Item item, int slotNumber)
    {
        indexOfDraggedItem = slotNumber;
        dragtItemGameObject.SetActive(true);
        dragItem = item;
        draggingItem = true;
        dragtItemGameObject.GetComponent<Image>().sprite = item.itemIcon;
    }

    public void closeDraggerItem()
    {
        draggingItem = false;
        OMT = false;
        dragtItemGameObject.SetActive(false);
    }

    public void closeTooltip()
    {
        tolltip.SetActive(false);
    }



    /// <summary>
    /// Adds item.itemValue to the first slot with the same itemId. If none matches by the last
    /// index, the item goes to the first empty slot. For example, holding 10 arrows and adding 10
    /// more gives 20 in that slot. An empty list does nothing.
    /// </summary>
    public void checkIfItemExist(int itemId, Item item)
    {
        for (int i = 0; i < Item.Count; i++)
        {
            if (Item[i].itemId == itemId)
            {
                Item[i].itemValue += item.itemValue;
                break;
            }
            else if (i == Item.Count - 1)
            {
                addItemAtEmptySlot(item);       
            }
        }
    }
	
    public void AddItem(int id)
    {
        for (int i = 0; i < database.items.Count; i++)
        {
            if (database.items[i].itemId == id)
            {

                // GetItem receives list index i and returns a new Item, so changing a slot's count
                // never changes the database entry. A pickup popup showing the icon is spawned on
                // the main canvas for every add.
                Item itemToAdd = database.GetItem(i);
                GameObject upItem = Instantiate(upItemPrefab);
                upItem.transform.SetParent(mainCanvas);
                upItem.gameObject.GetComponent<Image>().sprite = itemToAdd.itemIcon;
                // Raw and grilled meat are typed Head, not Food, so they do not stack and each
                // takes its own slot.
                if (itemToAdd.itemType == global::Item.ItemType.Amo || database.items[i].itemType == global::Item.ItemType.Build || database.items[i].itemType == global::Item.ItemType.Craft || database.items[i].itemType == global::Item.ItemType.Food || database.items[i].itemType == global::Item.ItemType.OffHand)
                {
                    checkIfItemExist(id, itemToAdd);
                    break;
                }
                addItemAtEmptySlot(itemToAdd);
            }

        }
    }

    public void addItemAtEmptySlot(Item item)
    {
        for(int i = 0; i < Item.Count; i++)
        {
            // Empty slots hold Items made by the parameterless constructor, which have a null
            // name. If no empty slot is left, the item is not placed.
            if (Item[i].itemName == null)
            {
                Item[i] = item;
                break;
            }
        }
    }


}
