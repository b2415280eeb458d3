/*
 * Runs the in-game menus and the bonus cycle. Start caches the inventory and player, then after 3
 * seconds shows the bonus offer through the Animator's Bonus flag. Accepting grants random items,
 * and declining does not. Either choice starts a 30-second fill timer that re-arms the offer
 * through the TimeRdy trigger. The other handlers open and close the bag tabs, map, pause and save
 * panels. They pause by setting Time.timeScale to 0 and resume by setting it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

    public Animator anim;
    PlayerController player;
    CharacterSlot charSlot;
    Transform playerPos;
    InventoryController inventory;

    int idLevel;

    public GameObject closer;
    public GameObject SaveLock;

    public GameObject[] Layers;
    public GameObject[] Buttons;

    public Canvas mainPanel;
    public Image TimerImg;
    public GameObject TimerImgObj;
    public bool Timer;
    public int AmoCount;
    public Text countText;

    public GameObject[] Map;

    public int x;



    public GameObject pauseLayer;

    // Use this for initialization
    void Start ()
    {

        mainPanel.enabled = false;
        anim = GetComponent<Animator>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();


        StartCoroutine(StartBonus());
    }

    /// <summary>
    /// x holds the open tab. The old tab is hidden and its button shrunk to 60, then the new tab is
    /// shown and its button grown to 70.
    /// </summary>
    public void ChangeBtnLayer(int LayerId)
    {
        Layers[x].SetActive(false);
        Buttons[x].GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
        Layers[LayerId].SetActive(true);
        Buttons[LayerId].GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
        x = LayerId;
    }
    IEnumerator StartBonus()
    {
        yield return new WaitForSeconds(3);
        closer.SetActive(false);
        anim.SetBool("Bonus", true);
    }
    void Update()
    {
        if (Timer)
        {
            // Drains from 1 to 0 over 30 seconds of scaled time, so the timer stands still while
            // timeScale is 0.
            TimerImg.fillAmount -= Time.deltaTime / 30;
            if(TimerImg.fillAmount <= 0)
            {
                anim.SetTrigger("TimeRdy");
                TimerImgObj.SetActive(false);
                Timer = false;
            }
        }
    }
    public void SaveBtn()
    {
        SaveLock.SetActive(true);
    }
    public void ResNo()
    {
        Application.LoadLevel(0);
    }

    public void YesBonus()
    {
        int rnd1 = Random.Range(1, 4);
        int rnd2 = Random.Range(1, 4);
        // The bound is drawn again at every check, so iterations 0 to 2 always run, iteration 3
        // runs two times in three and iteration 4 one time in three. This gives 3, 4 or 5 items
        // with odds 1/3, 4/9 and 2/9.
        for (int i = 0; i < Random.Range(3, 6); i++)
        {
            inventory.AddItem(rnd1);
        }
        for (int a = 0; a < Random.Range(3, 6); a++)
        {
            if(rnd2 == rnd1)
            {
                // When both draws match, item id 5 is granted instead, so the second batch never
                // repeats the first.
                inventory.AddItem(5);
            }
            else
            {
                inventory.AddItem(rnd2);
            }

        }
        anim.SetBool("Bonus", false);
        Timer = true;
        TimerImg.fillAmount = 1;
        TimerImgObj.SetActive(true);
        Ads.ShowRewardedAd();
        // Pauses the game after showing the rewarded ad.
        PausePress();
    }
    public void TakeBonus()
    {
        anim.SetBool("Bonus", true);
    }
    public void NoBonus()
    {
        anim.SetBool("Bonus", false);
        Timer = true;
        TimerImg.fillAmount = 1;
        TimerImgObj.SetActive(true);
    }
    public void BagButton()
    {
        Time.timeScale = 0;
        mainPanel.enabled = true;

        // Shows AmoCount only when it is positive, and blank text otherwise.
        if(AmoCount > 0)
        {
            countText.text = AmoCount.ToString();
        }
        else countText.text = string.Empty;
        Input.multiTouchEnabled = false;

        // Opening the bag cancels any build in progress.
        if (player.building == true)
        {
            player.CancelButt();
            player.building = false;
        }
    }
    public void CloseLayer()
    {
        Time.timeScale = 1;
        Layers[x].SetActive(false);
        Buttons[x].GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
        Layers[0].SetActive(true);
        Buttons[0].GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
        x = 0;
        // Closing always resets to tab 0 before hiding the panel, and it has the player add items
        // to the inventory.
        PlayerController.Inst.addItemsInventory();

        mainPanel.enabled = false;
        Input.multiTouchEnabled = true;
    }
    public void MapButt()
    {
        Time.timeScale = 0;
        // Picks map 1 for player x beyond 240, else map 0. idLevel is stored so CloseMapButt hides
        // the same map.
        if(playerPos.position.x > 240)
        {
            idLevel = 1;
            Map[idLevel].SetActive(true);
        }
        else
        {
            idLevel = 0;
            Map[idLevel].SetActive(true);
        }

    }
    public void CloseMapButt()
    {
        Time.timeScale = 1;
        Map[idLevel].SetActive(false);
    }

    public void MenuPress()
    {
        // timeScale persists across scene loads, so it is restored before returning to scene 0.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
    public void PausePress()
    {
        player.CancelButt();
        Time.timeScale = 0;
        pauseLayer.SetActive(true);
    }
    public void ClosePress()
    {
        Time.timeScale = 1;
        SaveLock.SetActive(false);
        pauseLayer.SetActive(false);
    }
}
