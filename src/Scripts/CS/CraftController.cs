/*
 * Crafts recipe items on a timer. A request checks the inventory for enough wood, stone and
 * metall, then a coroutine waits, checks again, takes the materials and adds the product. Recipe
 * index id refers to database entry id + 6, because the recipe list is the database list with its
 * first six entries skipped. The make flag lets only one craft run at a time, and while it is set
 * Update advances the progress bar and keeps game time running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CraftController : MonoBehaviour {

    public List<Item> itemRecepts = new List<Item>();
    public GameObject makingBar;
    public Image makingProgress;
    public ItemDatabase database;
    InventoryController inventory;
    /// <summary>
    /// Seconds one craft takes. It sets both the coroutine's wait and the bar's fill rate.
    /// </summary>
    float time = 5f;

    /// <summary>
    /// Material costs of the current recipe, filled by Making and subtracted by AddItem.
    /// </summary>
    int woodNeed, stoneNeed, metallNeed;
    bool woodEx, stoneEx, metallEx;
    /// <summary>
    /// Inventory slot index chosen for each material by Making, used by AddItem to subtract the
    /// cost.
    /// </summary>
    int woodId, stoneId, metallId;
    bool make;

	// Use this for initialization
	void Start () {
        database = GetComponent<ItemDatabase>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        // ItemDatabase fills its list in Awake, which runs before this Start. Entries 0 to 5 are
        // skipped, so itemRecepts[0] is the bow, database id 6.
        for (int i = 6; i < database.items.Count; i++)
        {
            itemRecepts.Add(database.items[i]);
        }
        makingBar.SetActive(false);
	}

    public void MakingButt(int id)
    {
        if (make == false)
        {
            Making(id);
            if (woodEx && metallEx && stoneEx)
            {
                make = true;
                makingBar.SetActive(true);
                StartCoroutine(MakeItem(id));
            }
        }
    }

    IEnumerator MakeItem(int id)
    {
        // WaitForSeconds counts scaled time. Update holds Time.timeScale at 1 while make is set,
        // so the wait still ends if the game had been paused.
        yield return new WaitForSeconds(time);
        AddItem(id);
        makingBar.SetActive(false);
        // If the main panel is open when the craft ends, the pause is set again.
        if (GameObject.FindGameObjectWithTag("mainCanvas").GetComponent<UIController>().mainPanel.enabled) Time.timeScale = 0;
        makingProgress.fillAmount = 0f;
        make = false;
    }
	
	// Update is called once per frame
	void Update () {
        if(make) {
            Time.timeScale = 1;
            // The fill grows by deltaTime / 5 each frame and reaches about 1 after five seconds.
            makingProgress.fillAmount += Time.deltaTime / time;
        }
	}

    /// <summary>
    /// Cooks meat. The first "raw meat" slot is emptied as a whole, whatever its count, before
    /// MakingButt(10) runs. Recipe 10 is database id 16, grilled meat, whose costs are all zero, so
    /// the material check passes.
    /// </summary>
    public void MakingMeat()
    {
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            if (!make && inventory.Item[i].itemName == "raw meat")
            {
                inventory.Item[i] = new Item();
                MakingButt(10);
                break;
            }
        }
    }

    void Making(int id)
    {
        woodEx = false;
        metallEx = false;
        stoneEx = false;
        // Each cost above zero scans every slot and keeps the last slot whose single stack covers
        // it; stacks are not summed. For example, the bow needs 10 wood: one stack of 12 passes,
        // but two stacks of 6 fail. A zero cost sets its flag directly, and a negative cost leaves
        // it false.
        woodNeed = itemRecepts[id].wood;
        stoneNeed = itemRecepts[id].stone;
        metallNeed = itemRecepts[id].metall;
        if (woodNeed > 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "wood" && inventory.Item[i].itemValue >= woodNeed)
                {
                    woodId = i;
                    woodEx = true;
                }
            }
        }
        if (woodNeed == 0)
        {
            woodEx = true;
        }
        if (stoneNeed > 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "stone" && inventory.Item[i].itemValue >= stoneNeed)
                {
                    stoneId = i;
                    stoneEx = true;
                }
            }
        }
        if (stoneNeed == 0)
        {
            stoneEx = true;
        }
        if (metallNeed > 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "metall" && inventory.Item[i].itemValue >= metallNeed)
                {
                    metallId = i;
                    metallEx = true;
                }
            }
        }
        if (metallNeed == 0)
        {
            metallEx = true;
        }
    }

    void AddItem(int id)
    {
        Making(id); // the bag may have changed while the item was made
        if (woodEx && metallEx && stoneEx)
        {
            // Costs are subtracted before the product is added. Spent stacks still carry a name,
            // so the product never lands in a slot freed by this craft. For a zero cost the index
            // is whatever Making last stored, and subtracting zero leaves that slot as it was.
            // With a full bag and no stack to join, the product is not placed but the materials
            // are still taken.
            inventory.Item[woodId].itemValue -= woodNeed;
            inventory.Item[stoneId].itemValue -= stoneNeed;
            inventory.Item[metallId].itemValue -= metallNeed;
            inventory.AddItem(id + 6);
            // Stacks that reach zero are replaced by an empty Item, so addItemAtEmptySlot can
            // reuse the slot.
            if (inventory.Item[woodId].itemValue <= 0)
            {
                inventory.Item[woodId] = new Item();
            }
            if (inventory.Item[stoneId].itemValue <= 0)
            {
                inventory.Item[stoneId] = new Item();
            }
            if (inventory.Item[metallId].itemValue <= 0)
            {
                inventory.Item[metallId] = new Item();
            }
        }
        // Flags are cleared so a later check cannot pass on an old result.
        woodEx = false;
        metallEx = false;
        stoneEx = false;
    }
}
