/*
 * Serializable item record, used both as a database entry and as an inventory slot. An instance
 * made with the parameterless constructor has a null name and marks an empty slot. The fields
 * wood, stone and metall hold the crafting cost that CraftController checks.
 */
using UnityEngine;

[System.Serializable]
public class Item {

    public enum ItemType
    {
        None, OffHand, Weapon, Amo, Craft, Food, Chest, Head, Legs, Arms, Build, Shoes, Empty = None
    }

    public string itemName;
    public int itemId;
    public string itemDesc;
    public Sprite itemIcon;
    public GameObject itemModel;
    public int itemPower;
    public int itemValue;
    public ItemType itemType;
    public int wood;
    public int stone;
    public int metall;

    public Item(string name, int id, string desc, int power, int value, ItemType type, int woodPrice, int stonePrice, int metallPrice)
    {
        itemName = name;
        itemId = id;
        itemDesc = desc;
        itemPower = power;
        itemValue = value;
        itemType = type;
        // Icon and model are loaded from Resources under the item's name, so those assets must
        // have the same name.
        itemIcon = Resources.Load<Sprite>(name);
        itemModel = Resources.Load<GameObject>(name);
        wood = woodPrice;
        stone = stonePrice;
        metall = metallPrice;
    }

    public Item()
    {

    }
			
}
