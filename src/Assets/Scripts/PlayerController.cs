/*
 * Acts as the player's central controller, tying input, world interaction, survival stats,
 * building and saving together around one screen-centre raycast. Start finds the tagged scene
 * objects, builds the equipment list and, when the "Load" flag is 1, recreates saved buildings,
 * inventory and position. Each Update plays step and jump sounds, times out the resource progress
 * bar, shows or hides the context buttons for what the player is looking at, moves the build
 * preview, and then runs PlayerLive for hunger and health. The UI handlers (Attack, CancelButt,
 * DoorBtn, ShipOffOn, LootBtn, DestroyObject, WantContinue) act on the state Update leaves behind.
 * addItemsInventory rebuilds characterAmo from the equipment slots and starts WeaponActive, which
 * swaps the held model 0.8 s later. SaveWorld writes everything to PlayerPrefs, and LoadWorld
 * reloads scene 1 so that Start restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour
{
    private AudioSource stepAudio;
    public AudioClip[] steps;
    public AudioClip[] hands;
    public AudioSource playerHands;
    public Animator animUI;
    private HeadBob cameraBob;
    private RigidbodyFirstPersonController fpController;
    /// <summary>
    /// Set in Awake, so whichever instance wakes last is the one that Inst returns.
    /// </summary>
    static PlayerController _inst;
    /// <summary>
    /// Holds the same Item object as characterAmo[1], since both come from equipment child 2;
    /// CancelButt and Attack clear both together with the slot itself.
    /// </summary>
    public Item offHand;
    /// <summary>
    /// Parallel to prefabId: when the off-hand item id equals prefabId[i], addItemsInventory
    /// instantiates buildPrefabs[i] as the preview.
    /// </summary>
    public GameObject[] buildPrefabs;
    /// <summary>
    /// Filled in Start with every craft recipe whose type is OffHand.
    /// </summary>
    public List<Item> buildItems = new List<Item>();
    public int[] prefabId;
    CraftController craftController;
    UIController uiController;
    public GameObject instObject;
    Collider instObjCol;
    public Button buildButton;
    public Image buildButtsprite;
    public Image buildImage;
    public Image closeBuildImage;
    public GameObject center;
    public GameObject pauseLayer;
    
    /// <summary>
    /// Always eight entries after addItemsInventory, where index k is the item of CharacterAmo
    /// child k+1. Index 1 is the off-hand, 2 the weapon, 4 the ammo (child 5), and 0, 3, 5, 6 and 7
    /// are summed as armor.
    /// </summary>
    public List<Item> characterAmo = new List<Item>();
    public int Armor = 0;
    public Camera handCamera;
    LayerMask myMask;
    public GameObject progressBar;
    public Image progressBarFloat;
    /// <summary>
    /// While resourceHit is true, Update shows the bar until progressBarDelay passes 3 s. Each hit
    /// resets the delay to 0, and a finished harvest sets it to 2.7 so the bar closes about 0.3 s
    /// later.
    /// </summary>
    bool resourceHit;
    float progressBarDelay;

    public static PlayerController Inst
    {
        get
        {
            return _inst;
        }
    }


    /// <summary>
    /// Assigning the singleton in Awake makes Inst available to other scripts' Start methods.
    /// </summary>
    private void Awake()
    {
        _inst = this;

    }


    // Use this for initialization
    void Start()
    {
        stepAudio = GetComponent<AudioSource>();
        cameraBob = GetComponentInChildren<HeadBob>();
        fpController = GetComponent<RigidbodyFirstPersonController>();
        playerCapsule = GetComponent<CapsuleCollider>();
        // Throws if no object tagged mainCanvas (or, below, MainCamera, Inventory or ItemDatabase)
        // exists with the expected component.
        uiController = GameObject.FindGameObjectWithTag("mainCanvas").GetComponent<UIController>();
        playerRb = GetComponent<Rigidbody>();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Transform>();

        // Runs once per scene start: after 180 s it pauses through the UI and shows an ad.
        StartCoroutine(AdsShow());
        
        // One distance per layer, 32 in all; a zero entry makes Unity fall back to the camera's
        // far clip plane, so only layers 9, 10 and 11 are culled early, at 70, 250 and 800 units.
        float[] cullDistances = new float[32];
        cullDistances[9] = 70f;
        cullDistances[10] = 250f;
        cullDistances[11] = 800f;
        mainCamera.GetComponent<Camera>().layerCullDistances = cullDistances;
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        // Runs before LoadInventory, because characterAmo.Count (8) decides how many "item_id_amo"
        // keys are read.
        addItemsInventory();
        // LoadItem reads craftController.database, so this must be assigned before LoadInventory
        // runs below.
        craftController = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<CraftController>();

        for (int i = 0; i < craftController.itemRecepts.Count; i++)
        {
            if (craftController.itemRecepts[i].itemType == Item.ItemType.OffHand)
            {
                buildItems.Add(craftController.itemRecepts[i]);
            }
        }

        // Placed after addItemsInventory: with the marker 10 and firstHand true, the WeaponActive
        // coroutine it started will not try to deactivate a previous weapon model.
        weaponIdInactive = 10;
        firstHand = true;

        // LoadWorld sets the flag before reloading the scene; it is cleared at the end of this
        // block so a later ordinary scene start does not restore again.
        if (PlayerPrefs.GetInt("Load") == 1)
        {

            int buildingCount = PlayerPrefs.GetInt("building_n", 0);

            for (int j = 0; j < buildingCount; j++)
            {
                int id = PlayerPrefs.GetInt("building_" + j);
                // The saved id is the SavedObject.objectID written by SavePlayerInventory, used as
                // an index into savedObjetPrefabs.
                GameObject obj = Instantiate(savedObjetPrefabs[id]);
                // Only the root collider is switched on; colliders on child objects keep their
                // prefab state.
                if (obj.GetComponent<Collider>())
                {
                    obj.GetComponent<Collider>().enabled = true;
                }

                obj.transform.position = new Vector3(PlayerPrefs.GetFloat("building_" + j + "px"), PlayerPrefs.GetFloat("building_" + j + "py"), PlayerPrefs.GetFloat("building_" + j + "pz"));
                // Rotation is rebuilt from the saved eulerAngles, in the same x, y, z order they
                // were written.
                obj.transform.rotation = Quaternion.Euler(PlayerPrefs.GetFloat("building_" + j + "rx"), PlayerPrefs.GetFloat("building_" + j + "ry"), PlayerPrefs.GetFloat("building_" + j + "rz"));

            }

            LoadInventory();

            // Both the loaded inventory and the equipment list are scanned: an item named "axe" or
            // an item with id 4 in either place counts.
            for (int j = 0; j < inventory.Item.Count; j++)
            {

                if (inventory.Item[j].itemName == "axe")
                {
                    takeAxe = true;
                }
                if (inventory.Item[j].itemId == 4)
                {
                    takePick = true;
                }
            }

            
            for (int j = 0; j < characterAmo.Count; j++)
            {

                if (characterAmo[j].itemName == "axe")
                {
                    takeAxe = true;
                }
                if (characterAmo[j].itemId == 4)
                {
                    takePick = true;
                }

                
            }

            // When nothing matched, item 0 is added for the missing axe and item 4 for the missing
            // id 4, so a loaded game gets them back.
            if (!takeAxe)
            {
                inventory.AddItem(0);
            }

            if (!takePick)
            {
                inventory.AddItem(4);
            }

            // Missing position keys read as 0, which puts the player at the world origin.
            transform.position = new Vector3(PlayerPrefs.GetFloat("playerPos.x"), PlayerPrefs.GetFloat("playerPos.y"), PlayerPrefs.GetFloat("playerPos.z"));

            PlayerPrefs.SetInt("Load", 0);
        }
    }

    

    public void LootBtn()
    {
        
        // The bound Random.Range(1, 4) (1 to 3) is drawn again on every pass: the first pass
        // always runs, the second with chance 2/3, the third with 1/3, giving one item 5 with
        // chance 1/3, two with 4/9 and three with 2/9.
        for (int i = 0; i < Random.Range(1, 4); i++)
        {
            inventory.AddItem(5);
        }

        Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit lookHit;

        // Looks straight out from the screen centre, up to 10 units, at a Beast-tagged collider.
        if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 10f))
        {
            if (lookHit.collider.gameObject.tag == "Beast")
            {
                Destroy(lookHit.collider.gameObject);
                lookHit.collider.gameObject.GetComponent<BeastController>().deadTrigger = false;
            }
        }

        // The loot button is hidden whether or not a beast was hit.
        AddItmBtn.SetActive(false);
    }

    /// <summary>
    /// weaponIdActive is an index into weapons, or 10 for bare hands; weaponIdInactive is the model
    /// WeaponActive will deactivate on the next swap.
    /// </summary>
    public int weaponIdInactive;
    public int weaponIdActive = 10;
    bool stepBool;

    /// <summary>
    /// Picks steps[0] or steps[1] (the integer Random.Range excludes 2) and clears jumpBool so the
    /// next jump can sound again. stepBool is cleared after 0.35 s, so steps sound at most that
    /// often; steps needs at least three clips.
    /// </summary>
    IEnumerator stepRate()
    {
        jumpBool = false;
        stepAudio.PlayOneShot(steps[Random.Range(0, 2)]);
        yield return new WaitForSeconds(.35f);
        stepBool = false;
    }

    bool jumpBool;

    IEnumerator AdsShow()
    {
        yield return new WaitForSeconds(180f);
        uiController.PausePress();
        Ads.ShowAd();
    }

    // Update is called once per frame
    void Update()
    {

        // While fpController.hodit holds, stepBool stops a second stepRate from starting until the
        // running one finishes its wait.
        if (fpController.hodit && !stepBool)
        {
            StartCoroutine(stepRate());
            stepBool = true;
        }

        // steps[2] plays once per jump: jumpBool stays true until the next step coroutine clears
        // it.
        if (fpController.Jumping && !jumpBool)
        {
            stepAudio.PlayOneShot(steps[2]);
            jumpBool = true;
        }

        if (resourceHit)
        {
            progressBar.SetActive(true);
            progressBarDelay += Time.deltaTime;

            if (progressBarDelay > 3)
            {
                progressBar.SetActive(false);
                resourceHit = false;
                progressBarDelay = 0;
            }
        }


        // While aboard, the same 20-unit Floor test that ShipOffOn uses for leaving decides
        // whether the disembark button appears.
        if (onShip)
        {

            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            RaycastHit lookHit;

            if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 20f))
            {

                if (lookHit.collider.gameObject.tag == "Floor")
                {
                    shipBtn.SetActive(true);
                    shipBtnSprite.sprite = Resources.Load<Sprite>("b_disembark");

                }
                else
                {
                    shipBtn.SetActive(false);

                }
            }
            else shipBtn.SetActive(false);
        }
        else if (!onShip)
        {

            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            RaycastHit lookHit;

            if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 10f))
            {

                // Off the ship, the board button needs a Wall-tagged hit within 10 units with a
                // layer 14 or 16 object behind it. The second ray starts on the wall's surface,
                // and a ray that starts inside a collider does not report it, so it finds what
                // lies behind.
                if (lookHit.collider.gameObject.tag == "Wall")
                {

                    RaycastHit passHit;

                    if (Physics.Raycast(lookHit.point, lookRay.direction, out passHit, 10))
                    {
                        if (passHit.collider.gameObject.layer == 14 ||
                            passHit.collider.gameObject.layer == 16)
                        {
                            shipBtn.SetActive(true);
                            shipBtnSprite.sprite = Resources.Load<Sprite>("b_board");
                        }
                        else shipBtn.SetActive(false);
                    }
                    else shipBtn.SetActive(false);
                }
                else if (lookHit.collider.gameObject.tag == "DoorTrigger")
                {
                    // The door is stored here for DoorBtn, and its open flag picks the button
                    // sprite.
                    DoorButton.SetActive(true);
                    door = lookHit.collider.gameObject.GetComponentInParent<Door>();

                    if (door.open)
                    {
                        DoorButtSprite.sprite = Resources.Load<Sprite>("b_door_locked");
                    }
                    else
                    {
                        DoorButtSprite.sprite = Resources.Load<Sprite>("b_door_opened");

                    }

                }
                else if (lookHit.collider.gameObject.tag == "Building")
                {
                    // The destroy button is not offered while a build preview is active.
                    if (!building)
                    {
                        DestroyButton.SetActive(true);
                    }

                }
                else if (lookHit.collider.gameObject.tag == "Beast")
                {
                    // Only beasts whose deadTrigger is set offer the loot button.
                    if (lookHit.collider.gameObject.GetComponent<BeastController>().deadTrigger)
                    {
                        AddItmBtn.SetActive(true);
                    }
                }
                else
                {
                    // Any other tag clears the door and hides every context button. A ray that
                    // hits nothing hides only shipBtn, so the door, destroy and loot buttons keep
                    // their last state.
                    door = null;
                    DoorButton.SetActive(false);
                    DestroyButton.SetActive(false);
                    shipBtn.SetActive(false);
                    AddItmBtn.SetActive(false);
                }
            }
            else shipBtn.SetActive(false);
        }


        // Each frame in build mode the preview follows a 5-unit look ray, and the build button
        // turns green and enabled or red and disabled by rules chosen on offHand.itemId. When the
        // ray misses, the preview and the button keep their previous state.
        if (building)
        {
            cameraPoint.SetActive(true);
            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            RaycastHit lookHit;

            if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 5f))
            {

                // Ids 18, 19 and 20 snap to a Base-tagged collider's transform, raised by
                // Vector3.up / 5 (0.2 units).
                if (offHand.itemId == 18 || offHand.itemId == 19 || offHand.itemId == 20)
                {
                    if (lookHit.collider.gameObject.tag == "Base")
                    {

                        instObject.transform.rotation = lookHit.collider.transform.rotation;
                        instObject.transform.position = lookHit.collider.transform.position + Vector3.up / 5f;
                        buildButton.enabled = true;
                        buildButtsprite.color = Color.green;


                    }
                    else
                    {
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = false;
                        buildButtsprite.color = Color.red;

                    }
                }
                else if (offHand.itemId == 17)
                {
                    // Id 17 snaps to a BaseAdd collider, may stand freely on a Floor facing the
                    // surface normal, and is refused anywhere else.
                    if (lookHit.collider.gameObject.tag == "BaseAdd")
                    {
                        instObject.transform.rotation = lookHit.collider.transform.rotation;
                        instObject.transform.position = lookHit.collider.transform.position;
                        buildButton.enabled = true;
                        buildButtsprite.color = Color.green;
                    }
                    else if (lookHit.collider.gameObject.tag == "Floor")
                    {

                        instObject.transform.rotation = Quaternion.LookRotation(lookHit.normal);
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = true;
                        buildButtsprite.color = Color.green;
                    }
                    else
                    {
                        instObject.transform.rotation = Quaternion.LookRotation(lookHit.normal);
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = false;
                        buildButtsprite.color = Color.red;
                    }

                }
                else if (offHand.itemId == 22)
                {

                    // Id 22 snaps onto a Roof collider's transform, 0.2 units up.
                    if (lookHit.collider.gameObject.tag == "Roof")
                    {

                        instObject.transform.rotation = lookHit.collider.transform.rotation;
                        instObject.transform.position = lookHit.collider.transform.position + Vector3.up / 5f;
                        buildButton.enabled = true;
                        buildButtsprite.color = Color.green;


                    }
                    else
                    {
                        instObject.transform.rotation = Quaternion.LookRotation(lookHit.normal);
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = false;
                        buildButtsprite.color = Color.red;

                    }
                }
                else if (offHand.itemId == 21)
                {

                    // Id 21 can only be placed exactly on a Door-tagged collider's transform.
                    if (lookHit.collider.gameObject.tag == "Door")
                    {
                        instObject.transform.rotation = lookHit.collider.transform.rotation;

                        instObject.transform.position = lookHit.collider.transform.position;

                        buildButton.enabled = true;
                        buildButtsprite.color = Color.green;
                    }
                    else
                    {
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = false;
                        buildButtsprite.color = Color.red;

                    }

                }
                else if (offHand.itemId == 32 || offHand.itemId == 33 || offHand.itemId == 34)
                {
                    // Ids 32 to 34 look past a Wall: a second ray starts a quarter unit beyond the
                    // hit along the player's forward, and only Water behind it allows placing. If
                    // the second ray misses, the preview and the button stay as they were last
                    // frame.
                    if (lookHit.collider.gameObject.tag == "Wall")
                    {

                        RaycastHit passHit;

                        if (Physics.Raycast(lookHit.point + transform.forward / 4f, lookRay.direction, out passHit, 10))
                        {
                            if (passHit.collider.gameObject.tag == "Water")
                            {
                                instObject.transform.position = passHit.point;
                                buildButton.enabled = true;
                                buildButtsprite.color = Color.green;
                            }
                            else
                            {
                                instObject.transform.position = passHit.point;
                                buildButton.enabled = false;
                                buildButtsprite.color = Color.red;
                            }
                        }

                    }
                    else
                    {
                        instObject.transform.position = lookHit.point;
                        buildButton.enabled = false;
                        buildButtsprite.color = Color.red;
                    }
                }
                else if (lookHit.collider.gameObject.tag == "buildPoint")
                {
                    instObject.transform.rotation = Quaternion.LookRotation(lookHit.normal);
                    instObject.transform.position = lookHit.point;
                    buildButton.enabled = false;
                    buildButtsprite.color = Color.red;
                }
                else
                {
                    instObject.transform.rotation = Quaternion.LookRotation(lookHit.normal);
                    instObject.transform.position = lookHit.point;
                    buildButton.enabled = true;
                    buildButtsprite.color = Color.green;
                }

            }
        }
        else
        {
            cameraPoint.SetActive(false);
        }

        // Runs every frame, including while dead, so the stat bars and texts stay current.
        PlayerLive();

    }

    /// <summary>
    /// On death PlayerLive makes the camera a non-trigger, non-kinematic body that falls;
    /// WantContinue switches it back.
    /// </summary>
    public Collider cameraCol;
    public Rigidbody cameraBody;
    public GameObject cameraHands;
    public Transform mainCam;
    public bool building;

    /// <summary>
    /// Revives the player: stats are refilled before the next PlayerLive, so its death branch does
    /// not fire again, and the camera returns to local zero with its physics off. Controller,
    /// hands, head bob and hand camera are switched back on.
    /// </summary>
    public void WantContinue()
    {
        uiController.PausePress();
        Ads.ShowRewardedAd();
        currHp = 100;
        currHungry = 100;
        mainCam.localPosition = Vector3.zero;
        cameraCol.isTrigger = true;
        cameraBody.isKinematic = true;
        fpController.enabled = true;
        cameraHands.SetActive(true);
        cameraBob.enabled = true;
        animUI.SetBool("Die", false);
        handCamera.enabled = true;
    }

    /// <summary>
    /// The death check uses currHp before the clamps below, and it reapplies the same settings
    /// every frame while currHp stays at or below 0.
    /// </summary>
    void PlayerLive()
    {
        hpBar.fillAmount = currHp / 100f;

        if (currHp <= 0)
        {
            cameraCol.isTrigger = false;
            cameraBody.isKinematic = false;
            fpController.enabled = false;
            handCamera.enabled = false;
            cameraBob.enabled = false;
            currHp = 0;
            animUI.SetBool("Die", true);
        }


        // Hunger falls by one every 3 s, so a full 100 empties in 300 s.
        currHungry -= Time.deltaTime / 3f;


        hungryBar.fillAmount = currHungry / 100f;


        if (currHp > 100)
        {
            currHp = 100;
        }
        if (currHungry > 100)
        {
            currHungry = 100;
        }
        else if (currHungry <= 0)
        {
            currHungry = 0;
            currHp -= Time.deltaTime;
            
        }

        ShowStats();
    }

    void ShowStats()
    {
        // Needs all eight characterAmo entries; armor adds the item values of slot children 1, 4,
        // 6, 7 and 8.
        Armor = characterAmo[0].itemValue + characterAmo[3].itemValue + characterAmo[5].itemValue + characterAmo[6].itemValue + characterAmo[7].itemValue;
        playerArmorText.text = "Arm: " + Armor;
        // The (int) casts cut off the fraction: currHp 57.9 shows "HP: 57".
        playerHpText.text = "HP: " + (int)currHp;
        playerFoodText.text = "Food: " + (int)currHungry;
    }

    /// <summary>
    /// Tells the pending WeaponActive to put the weapon away and show bare hands instead of a
    /// weapon model.
    /// </summary>
    bool takeHands;
    


    /// <summary>
    /// Handle of the WeaponActive coroutine still waiting; it is null once that coroutine has
    /// finished.
    /// </summary>
    Coroutine takeOut;

    /// <summary>
    /// Rebuilds the equipment list from the CharacterAmo slots, then enters build mode or starts a
    /// weapon or hands swap. The active index becomes the one to deactivate only when no swap is
    /// pending, because a pending swap never showed its weapon.
    /// </summary>
    public void addItemsInventory()
    {
        if (takeOut != null)
        {
            StopCoroutine(takeOut); // a take-out still pending: what it would take is not in hand yet
            takeHands = false;
        }
        else weaponIdInactive = weaponIdActive;
        characterAmo.Clear();

        // Child 0 of CharacterAmo is skipped; children 1 to 8 give the eight entries.
        for (int i = 1; i < 9; i++)
        {
            characterAmo.Add(GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(i).gameObject.GetComponent<CharacterSlot>().item);
            if (i == 2)
            {
                offHand = GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(i).gameObject.GetComponent<CharacterSlot>().item;
            }
        }

        // Any OffHand item other than id 13 enters build mode. Every prefabId entry that matches
        // instantiates a preview, and instObject keeps the last one.
        if (characterAmo[1].itemId != 13 && characterAmo[1].itemType == Item.ItemType.OffHand)
        {
            building = true;

            for (int i = 0; i < prefabId.Length; i++)
            {
                if (prefabId[i] == characterAmo[1].itemId)
                {
                    instObject = Instantiate(buildPrefabs[i]);
                    buildImage.sprite = Resources.Load<Sprite>("b_build");
                    closeBuildImage.sprite = Resources.Load<Sprite>("b_close_banner");
                    
                }
            }
        }



        // The weapon is the item of child 3. Its id is looked up in weaponId, and the matching
        // index, not the item id, becomes weaponIdActive. An id missing from weaponId starts no
        // swap.
        if (characterAmo[2].itemType == Item.ItemType.Weapon)
        {
            for (int i = 0; i < weaponId.Length; i++)
            {
                if (weaponId[i] == characterAmo[2].itemId)
                {
                    // Coming from bare hands (marker 10), firstHand keeps WeaponActive from
                    // indexing weapons[10].
                    if (weaponIdInactive == 10)
                    {
                        firstHand = true;
                    }

                    handAnim.SetTrigger("TakeOut");


                    weaponIdActive = i;
                    takeOut = StartCoroutine(WeaponActive());
                }
            }
        }
        else
        {
            handAnim.SetTrigger("TakeOut");
            takeHands = true;

            takeOut = StartCoroutine(WeaponActive());
        }
        
    }

    public GameObject[] weapons;
    public int[] weaponId;
    bool firstHand;
    public GameObject dropButt;
    /// <summary>
    /// After 0.8 s it hides the previous model unless firstHand is set and shows
    /// weapons[weaponIdActive]. Indices 0 to 3 take the axe pose, 4 to 5 the crossbow and 6 to 7
    /// the bow, the last two with the centre crosshair. The hands branch sets the marker 10.
    /// </summary>
    IEnumerator WeaponActive()
    {
        yield return new WaitForSeconds(0.8f);
        if (!takeHands)
        {
            if (!firstHand)
            {
                weapons[weaponIdInactive].SetActive(false);
            }
            weapons[weaponIdActive].SetActive(true);
            firstHand = false;

            if (weaponIdActive < 4)
            {
                handAnim.SetTrigger("TakeAxe");
                center.SetActive(false);
            }
            else if (weaponIdActive == 4 || weaponIdActive == 5)
            {
                handAnim.SetTrigger("TakeCrossbow");
                center.SetActive(true);
            }
            else if (weaponIdActive == 6 || weaponIdActive == 7)
            {
                handAnim.SetTrigger("TakeBow");
                center.SetActive(true);
            }
        }
        else
        {
            if (!firstHand && weaponIdInactive != 10) weapons[weaponIdInactive].SetActive(false);
            handAnim.SetTrigger("TakeHands");
            weaponIdActive = 10;
            takeHands = false;
            center.SetActive(false);
        }

        // Clears TakeOut in case the animator did not consume it, and takeOut = null tells the
        // next addItemsInventory that no swap is pending.
        handAnim.ResetTrigger("TakeOut");
        takeOut = null;
    }


    InventoryController inventory;
    Item characterItems;
    int charSlotIndex;

    /// <summary>
    /// Set by Update while the player looks at a DoorTrigger and cleared when it looks at an
    /// untagged or other collider; DoorBtn toggles it.
    /// </summary>
    Door door;

    public GameObject DoorButton;
    public Image DoorButtSprite;
    public GameObject DestroyButton;

    public Text playerHpText;
    public Text playerFoodText;
    public Text playerArmorText;
    public Image hpBar;
    public Image hungryBar;
    float distance;
    /// <summary>
    /// PlayerLive keeps currHp and currHungry between 0 and 100.
    /// </summary>
    public float currHp;
    public float currHungry;

    /// <summary>
    /// Used only during Start's load path, to decide whether items 0 and 4 must be given back.
    /// </summary>
    bool takeAxe;
    bool takePick;




    public GameObject AddItmBtn;


    /// <summary>
    /// Removes the GameObject holding the Building-tagged collider hit within 10 units; nothing is
    /// returned to the inventory.
    /// </summary>
    public void DestroyObject()
    {

        Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit lookHit;

        if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 10f))
        {
            if (lookHit.collider.gameObject.tag == "Building")
            {
                Destroy(lookHit.collider.gameObject);
            }
        }



    }

    bool onShip;
    public GameObject shipBtn;
    public Image shipBtnSprite;
    CapsuleCollider playerCapsule;
    Rigidbody playerRb;
    public GameObject cameraPoint;
    /// <summary>
    /// The ShipController is enabled only while the player is aboard it.
    /// </summary>
    ShipController ship;
    public Animator handAnim;
    Transform mainCamera;
    public GameObject walls;


    /// <summary>
    /// Boards or leaves a ship, choosing by onShip. Boarding parents the player to the object
    /// behind the wall so it moves with it, makes the rigidbody kinematic and hides walls. Leaving
    /// reverses this.
    /// </summary>
    public void ShipOffOn()
    {
        if (!onShip)
        {
            ship = null;
            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            RaycastHit lookHit;

            if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 10f))
            {
                if (lookHit.collider.gameObject.tag == "Wall")
                {

                    RaycastHit passHit;

                    if (Physics.Raycast(lookHit.point + transform.forward / 4f, lookRay.direction, out passHit, 10))
                    {
                        if (passHit.collider.gameObject.layer == 14)
                        {
                            // A layer 14 object takes the player 1 unit above its origin.
                            transform.position = passHit.collider.gameObject.transform.position + Vector3.up;
                            transform.parent = passHit.collider.gameObject.transform;
                            ship = passHit.collider.gameObject.GetComponent<ShipController>();
                            ship.enabled = true;
                        }
                        else if (passHit.collider.gameObject.layer == 16)
                        {
                            // A layer 16 object takes the player 7 units up and 5 along world -z
                            // from its origin, and also hides the hands.
                            transform.position = passHit.collider.gameObject.transform.position + Vector3.up * 7f + Vector3.back * 5f;
                            transform.parent = passHit.collider.gameObject.transform;
                            ship = passHit.collider.gameObject.GetComponent<ShipController>();
                            ship.enabled = true;
                            cameraHands.SetActive(false);
                        }

                    }
                }
            }

            if (ship == null) return; // this press's own look found no raft or ship
            walls.SetActive(false);
            playerRb.isKinematic = true;
            cameraPoint.SetActive(false);
            shipBtn.SetActive(false);
            onShip = true;
        }

        else
        {
            
            shipBtn.SetActive(false);
            // ship is still the controller found when boarding; it is disabled before the player
            // moves off.
            ship.enabled = false;
            
            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            RaycastHit lookHit;

            if (Physics.Raycast(lookRay.origin, lookRay.direction, out lookHit, 20f))
            {
                // Without a Floor hit within 20 units the player keeps its parent and position,
                // but physics, onShip, hands and walls are still restored.
                if (lookHit.collider.gameObject.tag == "Floor")
                {
                    transform.position = lookHit.point + Vector3.up;
                    transform.parent = null;
                }

            }

            playerRb.isKinematic = false;
            cameraPoint.SetActive(true);
            onShip = false;
            cameraHands.SetActive(true);
            walls.SetActive(true);
        }
    }

    bool bowShot, crossBowShot;
    public GameObject arrowInBow;
    public GameObject crossInBow;
    public Transform arrowPos;
    public Transform arrowPosForBow;
    public GameObject ArrowPrefab;
    public Rigidbody bowArrow;
    public Rigidbody crossbowArrow;
    public Text AmoText;

    /// <summary>
    /// Fires only when the hand-camera ray hits something at any distance. Crossbow indices 4 and 5
    /// launch from arrowPos, bow indices 6 and 7 from arrowPosForBow, each with force 5000 along
    /// the main camera's forward. The damage is the weapon's itemPower.
    /// </summary>
    public void BowAttack()
    {

        RaycastHit passHit;

        Ray lookRay = handCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

        if (Physics.Raycast(lookRay.origin, lookRay.direction, out passHit, Mathf.Infinity))
        {
            if (weaponIdActive == 5 || weaponIdActive == 4)
            {
                crossInBow.SetActive(false);
                // ArrowInBowActive shows the crossbow bolt after 0.5 s and the bow arrow after 1
                // s, whichever weapon fired.
                StartCoroutine(ArrowInBowActive());

                GameObject arrow = Instantiate(ArrowPrefab, arrowPos.position, arrowPos.rotation);

                arrow.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 5000);

                arrow.GetComponent<ArrowDistance>().Damage = characterAmo[2].itemPower;
            }

            if (weaponIdActive == 6 || weaponIdActive == 7)
            {
                arrowInBow.SetActive(false);
                StartCoroutine(ArrowInBowActive());

                GameObject arrow = Instantiate(ArrowPrefab, arrowPosForBow.position, arrowPosForBow.rotation);

                arrow.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 5000);

                arrow.GetComponent<ArrowDistance>().Damage = characterAmo[2].itemPower;
            }
        }

    }

    /// <summary>
    /// Delays BowAttack by 0.7 s; Attack itself only plays the animation and spends the ammo.
    /// </summary>
    public void CorouBowAttack()
    {
        StartCoroutine(ArrowBow());
    }

    IEnumerator ArrowInBowActive()
    {
        yield return new WaitForSeconds(0.5f);
        crossInBow.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        arrowInBow.SetActive(true);
    }

    IEnumerator ArrowBow()
    {
        yield return new WaitForSeconds(0.7f);
        BowAttack();
    }

    public void AttackButt()
    {
        Attack();
    }



    /// <summary>
    /// Only in build mode: the off-hand id is passed to AddItem once per unit of its itemValue, the
    /// preview is destroyed, and the off-hand is emptied in characterAmo, offHand and slot child 2
    /// together.
    /// </summary>
    public void CancelButt()
    {
        if (building)
        {
            for (int i = 0; i < characterAmo[1].itemValue; i++)
            {
                inventory.AddItem(characterAmo[1].itemId);
            }


            Destroy(instObject);


            characterAmo[1] = new Item();

            offHand = new Item();

            GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(2).gameObject.GetComponent<CharacterSlot>().item = new Item();

            building = false;
            buildButton.enabled = true;
            buildButtsprite.color = Color.white;
            closeBuildImage.sprite = Resources.Load<Sprite>("b_jump");
            buildImage.sprite = Resources.Load<Sprite>("b_attack");
        }

    }

    /// <summary>
    /// Toggles the door that Update stored last, so it relies on a DoorTrigger having been looked
    /// at.
    /// </summary>
    public void DoorBtn()
    {
        if (door.open)
        {
            door.open = false;
        }
        else
        {
            door.open = true;
        }
    }

    /// <summary>
    /// Resolves a melee hit on whatever the screen-centre ray meets. Distance is measured from the
    /// player to passHit.transform, which is the hit rigidbody's transform when there is one,
    /// otherwise the collider's, not to the hit point.
    /// </summary>
    public void ShowAttack()
    {
        RaycastHit passHit;
        Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));


        if (Physics.Raycast(lookRay.origin, lookRay.direction, out passHit, Mathf.Infinity))
        {
            if (passHit.collider.gameObject.tag == "Wood" && characterAmo[2].itemName == "axe")
            {

                distance = Vector3.Distance(gameObject.transform.position, passHit.transform.position);

                print(distance);

                    if (distance < 2.5f)
                    {

                    resourceHit = true;

                   playerHands.PlayOneShot(hands[1]);

                   
                   progressBarDelay = 0;
                    


                    // With resHealth 100 and itemPower 25 the health drops to 75 and the bar fills
                    // to (100 - 75) / 100 = 0.25.
                    passHit.collider.gameObject.GetComponent<ResourceController>().resHealth -= characterAmo[2].itemPower;

                    progressBarFloat.fillAmount = (100 - passHit.collider.gameObject.GetComponent<ResourceController>().resHealth) / 100f;

                    if (passHit.collider.gameObject.GetComponent<ResourceController>().resHealth <= 0)
                    {

                        // Random.Range(1, 5) on integers gives 1 to 4 units of item 1. The
                        // resource then resets to 100 health and loses one of its resCount uses,
                        // and it is destroyed when none are left.
                        int count = Random.Range(1, 5);

                        progressBarDelay = 2.7f;

                        passHit.collider.gameObject.GetComponent<ResourceController>().resCount -= 1;

                        for (int i = 0; i < count; i++)
                        {
                            inventory.AddItem(1);

                        }

                        passHit.collider.gameObject.GetComponent<ResourceController>().resHealth = 100;

                        if (passHit.collider.gameObject.GetComponent<ResourceController>().resCount <= 0)
                        {
                            Destroy(passHit.collider.gameObject);
                        }
                    }
                }
            }

            // Stone needs an item named pick within 5 units and yields item 3, otherwise following
            // the same steps as wood.
            if (passHit.collider.gameObject.tag == "Stone" && characterAmo[2].itemName == "pick")
            {

                distance = Vector3.Distance(gameObject.transform.position, passHit.transform.position);

                print(distance);

                if (distance < 5f)
                {

                    resourceHit = true;

                    playerHands.PlayOneShot(hands[2]);

                    progressBarDelay = 0;

                    passHit.collider.gameObject.GetComponent<ResourceController>().resHealth -= characterAmo[2].itemPower;

                    progressBarFloat.fillAmount = (100 - passHit.collider.gameObject.GetComponent<ResourceController>().resHealth) / 100f;

                    if (passHit.collider.gameObject.GetComponent<ResourceController>().resHealth <= 0)
                    {
                        progressBarDelay = 2.7f;

                        int count = Random.Range(1, 5);

                        passHit.collider.gameObject.GetComponent<ResourceController>().resCount -= 1;

                        for (int i = 0; i < count; i++)
                        {
                            inventory.AddItem(3);

                        }

                        passHit.collider.gameObject.GetComponent<ResourceController>().resHealth = 100;

                        if (passHit.collider.gameObject.GetComponent<ResourceController>().resCount <= 0)
                        {
                            Destroy(passHit.collider.gameObject);
                        }
                    }
                }
            }

            // Metal follows the stone rules but yields item 2.
            if (passHit.collider.gameObject.tag == "Metal" && characterAmo[2].itemName == "pick")
            {

                distance = Vector3.Distance(gameObject.transform.position, passHit.transform.position);

                print(distance);

                if (distance < 5f)
                {

                    resourceHit = true;

                    playerHands.PlayOneShot(hands[2]);

                    progressBarDelay = 0;

                    passHit.collider.gameObject.GetComponent<ResourceController>().resHealth -= characterAmo[2].itemPower;

                    progressBarFloat.fillAmount = (100 - passHit.collider.gameObject.GetComponent<ResourceController>().resHealth) / 100f;

                    if (passHit.collider.gameObject.GetComponent<ResourceController>().resHealth <= 0)
                    {
                        progressBarDelay = 2.7f;

                        int count = Random.Range(1, 5);

                        passHit.collider.gameObject.GetComponent<ResourceController>().resCount -= 1;

                        for (int i = 0; i < count; i++)
                        {
                            inventory.AddItem(2);

                        }

                        passHit.collider.gameObject.GetComponent<ResourceController>().resHealth = 100;

                        if (passHit.collider.gameObject.GetComponent<ResourceController>().resCount <= 0)
                        {
                            Destroy(passHit.collider.gameObject);
                        }
                    }
                }
            }

            if (passHit.collider.gameObject.tag == "Beast")
            {

                print("Hit");

                // Weapon indices 0 to 3 deal itemPower within 4 units and bare hands (10) a fixed
                // 20. Bow and crossbow indices do no melee damage here.
                if (weaponIdActive < 4)
                {
                    distance = Vector3.Distance(gameObject.transform.position, passHit.transform.position);

                    if (distance < 4)
                    {
                        passHit.collider.gameObject.GetComponent<BeastController>().currHp -= characterAmo[2].itemPower;
                    }
                }
                else if (weaponIdActive == 10)
                {
                    distance = Vector3.Distance(gameObject.transform.position, passHit.transform.position);

                    if (distance < 4)
                    {
                        passHit.collider.gameObject.GetComponent<BeastController>().currHp -= 20;
                    }
                }

                
            }

        }
    }

    /// <summary>
    /// Outside build mode a shot needs ammo in characterAmo[4] (slot child 5): id 14 for the bow
    /// and id 15 for the crossbow. In build mode it places the preview.
    /// </summary>
    public void Attack()
    {
        
        if (!building)
        {
            if (weaponIdActive == 6 || weaponIdActive == 7)
            {
                if (characterAmo[4].itemId == 14)
                {
                    if (characterAmo[4].itemValue > 0)
                    {
                        handAnim.SetTrigger("Attack");
                        // Each shot lowers both the slot's count and uiController.AmoCount; at
                        // zero the ammo slot is emptied in the list and in child 5.
                        characterAmo[4].itemValue -= 1;
                        uiController.AmoCount -= 1;
                        AmoText.text = characterAmo[4].itemValue.ToString();

                        if (characterAmo[4].itemValue < 1)
                        {
                            characterAmo[4] = new Item();
                            GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(5).GetComponent<CharacterSlot>().item = new Item();
                        }
                    }
                }
            }
            else if (weaponIdActive == 5 || weaponIdActive == 4)
            {
                if (characterAmo[4].itemId == 15)
                {
                    if (characterAmo[4].itemValue > 0)
                    {
                        handAnim.SetTrigger("Attack");
                        characterAmo[4].itemValue -= 1;
                        uiController.AmoCount -= 1;
                        AmoText.text = characterAmo[4].itemValue.ToString();

                        if (characterAmo[4].itemValue < 1)
                        {
                            characterAmo[4] = new Item();
                            GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(5).GetComponent<CharacterSlot>().item = new Item();
                        }
                    }
                }
            }
            else if (Random.Range(0, 3) > 1)
            {
                handAnim.SetTrigger("Attack");
               
            }
            else
            {
                handAnim.SetTrigger("AltAttack");
            }

        }


        else
        {
            RaycastHit passHit;
            Ray lookRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));


            if (Physics.Raycast(lookRay.origin, lookRay.direction, out passHit, Mathf.Infinity))
            {
                // Any hit except a buildPoint places the piece where Update last left it: its
                // child collider is switched on and it stays in the world. The off-hand count
                // drops by one, and at zero it is emptied in all three places.
                if (passHit.collider.gameObject.tag != "buildPoint")
                {
                    closeBuildImage.sprite = Resources.Load<Sprite>("b_jump");
                    buildImage.sprite = Resources.Load<Sprite>("b_attack");
                    building = false;
                    instObjCol = instObject.GetComponentInChildren<Collider>();
                    instObjCol.enabled = true;

                    offHand.itemValue -= 1;

                    buildButtsprite.color = Color.white;

                    if (offHand.itemValue < 1)
                    {
                        characterAmo[1] = new Item();

                        offHand = new Item();

                        GameObject.FindGameObjectWithTag("CharacterAmo").transform.GetChild(2).gameObject.GetComponent<CharacterSlot>().item = new Item();
                    }
                }
            }

        }

        


    }

    /// <summary>
    /// Hidden while the player is inside a Fire-tagged trigger and shown again on leaving it.
    /// </summary>
    public GameObject closemeat;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Fire"))
        {
            closemeat.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Fire"))
        {
            closemeat.SetActive(true);
        }
    }



    /// <summary>
    /// Writes inventory, equipment and buildings first, then the player position that Start
    /// restores last.
    /// </summary>
    public void SaveWorld()
    {

        SavePlayerInventory();
        

        PlayerPrefs.SetFloat("playerPos.x", transform.position.x);
        PlayerPrefs.SetFloat("playerPos.y", transform.position.y);
        PlayerPrefs.SetFloat("playerPos.z", transform.position.z);

        
    }

    /// <summary>
    /// Reads a saved value_id/item_id pair for each index up to the current inventory count and
    /// skips pairs with a count of 0 or no key. Equipped items are then added to the inventory, not
    /// to their slots, with ids of -1 skipped.
    /// </summary>
    void LoadInventory()
    {
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            int value = PlayerPrefs.GetInt("value_id" + i);

            if (value > 0)
            {
                LoadItem(PlayerPrefs.GetInt("item_id" + i), value);
            }

     

        }

        for (int i = 0; i < characterAmo.Count; i++)
        {
            int id = PlayerPrefs.GetInt("item_id_amo" + i, -1);

            if (id != -1)
            {
                LoadItem(id, Mathf.Max(1, PlayerPrefs.GetInt("itemeq_id" + id)));
            }
        }

    }

    // AddItem adds a whole stack (10 arrows, 1 wood): the stack it went into is set to the saved count.
    // An empty equipment slot also saves "itemeq_id0", over the count of an equipped axe: at least 1.
    void LoadItem(int id, int value)
    {
        inventory.AddItem(id);
        // The first stack with this id gets the saved count minus the database stack size: with a
        // stack of 10 and a saved 3, it gains -7 and ends at 3. The database list must be indexed
        // by item id.
        inventory.Item.Find(item => item.itemId == id).itemValue += value - craftController.database.items[id].itemValue;
    }

    /// <summary>
    /// Keys are indexed by position, so each save overwrites the pairs of the previous one.
    /// Leftover keys beyond the new count stay in PlayerPrefs but are not read past building_n.
    /// </summary>
    void SavePlayerInventory()
    {
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            PlayerPrefs.SetInt("value_id" + i, inventory.Item[i].itemValue);
            PlayerPrefs.SetInt("item_id" + i, inventory.Item[i].itemId);
        }

        for (int i = 0; i < characterAmo.Count; i++)
        {
            // An empty slot (type None) is stored as -1, which LoadInventory skips.
            if (characterAmo[i].itemType != Item.ItemType.None)
            {
                PlayerPrefs.SetInt("item_id_amo" + i, characterAmo[i].itemId);

            }
            else
            {
                PlayerPrefs.SetInt("item_id_amo" + i, -1);
            }
        }

        foreach (Item item in characterAmo)
        {
            // The key uses the item id, so two equipped items sharing an id leave only the later
            // one's count.
            PlayerPrefs.SetInt("itemeq_id" + item.itemId.ToString(), item.itemValue);
        }

        GameObject[] builds = GameObject.FindGameObjectsWithTag("Building");

        PlayerPrefs.SetInt("building_n", builds.Length);

        for (int i = 0; i < builds.Length; i++)
        {
            // Every Building-tagged object needs a SavedObject component; its objectID is the
            // savedObjetPrefabs index Start instantiates.
            PlayerPrefs.SetInt("building_" + i, builds[i].GetComponent<SavedObject>().objectID);
            PlayerPrefs.SetFloat("building_" + i + "px", builds[i].transform.position.x);
            PlayerPrefs.SetFloat("building_" + i + "py", builds[i].transform.position.y);
            PlayerPrefs.SetFloat("building_" + i + "pz", builds[i].transform.position.z);


            PlayerPrefs.SetFloat("building_" + i + "rx", builds[i].transform.eulerAngles.x);
            PlayerPrefs.SetFloat("building_" + i + "ry", builds[i].transform.eulerAngles.y);
            PlayerPrefs.SetFloat("building_" + i + "rz", builds[i].transform.eulerAngles.z);
        }

    }


    public GameObject[] savedObjetPrefabs;

    public void LoadWorld()
    {
        // Sets time back to normal speed before the reload; the flag makes the next Start restore
        // the save, and scene index 1 is reloaded.
        Time.timeScale = 1f;

        PlayerPrefs.SetInt("Load", 1);

        Application.LoadLevel(1);

        
    }

}
