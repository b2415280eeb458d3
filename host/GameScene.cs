/*
 * Builds the island scene in code. Build creates the item database and crafting controller, then
 * the main canvas with the bag, equipment slots, recipe buttons, HUD, pause and map panels, then
 * the player rig with its building and arrow prefabs, and finally the world through World. Item
 * names are read once from a freshly awakened ItemDatabase, and their list positions are reused as
 * recipe numbers, hand weapon ids and building ids, so the database order ties these together.
 * Buttons that call the PlayerController are wired before it exists and read it only when clicked.
 * HudAnimation copies the HUD animator's flags onto panels each frame, and CoveredBy tells the
 * interpreter's Tap where a covered button's taps go.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using static Host.Scenes;

namespace Host
{
    /// <summary>Scene 1, the island: the player, the HUD and bag, and the world (laid out in the README).</summary>
    static class GameScene
    {
        internal static void Build()
        {
            // Declared null here and assigned only once the player rig is built. The button
            // lambdas below capture this variable itself, not its current value, so a click reads
            // the PlayerController assigned later rather than this null.
            PlayerController player = null;
            // Names in database order. Indices into this list are used below as recipe numbers
            // (offset by 6), hand weapon ids and building ids.
            var items = ItemNames();

            // Start order: ItemDatabase, Inventory and CraftController start before Player.
            var database = Obj("ItemDatabase", tag: "ItemDatabase");
            database.AddComponent<ItemDatabase>();
            // The crafting controller shares the database object and is kept for the recipe
            // buttons, the Cook button and the making bar.
            var craft = database.AddComponent<CraftController>();

            // The root canvas. The bag and every HUD element hang under its transform, and the
            // interpreter's Reach touches only objects whose canvases are all enabled, this one
            // included.
            var canvas = Canvas("mainCanvas");
            var hud = canvas.transform;
            canvas.tag = "mainCanvas";
            var ui = canvas.gameObject.AddComponent<UIController>();
            // The one HUD animator is shared: HudAnimation reads its flags, and the player
            // receives it as animUI.
            var uiAnim = canvas.gameObject.AddComponent<Animator>();

            // The bag: the inventory and equipment tab, and the crafting tab.
            ui.mainPanel = Canvas("BagPanel", hud);
            // The bag is its own Canvas under the main one, so taps reach its contents only while
            // both canvases are enabled.
            var bag = ui.mainPanel.transform;
            var invLayer = UI("InventoryLayer", bag);
            // The craft layer starts inactive, so the inventory layer is the one showing at first.
            var craftLayer = UI("CraftLayer", bag, false);
            // The tab buttons are in the same order as the layers, and each passes its own index,
            // 0 or 1, to ChangeBtnLayer.
            ui.Layers = new[] { invLayer, craftLayer };
            ui.Buttons = new[] { Btn("InventoryTab", bag, () => ui.ChangeBtnLayer(0)).gameObject, Btn("CraftTab", bag, () => ui.ChangeBtnLayer(1)).gameObject };
            Btn("Close", bag, ui.CloseLayer);

            var inventoryObj = UI("Inventory", invLayer.transform);
            inventoryObj.tag = "Inventory";
            var inventory = inventoryObj.AddComponent<InventoryController>();
            // A template slot with an Icon and a Count child, built at the root rather than in the
            // bag and turned into the inventory's slots prefab.
            var slot = UI("Slot");
            slot.AddComponent<SlotScript>();
            Img("Icon", slot.transform);
            Txt("Count", slot.transform);
            inventory.slots = Engine.Prefab(slot);
            // The drag icon and the tooltip start hidden. The tooltip gets Name, Line and
            // Description children, in that order.
            inventory.dragtItemGameObject = Img("DragIcon", bag, null, false).gameObject;
            inventory.tolltip = UI("Tooltip", bag, false);
            Txt("Name", inventory.tolltip.transform);
            Img("Line", inventory.tolltip.transform);
            Txt("Description", inventory.tolltip.transform);
            // A root-level popup image with a Destroy component, made into the inventory's
            // upItemPrefab.
            var popup = Img("ItemPopup", null);
            popup.gameObject.AddComponent<Destroy>();
            inventory.upItemPrefab = Engine.Prefab(popup.gameObject);
            // The inventory gets the bag's rect as its Canvas, not the main canvas.
            inventory.Canvas = (RectTransform)bag;

            var equipment = UI("CharacterAmo", invLayer.transform);
            equipment.tag = "CharacterAmo";
            // Each equipment slot is an image with the inactive field sprite and a CharacterSlot
            // holding its index and accepted item type, with Highlight and then Icon children.
            CharacterSlot Equip(string name, int index, Item.ItemType type)
            {
                var s = Img(name, equipment.transform, "inactive_icon_field").gameObject.AddComponent<CharacterSlot>();
                s.index = index;
                s.slotType.itemType = type;
                UI("Highlight", s.transform);
                Img("Icon", s.transform);
                return s;
            }
            // The wearable slots take indices 0 to 7. The trash slot takes 10 and accepts
            // ItemType.None.
            Equip("TrashSlot", 10, Item.ItemType.None);
            Equip("HeadSlot", 0, Item.ItemType.Head);
            Equip("OffHandSlot", 1, Item.ItemType.OffHand);
            Equip("WeaponSlot", 2, Item.ItemType.Weapon);
            Equip("ShoesSlot", 3, Item.ItemType.Shoes);
            var ammo = Equip("AmmoSlot", 4, Item.ItemType.Amo);
            // One Text serves as both the UI controller's countText and the ammo slot's amoCount.
            // The image behind it starts disabled.
            ui.countText = ammo.amoCount = Txt("Count", ammo.transform);
            ammo.amoBack = Img("CountBack", ammo.transform);
            ammo.amoBack.enabled = false;
            Equip("ChestSlot", 5, Item.ItemType.Chest);
            Equip("LegsSlot", 6, Item.ItemType.Legs);
            Equip("ArmsSlot", 7, Item.ItemType.Arms);
            Img("DropBox", invLayer.transform).gameObject.AddComponent<DropBox>();

            // One button for each item from index 6 on. The recipe number is computed as r - 6 for
            // every item, and a skipped item still uses up its number: if grilled meat were item
            // 9, item 10 would still send recipe 4.
            for (int r = 6; r < items.Count; r++)
            {
                if (items[r] == "grilled meat") continue; // made by Cook only
                // Copied into a local declared inside the loop because a for loop's r is a single
                // variable shared by all iterations. Capturing r would make every button send the
                // value it holds after the loop.
                int recipe = r - 6;
                Btn("Make " + items[r], craftLayer.transform, () => craft.MakingButt(recipe));
            }
            // The making bar hangs on the HUD rather than the craft layer, and its fill starts at
            // 0.
            craft.makingBar = UI("MakingBar", hud);
            craft.makingProgress = Img("Progress", craft.makingBar.transform);
            craft.makingProgress.fillAmount = 0;

            // The HUD.
            var hpText = Txt("HP", hud);
            var foodText = Txt("Food", hud);
            var armText = Txt("Arm", hud);
            var hpBar = Img("HpBar", hud);
            var foodBar = Img("FoodBar", hud);
            var ammoText = Txt("AmoText", hud);
            Btn("Bag", hud, ui.BagButton);
            Btn("Map", hud, ui.MapButt);
            Btn("Pause", hud, ui.PausePress);
            // Attack and Jump call the player through the captured variable. Door, Destroy, Board
            // and Loot use it too and start hidden.
            var attack = Btn("Attack", hud, () => player.AttackButt());
            var jump = Btn("Jump", hud, () => player.CancelButt());
            var door = Btn("Door", hud, () => player.DoorBtn(), false);
            var destroy = Btn("Destroy", hud, () => player.DestroyObject(), false);
            var ship = Btn("Board", hud, () => player.ShipOffOn(), false);
            var loot = Btn("Loot", hud, () => player.LootBtn(), false);
            // Cook calls the crafting controller directly. CoveredBy points it at CookCover, so a
            // tap goes to the cover while the cover is active. The player later receives the same
            // cover as closemeat.
            var cook = Btn("Cook", hud, craft.MakingMeat);
            var cookCover = Img("CookCover", hud);
            cook.gameObject.AddComponent<CoveredBy>().cover = cookCover.gameObject;
            // Center, the progress bar and CameraPoint start hidden and are handed to the player
            // below.
            var center = Img("Center", hud, null, false);
            var progressBar = UI("ProgressBar", hud, false);
            var progress = Img("Progress", progressBar.transform);
            var cameraPoint = Img("CameraPoint", hud, null, false);
            Img("Compass", hud).gameObject.AddComponent<ObjectRotation>();
            // Btn adds no listener for a null click. The test component's Attack is added as the
            // listener on the next line, and the component receives the player once that exists.
            var debug = Btn("test", hud, null).gameObject.AddComponent<test>();
            debug.GetComponent<Button>().onClick.AddListener(debug.Attack);

            ui.closer = Img("Closer", hud).gameObject;
            // TakeBonus starts hidden. HudAnimation shows it when the animator's TimeRdy trigger
            // fires.
            var takeBonus = Btn("TakeBonus", hud, ui.TakeBonus, false);
            ui.TimerImg = Img("Timer", hud, null, false);
            ui.TimerImgObj = ui.TimerImg.gameObject;
            var bonus = UI("BonusPanel", hud, false);
            Btn("YesBonus", bonus.transform, ui.YesBonus);
            Btn("NoBonus", bonus.transform, ui.NoBonus);
            var death = UI("DeathPanel", hud, false);
            // HudAnimation receives the shared animator, the bonus and death panels and the
            // TakeBonus button. All three objects start inactive, and from then on its Update sets
            // their visibility.
            var clip = canvas.gameObject.AddComponent<HudAnimation>();
            (clip.anim, clip.offer, clip.death, clip.bonusButton) = (uiAnim, bonus, death, takeBonus.gameObject);
            // Continue goes to the player through the captured variable, and ResNo goes to the UI
            // controller.
            Btn("Continue", death.transform, () => player.WantContinue());
            Btn("ResNo", death.transform, ui.ResNo);

            // The pause layer starts hidden. SaveLock, the save confirmation inside it, is hidden
            // too, and its SaveYes button calls the player's SaveWorld.
            ui.pauseLayer = UI("PauseLayer", hud, false);
            var pause = ui.pauseLayer.transform;
            Btn("Close", pause, ui.ClosePress);
            Btn("Menu", pause, ui.MenuPress);
            Btn("Save", pause, ui.SaveBtn);
            Btn("Load", pause, () => player.LoadWorld());
            ui.SaveLock = UI("SaveLock", pause, false);
            Btn("SaveYes", ui.SaveLock.transform, () => player.SaveWorld());

            // The player, its camera, hands and weapons.
            var playerObj = Obj("Player", null, new Vector3(0, 1, 0), tag: "Player");
            playerObj.AddComponent<AudioSource>();
            playerObj.AddComponent<RigidbodyFirstPersonController>();
            playerObj.AddComponent<CapsuleCollider>();
            playerObj.AddComponent<Rigidbody>();
            // Obj sets world positions after parenting, so everything placed at eye sits at world
            // (0, 1.4, 0), which is 0.4 above the player's origin at (0, 1, 0).
            var eye = new Vector3(0, 1.4f, 0);
            var cam = Obj("MainCamera", playerObj.transform, eye, tag: "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<HeadBob>();
            // The camera's collider is a trigger on a kinematic body. The player receives both as
            // cameraCol and cameraBody.
            var camCollider = cam.AddComponent<BoxCollider>();
            camCollider.isTrigger = true;
            var camBody = cam.AddComponent<Rigidbody>();
            camBody.isKinematic = true;
            var handCam = Obj("HandCamera", cam.transform, eye).AddComponent<Camera>();
            var hands = Obj("Hands", cam.transform, eye);
            var handAnim = hands.AddComponent<Animator>();
            // The hand animator gets its state list from HandStates.
            handAnim.states = HandStates();
            // weapons[i] is built for items[weaponIds[i]], and the player receives both arrays, so
            // their orders must stay matched.
            var weaponIds = new[] { 0, 4, 7, 11, 8, 10, 6, 9 };
            var weapons = weaponIds.Select(id => Obj("Hand " + items[id], hands.transform, eye)).ToArray();
            // Every hand weapon starts inactive.
            foreach (var w in weapons) w.SetActive(false);

            // The arrow template is built at the origin with a 0.1 by 0.1 by 0.5 size and becomes
            // the player's ArrowPrefab.
            var arrow = Obj("Arrow", null, default, new Vector3(0.1f, 0.1f, 0.5f));
            arrow.AddComponent<ArrowDistance>();
            arrow.AddComponent<Rigidbody>();
            arrow.AddComponent<BoxCollider>();

            // Each shore wall sits just outside the island's edge. The island spans x -100 to 100
            // and z -6 to 194, so the south wall at z -6.5 with depth 1 covers -7 to -6, and the
            // east wall at x 100.5 covers 100 to 101. All four rise 2 from y 0.
            var walls = Obj("Walls");
            Solid("ShoreSouth", walls.transform, new Vector3(0, 1, -6.5f), new Vector3(200, 2, 1), "Wall");
            Solid("ShoreNorth", walls.transform, new Vector3(0, 1, 194.5f), new Vector3(200, 2, 1), "Wall");
            Solid("ShoreWest", walls.transform, new Vector3(-100.5f, 1, 94), new Vector3(1, 2, 200), "Wall");
            Solid("ShoreEast", walls.transform, new Vector3(100.5f, 1, 94), new Vector3(1, 2, 200), "Wall");

            // Building ids are 12, then 17 to 34, since Range(17, 18) yields 18 values: 19 in all.
            // Prefab i is built for items[buildIds[i]] and saved with objectID i, so buildIds[1] =
            // 17 pairs with objectID 1.
            var buildIds = new[] { 12 }.Concat(Enumerable.Range(17, 18)).ToArray();
            var buildPrefabs = buildIds.Select((id, i) => BuildPrefab(items[id], i)).ToArray();

            // The controller is added only now, after the start-order objects and the whole HUD
            // exist. From this line on, the captured lambdas see it.
            player = playerObj.AddComponent<PlayerController>();
            // The step and hand sound arrays are filled with new clips, three and five long.
            player.steps = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
            player.hands = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
            player.playerHands = playerObj.GetComponent<AudioSource>();
            player.animUI = uiAnim;
            // One prefab array serves for both building and saved objects, and prefabId maps each
            // array position back to its item id.
            player.buildPrefabs = player.savedObjetPrefabs = buildPrefabs;
            player.prefabId = buildIds;
            // No separate build buttons are created. The Attack button and its image act as the
            // build button, and the Jump button's image as the close-build image.
            player.buildButton = attack;
            player.buildButtsprite = player.buildImage = attack.GetComponent<Image>();
            player.closeBuildImage = jump.GetComponent<Image>();
            player.center = center.gameObject;
            player.pauseLayer = ui.pauseLayer;
            player.handCamera = handCam;
            player.progressBar = progressBar;
            player.progressBarFloat = progress;
            player.cameraCol = camCollider;
            player.cameraBody = camBody;
            player.cameraHands = hands;
            player.mainCam = cam.transform;
            player.DoorButton = door.gameObject;
            player.DoorButtSprite = door.GetComponent<Image>();
            player.DestroyButton = destroy.gameObject;
            player.shipBtn = ship.gameObject;
            player.shipBtnSprite = ship.GetComponent<Image>();
            player.AddItmBtn = loot.gameObject;
            player.playerHpText = hpText;
            player.playerFoodText = foodText;
            player.playerArmorText = armText;
            player.hpBar = hpBar;
            player.hungryBar = foodBar;
            // Health and hunger both start at 100.
            player.currHp = player.currHungry = 100;
            player.cameraPoint = cameraPoint.gameObject;
            player.handAnim = handAnim;
            player.walls = walls;
            player.weapons = weapons;
            player.weaponId = weaponIds;
            // The bow's arrow and the crossbow's bolt hang under the hands. Both arrow spawn
            // points hang under the main camera, 0.6 ahead of the eye at world (0, 1.4, 0.6).
            player.arrowInBow = Obj("ArrowInBow", hands.transform, eye);
            player.crossInBow = Obj("BoltInCrossbow", hands.transform, eye);
            player.arrowPos = Obj("ArrowPos", cam.transform, eye + new Vector3(0, 0, 0.6f)).transform;
            player.arrowPosForBow = Obj("ArrowPosForBow", cam.transform, eye + new Vector3(0, 0, 0.6f)).transform;
            player.ArrowPrefab = Engine.Prefab(arrow);
            player.AmoText = ammoText;
            player.closemeat = cookCover.gameObject;
            // The test component gets the player only now that it exists.
            debug.player = player;

            // The maps: a marker placed from where the player stands on each island's map.
            var origin1 = Obj("MapOrigin1", null, new Vector3(-475, 0, -383.5f)).transform;
            var origin2 = Obj("MapOrigin2", null, new Vector3(-223, 0, -501)).transform;
            // Each ZeroFunc is placed at its parent's position, so its offset from its origin is
            // zero.
            var zero1 = Obj("ZeroFunc", origin1, origin1.position).transform;
            var zero2 = Obj("ZeroFunc", origin2, origin2.position).transform;
            ui.Map = new GameObject[2];
            // Each map panel gets both reference points, its own Marker and a Close button. Each
            // starts hidden and is stored in ui.Map by index, with Map1 at 0.
            for (int m = 0; m < 2; m++)
            {
                var map = UI("Map" + (m + 1), hud, false).AddComponent<MapController>();
                map.zeroFunc = zero1;
                map.zeroFuncLvl2 = zero2;
                map.playerMarker = Img("Marker", map.transform).transform;
                Btn("Close", map.transform, ui.CloseMapButt);
                ui.Map[m] = map.gameObject;
            }
            World(playerObj.transform);
        }

        /// <summary>
        /// Reads the item names without a scene. A bare ItemDatabase is constructed, its non-public
        /// instance Awake is invoked by reflection to fill items, and the names are returned in
        /// list order.
        /// </summary>
        static List<string> ItemNames()
        {
            var database = new ItemDatabase();
            typeof(ItemDatabase).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(database, null);
            return database.items.Select(i => i.itemName).ToList();
        }

        /// <summary>
        /// Ten hand states. Four idle states, one for each held item, are entered by their Take
        /// trigger and have no from state. Six hit or shot states are entered by Attack or
        /// AltAttack from a named idle state. goesBack is set exactly when a behaviour is attached:
        /// AxeHit, for example, fires on Attack from Axe, runs AttackEventStart and has goesBack
        /// true.
        /// </summary>
        static List<AnimatorState> HandStates()
        {
            AnimatorState State(string name, string trigger, string from = null, StateMachineBehaviour behaviour = null) => new AnimatorState
            {
                name = name, trigger = trigger, from = from, goesBack = behaviour != null,
                behaviours = behaviour == null ? new StateMachineBehaviour[0] : new[] { behaviour }
            };
            return new List<AnimatorState>
            {
                State("Hands", "TakeHands"), State("Axe", "TakeAxe"), State("Bow", "TakeBow"), State("Crossbow", "TakeCrossbow"),
                State("HandsHit", "Attack", "Hands", new AttackEventStart()), State("HandsAltHit", "AltAttack", "Hands", new AttackEvent()),
                State("AxeHit", "Attack", "Axe", new AttackEventStart()), State("AxeAltHit", "AltAttack", "Axe", new AttackEvent()),
                State("BowShot", "Attack", "Bow", new Arrow()), State("CrossbowShot", "Attack", "Crossbow", new ArrowEnd()),
            };
        }

        /// <summary>
        /// The BoxCollider is added after Obj has set the scale, so it covers the object's whole
        /// scaled box.
        /// </summary>
        static GameObject Solid(string name, Transform parent, Vector3 at, Vector3 scale, string tag = "Untagged")
        {
            var go = Obj(name, parent, at, scale, tag);
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>A building item's prefab: its collider off until it is built, and the snap points that others
        /// look for (Base, BaseAdd, Roof, Door), low or off to the side so that its own preview never catches the look ray.</summary>
        static GameObject BuildPrefab(string name, int index)
        {
            // LookRotation(up) turns the object's local z onto world up, which makes the base's
            // 0.2 z-scale its thickness.
            var flat = Quaternion.LookRotation(Vector3.up);
            var go = Obj(name, null, default, new Vector3(1, 1, 1), "Building");
            var collider = go.AddComponent<BoxCollider>();
            collider.enabled = false;
            // objectID is the prefab's position in buildIds, not its item id.
            go.AddComponent<SavedObject>().objectID = index;
            GameObject Snap(string tag, Vector3 at, Vector3 scale, Quaternion turn)
            {
                // A snap's name is its tag plus the current child count, so siblings stay
                // distinct: Base0, BaseAdd1, Base2 and so on. Obj places it at the given world
                // position, Snap then sets its world rotation, and its box collider becomes a
                // trigger.
                var snap = Solid(tag + go.transform.childCount, go.transform, at, scale, tag);
                snap.GetComponent<Collider>().isTrigger = true;
                snap.transform.rotation = turn;
                return snap;
            }
            // A name that matches no case keeps the plain unit box and its disabled collider.
            switch (name)
            {
                case "base":
                    go.transform.localScale = new Vector3(4, 4, 0.2f);
                    go.transform.rotation = flat;
                    // Side 0 points along +z and side 1 along +x. Each Base snap sits 1.8 out and
                    // 0.2 up, just inside the base's half-width of 2. Each BaseAdd sits 4 out, one
                    // full base width away.
                    for (int side = 0; side < 4; side++)
                    {
                        var out1 = Quaternion.Euler(0, 90 * side, 0) * Vector3.forward;
                        Snap("Base", out1 * 1.8f + Vector3.up * 0.2f, new Vector3(4, 0.2f, 0.4f), Quaternion.Euler(0, 90 * side, 0));
                        Snap("BaseAdd", out1 * 4, new Vector3(0.4f, 0.4f, 0.4f), flat);
                    }
                    break;
                case "wall": case "wall with window": case "wall with door":
                    go.transform.localScale = new Vector3(4, 3, 0.3f);
                    // The Roof snap is at y 1.7, which is 0.2 above the wall's top at 1.5 (half of
                    // its height of 3). Only the wall with a door also gets a Door snap, set off
                    // centre at x 1.2.
                    Snap("Roof", new Vector3(0, 1.7f, 0), new Vector3(4, 0.4f, 0.4f), Quaternion.identity);
                    if (name == "wall with door") Snap("Door", new Vector3(1.2f, -0.5f, 0), new Vector3(1, 2, 0.5f), Quaternion.identity);
                    break;
                case "door": // as the house door, its trigger turned on once built (AddFire turns on child 0)
                    go.transform.localScale = new Vector3(1, 2, 0.1f);
                    go.AddComponent<Animator>();
                    go.AddComponent<Door>();
                    go.AddComponent<AddFire>();
                    // The door's trigger starts inactive.
                    var trigger = Solid("DoorTrigger", go.transform, default, new Vector3(1.2f, 2.2f, 1.2f), "DoorTrigger");
                    trigger.GetComponent<Collider>().isTrigger = true;
                    trigger.SetActive(false);
                    break;
                case "roof": go.transform.localScale = new Vector3(4, 0.2f, 4); break;
                case "raft": case "boat": case "ship":
                    // The ship gets layer 16, an 8 by 10 by 20 size and speed 10. The raft and the
                    // boat share layer 14, a 3 by 3 by 4 size and speed 5. In every case the
                    // controller starts disabled. World's placed Raft and Ship use the same
                    // values.
                    go.layer = name == "ship" ? 16 : 14;
                    go.transform.localScale = name == "ship" ? new Vector3(8, 10, 20) : new Vector3(3, 3, 4);
                    var sail = go.AddComponent<ShipController>();
                    sail.enabled = false;
                    sail.speed = name == "ship" ? 10 : 5;
                    break;
                case "bonfire":
                    go.AddComponent<AddFire>();
                    // The bonfire's Fire trigger starts inactive.
                    var fire = Solid("Fire", go.transform, default, new Vector3(1.5f, 2, 1.5f), "Fire");
                    fire.GetComponent<Collider>().isTrigger = true;
                    fire.SetActive(false);
                    break;
            }
            return Engine.Prefab(go);
        }

        /// <summary>
        /// A beast is a 1.2 by 3 by 2 box tagged Beast with its controller, two new sound clips, an
        /// animator, an audio source, and a Body child at the same world position carrying the
        /// skinned renderer.
        /// </summary>
        static GameObject Beast(string name, int type, Vector3 at)
        {
            var go = Solid(name, null, at, new Vector3(1.2f, 3, 2), "Beast");
            var beast = go.AddComponent<BeastController>();
            beast.beastType = type;
            beast.rotDamping = 10;
            beast.animalSFX = new[] { new AudioClip(), new AudioClip() };
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            Obj("Body", go.transform, at).AddComponent<SkinnedMeshRenderer>();
            return go;
        }

        static void World(Transform player)
        {
            // The island's top is at y 0 (centre -0.5, height 1), and it spans x -100 to 100 and z
            // -6 to 194. Island2 has the same size at x 360, spanning 260 to 460, which leaves 160
            // of sea between them.
            Solid("Island", null, new Vector3(0, -0.5f, 94), new Vector3(200, 1, 200), "Floor");
            Solid("Island2", null, new Vector3(360, -0.5f, 94), new Vector3(200, 1, 200), "Floor");
            // The sea's top is at y -0.1, just below the islands' top, and its 2000-wide box
            // centred at x 180 covers both islands.
            var sea = Solid("Sea", null, new Vector3(180, -0.6f, 94), new Vector3(2000, 1, 2000), "Water");
            sea.AddComponent<Renderer>();
            sea.AddComponent<WaterFlow>();
            // Resource boxes stand on the ground. A tree 3 high at y 1.5 spans 0 to 3, and a rock
            // or ore 2 high at y 1 spans 0 to 2.
            foreach (var (name, tag, at) in new[] { ("Tree", "Wood", new Vector3(0, 1.5f, 2.2f)), ("Rock", "Stone", new Vector3(4, 1, 0)),
                ("Ore", "Metal", new Vector3(-4, 1, 0)), ("Tree", "Wood", new Vector3(8, 1.5f, 14)), ("Tree", "Wood", new Vector3(-9, 1.5f, 18)) })
                Solid(name, null, at, tag == "Wood" ? new Vector3(1, 3, 1) : new Vector3(1.5f, 2, 1.5f), tag).AddComponent<ResourceController>();

            Beast("Deer", 0, new Vector3(12, 0, 20));
            Beast("Boar", 1, new Vector3(-2.5f, 0, 2.5f));
            Beast("Wolf", 2, new Vector3(0, 0, 60));
            var spawner = Obj("Spawner").AddComponent<SpawnController>();
            // Three more beasts are built at the origin and turned into the spawner's prefabs, in
            // beast type order 0 to 2. MaxBeast is 6, and the spawner gets the player's transform.
            spawner.beastPrefab = new[] { Beast("Deer", 0, default), Beast("Boar", 1, default), Beast("Wolf", 2, default) }.Select(Engine.Prefab).ToArray();
            spawner.MaxBeast = 6;
            spawner.playerPos = player;

            foreach (var (name, layer, at, scale, speed) in new[] { ("Raft", 14, new Vector3(0, 0, -10), new Vector3(3, 3, 4), 5f),
                ("Ship", 16, new Vector3(25, 0, -20), new Vector3(8, 10, 20), 10f) })
            {
                // Unlike the building prefabs, these boats have enabled colliders and no
                // SavedObject.
                var boat = Solid(name, null, at, scale);
                boat.layer = layer;
                var sail = boat.AddComponent<ShipController>();
                sail.enabled = false;
                sail.speed = speed;
            }

            var house = Obj("House", null, new Vector3(-5, 0, -4));
            var door = Obj("HouseDoor", house.transform, new Vector3(-3, 1.5f, -3));
            door.AddComponent<Animator>();
            door.AddComponent<Door>();
            // Unlike a built door, the house door's trigger is active from the start and has no
            // AddFire.
            Solid("DoorTrigger", door.transform, new Vector3(-3, 1.5f, -3), new Vector3(1.2f, 3, 1.2f), "DoorTrigger").GetComponent<Collider>().isTrigger = true;

            var clouds = Obj("Clouds");
            // Each cloud's x is z / 10 in integer division, giving -30, 30 and 79, all at a height
            // of 60.
            foreach (var z in new[] { -300, 300, 790 }) Obj("Cloud", clouds.transform, new Vector3(z / 10, 60, z)).AddComponent<SkyEngine>();
        }
    }

    /// <summary>What the HUD's animation shows in Unity: the bonus offer while Bonus holds, the death screen while Die
    /// holds, and the bonus button from TimeRdy until the bonus is offered again.</summary>
    public class HudAnimation : MonoBehaviour
    {
        public Animator anim;
        public GameObject offer, death, bonusButton;

        /// <summary>
        /// Runs every frame. A TimeRdy trigger is consumed at most once, since Remove reports
        /// whether it was present, and shows the bonus button. A set Bonus flag then hides the
        /// button again, so when both arrive in one frame the button stays hidden. A flag that was
        /// never set counts as off.
        /// </summary>
        void Update()
        {
            bool Holds(string name) => anim.bools.TryGetValue(name, out var on) && on;
            if (anim.triggers.Remove("TimeRdy")) bonusButton.SetActive(true);
            if (Holds("Bonus")) bonusButton.SetActive(false);
            offer.SetActive(Holds("Bonus"));
            death.SetActive(Holds("Die"));
        }
    }

    /// <summary>A UI object that another lies over (CookCover over Cook): while the cover is active, a touch there reaches the cover.</summary>
    public class CoveredBy : MonoBehaviour
    {
        /// <summary>
        /// Read by the interpreter's Tap. A null cover, or one not active in the hierarchy, leaves
        /// the tap on this object.
        /// </summary>
        public GameObject cover;
    }
}
