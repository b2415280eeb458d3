/*
 * Builds the item catalog in Awake, so the list is filled before other scripts read it in Start.
 * Each entry's itemId equals its list position, 0 to 44. InventoryController looks items up by
 * itemId, while GetItem takes a list index, and CraftController treats entries from 6 on as
 * recipes, recipe n being id n + 6. The last three arguments are the wood, stone and metall costs.
 * itemValue is how many one pickup or craft adds to a stack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ItemDatabase : MonoBehaviour {

    public List<Item> items = new List<Item> ();

    void Awake()
    {

        // Entries 0 to 5 are never recipes. Ids 0 and 4 are the starter tools, and 1 to 3 are the
        // materials whose names CraftController matches.
        items.Add(new Item("axe", 0 , "Heavy axe. Cuts trees.", 25, 1, Item.ItemType.Weapon, 0, 0, 0));
            items.Add(new Item("wood", 1 , "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
            items.Add(new Item("metall", 2 , "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
            items.Add(new Item("stone", 3 , "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
            items.Add(new Item("pick", 4 , "Just a pick. Good for mining stone and metals", 25, 1, Item.ItemType.Weapon, 0, 0, 0));
            items.Add(new Item("raw meat", 5 , "Cook it on fire!", 20, 1, Item.ItemType.Head, 0, 0, 0));
            // From here on every entry is a recipe. The bow is recipe 0 and needs a single stack
            // of 10 wood.
            items.Add(new Item("bow", 6 , "A solid bow. Good for hunting. Uses arrows to shoot.", 30, 1, Item.ItemType.Weapon, 10, 0, 0));
            items.Add(new Item("simple sword", 7 , "Rusty sword. It's okay to hunt with it.", 34, 1, Item.ItemType.Weapon, 2, 0, 10));
            items.Add(new Item("crossbow", 8 , "A nice crossbow. Uses bolts to shoot.", 34, 1, Item.ItemType.Weapon, 10, 0, 5));
            items.Add(new Item("glass bow", 9 , "Awesome bow! Use it for hunting!", 70, 55, Item.ItemType.Weapon, 20, 5, 10));
            items.Add(new Item("heavy crossbow", 10 , "Heavy crossbow! Use it for hunting!", 70, 1, Item.ItemType.Weapon, 25, 5, 10));
            items.Add(new Item("runic sword", 11 , "Mysterious sword! Perfect for hunting!", 70, 1, Item.ItemType.Weapon, 5, 5, 20));

            items.Add(new Item("bonfire", 12 , "Cook meat on it.", 20, 1, Item.ItemType.OffHand, 2, 2, 0));
            items.Add(new Item("torch", 13 , "A flash of light in the darkest night.", 20, 1, Item.ItemType.OffHand, 1, 0, 0));

            // Ammo stacks because Amo is a stacking type, so crafting arrows adds 10 to an
            // existing arrows slot.
            items.Add(new Item("arrows", 14 , "Wooden arrows, nothing special.", 20, 10, Item.ItemType.Amo, 10, 0, 0));
            items.Add(new Item("bolts", 15 , "Ammo for your crossbow.", 20, 10, Item.ItemType.Amo, 10, 0, 0));

            // Recipe 10, the one MakingMeat uses. All its costs are zero, so materials never block
            // it.
            items.Add(new Item("grilled meat", 16 , "Oh, god. So delicious!", 80, 1, Item.ItemType.Head, 0, 0, 0));


            // buildings!!!
            items.Add(new Item("base", 17 , "A base for your house.", 20, 1, Item.ItemType.OffHand, 0, 20, 0));
            // Building pieces from base (id 17) onward are OffHand, so each kind stacks in one
            // slot. For example, the cote is recipe 20 and needs 50 wood, 50 stone and 25 metall,
            // each taken from a single stack.
            items.Add(new Item("wall", 18 , "Place them on base.", 20, 1, Item.ItemType.OffHand, 0, 20, 0));
            items.Add(new Item("wall with window", 19 , "Place them on base.", 70, 1, Item.ItemType.OffHand, 0, 15, 0));
            items.Add(new Item("wall with door", 20 , "Place them on base.", 70, 1, Item.ItemType.OffHand, 0, 15, 0));
            items.Add(new Item("door", 21 , "Place it in wall with door.", 70, 1, Item.ItemType.OffHand, 10, 0, 0));
            items.Add(new Item("roof", 22 , "Place it on walls.", 70, 1, Item.ItemType.OffHand, 15, 0, 0));
            items.Add(new Item("fence", 23 , "Simple fence. Keeps animals away.", 70, 1, Item.ItemType.OffHand, 10, 0, 0));
            items.Add(new Item("gate", 24 , "Entering point to your farm.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
            items.Add(new Item("farm", 25 , "Grow vegetables.", 70, 1, Item.ItemType.OffHand, 25, 0, 0));
            items.Add(new Item("cote", 26 , "Your animals will live in there.", 70, 1, Item.ItemType.OffHand, 50, 50, 25));
            items.Add(new Item("table", 27 , "Wooden table, pretty cool.", 70, 1, Item.ItemType.OffHand, 7, 0, 0));
            items.Add(new Item("chair", 28 , "Wooden chair, very cozy.", 70, 1, Item.ItemType.OffHand, 3, 0, 0));
            items.Add(new Item("bed", 29 , "Good night, sweet dreams. Save your progress.", 70, 1, Item.ItemType.OffHand, 10, 0, 0));
            items.Add(new Item("cupboard", 30 , "Pretty solid cupboard.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
            items.Add(new Item("couch", 31 , "Comfortable place to lay on.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
            items.Add(new Item("raft", 32 , "Pretty slow, but still you can travel on it.", 70, 1, Item.ItemType.OffHand, 50, 0, 0));
            items.Add(new Item("boat", 33 , "You can travel on it to far far lands!", 70, 1, Item.ItemType.OffHand, 100, 0, 25));
            items.Add(new Item("ship", 34 , "Good lord, amazing ship!", 70, 1, Item.ItemType.OffHand, 200, 50, 50));

            // Armour pieces use equipment types, so each one takes its own slot.
            items.Add(new Item("simple boots", 35, "Simple boots.", 20, 1, Item.ItemType.Shoes, 5, 5, 0));
            items.Add(new Item("simple pants", 36, "Simple pants.", 20, 1, Item.ItemType.Legs, 10, 10, 0));
            items.Add(new Item("simple gloves", 37, "Simple gloves.", 20, 1, Item.ItemType.Arms, 5, 5, 0));
            items.Add(new Item("simple armour", 38, "Simple armour.", 20, 1, Item.ItemType.Chest, 15, 15, 0));
            items.Add(new Item("simple helmet", 39, "Simple helmet.", 20, 1, Item.ItemType.Head, 10, 10, 0));
            items.Add(new Item("glass boots", 40, "Super cool boots!", 40, 1, Item.ItemType.Shoes, 5, 5, 3));
        items.Add(new Item("glass pants", 41, "Super cool pants!", 40, 1, Item.ItemType.Legs, 10, 10, 5));
        items.Add(new Item("glass gloves", 42, "Super cool gloves!", 40, 1, Item.ItemType.Arms, 5, 5, 3));
        items.Add(new Item("glass armour", 43, "Super cool armour!", 40, 1, Item.ItemType.Chest, 15, 15, 10));
        items.Add(new Item("glass helmet", 44, "Super cool helmet!", 40, 1, Item.ItemType.Head, 10, 10, 5));

    }

	/// <summary>
	/// Takes a list index, not an itemId. It returns a fresh copy built through the full
	/// constructor, which loads the icon and model again, or null when the index is outside 0 to
	/// Count - 1.
	/// </summary>
	public Item GetItem(int id)
    {
        if (id >= 0 && id < items.Count)
        {
            Item itemCopy = new Item(items[id].itemName, items[id].itemId, items[id].itemDesc, items[id].itemPower, items[id].itemValue, items[id].itemType, items[id].wood, items[id].stone, items[id].metall);
            return itemCopy;
        }
        return null;

    }
}
