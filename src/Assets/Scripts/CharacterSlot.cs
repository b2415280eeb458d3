/*
 * Equipment slot on the inventory canvas, with index fixing its role. Slots 0–7 hold head,
 * off-hand, weapon, shoes, ammo, chest, legs and arms; slot 10 discards whatever is dropped on it.
 * The slot works against InventoryController's drag state: dragItem, draggingItem, isInSlots and
 * exitTrap decide highlighting and what a drop does. Update redraws the item icon and the drag
 * highlight every frame. Clicking a filled slot returns its item to the inventory. Dropping a
 * matching item equips it and sends any previous item back through addItemAtEmptySlot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CharacterSlot : MonoBehaviour,IPointerDownHandler,IPointerEnterHandler, IPointerUpHandler, IDropHandler, IPointerExitHandler {

	Image slotSprite;
	/// <summary>
	/// Chooses the OnDrop branch: 0 head, 1 off-hand, 2 weapon, 3 shoes, 4 ammo, 5 chest, 6 legs, 7
	/// arms, 10 discard.
	/// </summary>
	public int index;
	public Item item;
	InventoryController inventory;
	/// <summary>
	/// Only its itemType is read, as the type this slot accepts when deciding highlights and hover
	/// state.
	/// </summary>
	public Item slotType;
	public Text amoCount;
	public Image amoBack;
	bool down;
	GameObject ActiveItem;
	UIController uiController;

	void Start () {
		slotSprite = GetComponent<Image> ();
		inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
		uiController = GameObject.FindGameObjectWithTag ("mainCanvas").GetComponent<UIController> ();
	}
	
	// Update is called once per frame
	void Update () {

		// The discard slot never shows an item icon; child 1 of other slots is the icon image.
		if (index!=10) {
			if (item.itemType != Item.ItemType.Empty) {
				transform.GetChild (1).GetComponent<Image> ().enabled = true;
				transform.GetChild (1).GetComponent<Image> ().sprite = item.itemIcon;
			} else {
				transform.GetChild (1).GetComponent<Image> ().enabled = false;
			}
		}


		// Child 0 is the highlight overlay, shown only while an item of this slot's type is
		// actually being dragged.
		if (inventory.dragItem.itemType == slotType.itemType) {
			
			if (inventory.draggingItem) {
				transform.GetChild (0).gameObject.SetActive (true);
			} else {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		} else {
			transform.GetChild (0).gameObject.SetActive (false);
		}
	}


	/// <summary>
	/// Clicking a filled slot unequips it and resets the frame sprite; clicking an empty one does
	/// nothing.
	/// </summary>
	public void OnPointerDown(PointerEventData data){
		if (item.itemType != Item.ItemType.Empty) {
			// The ammo slot also clears its counter and the UI ammo total, and goes through
			// checkIfItemExist with the item id instead of taking a free slot.
			if (index == 4) {
				amoCount.text = string.Empty;
				amoBack.enabled = false;
				uiController.AmoCount = 0;
				inventory.checkIfItemExist (item.itemId, item);
				item = new Item ();
				slotSprite.sprite = Resources.Load<Sprite> ("inactive_icon_field");
			} else {
				inventory.addItemAtEmptySlot (item);
				item = new Item ();
				slotSprite.sprite = Resources.Load<Sprite> ("inactive_icon_field");
			}
		}
	}



	public void OnPointerUp(PointerEventData data){
	}

	/// <summary>
	/// Each branch needs both the matching index and the matching dragged type; a mismatched drop
	/// changes nothing here. The exception is slot 10, which accepts anything.
	/// </summary>
	public void OnDrop(PointerEventData data){

		if (index == 0 && inventory.dragItem.itemType == Item.ItemType.Head) {
			// Items 5 and 16 dropped on the head slot are consumed, not equipped: their itemPower
			// is added to both hp and hunger, e.g. 20 adds 20 to each.
			if (inventory.dragItem.itemId == 5 || inventory.dragItem.itemId == 16) {
				inventory.closeDraggerItem ();
				PlayerController.Inst.currHp += inventory.dragItem.itemPower;
				PlayerController.Inst.currHungry += inventory.dragItem.itemPower;
			} else {
				// A filled slot first pushes its old item back into the inventory, so equipping
				// swaps and nothing is lost.
				if (item.itemType != Item.ItemType.Empty) {
					inventory.addItemAtEmptySlot (item);
					item = inventory.dragItem;
					inventory.closeDraggerItem ();
				} else {
					item = inventory.dragItem;
					inventory.closeDraggerItem ();
				} 
			}
		}
		if (index == 1 && inventory.dragItem.itemType == Item.ItemType.OffHand) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}

		if (index == 2 && inventory.dragItem.itemType == Item.ItemType.Weapon) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}	
		if (index == 3 && inventory.dragItem.itemType == Item.ItemType.Shoes) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}
		if (index == 4 && inventory.dragItem.itemType == Item.ItemType.Amo) {
			if (item.itemType != Item.ItemType.Empty) {
				
				// Same-named ammo stacks: 10 in the slot plus 15 dragged gives 25, shown on the
				// counter and in uiController.AmoCount.
				if (inventory.dragItem.itemName == item.itemName) {
					

					item.itemValue += inventory.dragItem.itemValue;
					amoCount.text = item.itemValue.ToString ();
					uiController.AmoCount = item.itemValue;
					inventory.closeDraggerItem ();



				} else {
					// Different ammo swaps: the old stack returns to the inventory and the counter
					// shows the new stack's value.
					inventory.addItemAtEmptySlot (item);
					item = inventory.dragItem;
					amoCount.text = inventory.dragItem.itemValue.ToString();
					uiController.AmoCount = inventory.dragItem.itemValue;
					inventory.closeDraggerItem ();

					

				}
			} else {
				// First ammo into an empty slot also turns the counter background on.
				amoBack.enabled = true;
				item = inventory.dragItem;
				amoCount.text = inventory.dragItem.itemValue.ToString();
				uiController.AmoCount = inventory.dragItem.itemValue;
				inventory.closeDraggerItem ();
			}
		}
		if (index == 5 && inventory.dragItem.itemType == Item.ItemType.Chest) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}
		if (index == 6 && inventory.dragItem.itemType == Item.ItemType.Legs) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}
		if (index == 7 && inventory.dragItem.itemType == Item.ItemType.Arms) {
			if (item.itemType != Item.ItemType.Empty) {
				inventory.addItemAtEmptySlot (item);
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			} else {
				item = inventory.dragItem;
				inventory.closeDraggerItem ();
			}
		}
		// Discarding drops the dragged item entirely and undoes the red hover tint set in
		// OnPointerEnter.
		if (index == 10) {
			item = new Item ();
			inventory.closeDraggerItem ();
			slotSprite.color = Color.white;
			slotSprite.sprite = Resources.Load<Sprite> ("inactive_icon_field");
		}
	}

	/// <summary>
	/// Hovering a slot of the dragged type sets isInSlots; the active frame appears only during a
	/// drag.
	/// </summary>
	public void OnPointerEnter(PointerEventData data){
		if (inventory.dragItem.itemType == slotType.itemType) {
			inventory.isInSlots = true;
			if (inventory.draggingItem) {
				slotSprite.sprite = Resources.Load<Sprite> ("active_icon_field");
			}
		}
		// The discard slot tints red while something is dragged over it.
		if (index == 10 && inventory.draggingItem) {
			inventory.isInSlots = true;
			slotSprite.sprite = Resources.Load<Sprite> ("active_icon_field");
			slotSprite.color = Color.red;
		}
	}
	public void OnPointerExit(PointerEventData data){
		// Exit handling runs only while inventory.exitTrap is set; then it clears isInSlots and
		// restores the inactive frame.
		if (inventory.exitTrap) {
			if (inventory.dragItem.itemType == slotType.itemType) {
				inventory.isInSlots = false;
				slotSprite.sprite = Resources.Load<Sprite> ("inactive_icon_field");
			}
			if (index == 10) {
				inventory.isInSlots = false;
				slotSprite.color = Color.white;
				slotSprite.sprite = Resources.Load<Sprite> ("inactive_icon_field");
			}
		}
	}


}
