/*
 * Plays scene 1 through the Play helper and checks each part of the player's kit by reading back
 * what the interpreter prints. Tests that need items begin from a prepared save through
 * Play.Loaded, and the rest start fresh with seed 1. Time passes only through wait lines, so a
 * boundary is checked with one wait just short of it and a small one past it.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The player's own kit on the island: vitals, bonus, bag, equipment, crafting, map, pause, save and load.</summary>
    public class KitTests
    {
        /// <summary>
        /// Reads a vital's value from its label, so "Food" becomes the pattern "Food: (\d+)"; Read
        /// fails the test before int.Parse runs if the label lacks it.
        /// </summary>
        static int Number(Play play, string name) => int.Parse(play.Read(name, name + @": (\d+)"));

        [Fact]
        public void FoodFallsThenHealthAndDeathOffersContinueOrMenu()
        {
            var play = new Play(1);
            play.Run("wait 30");
            Assert.Equal(89, Number(play, "Food"));
            // By 181 seconds the three-minute ad has paused the game, so Close is needed for the
            // next 130 seconds to count; 311 seconds in all empty Food.
            play.Run("wait 151", "tap Close", "wait 130");
            Assert.Equal(0, Number(play, "Food"));
            Assert.InRange(Number(play, "HP"), 84, 92);
            play.Run("wait 100");
            Assert.Equal(0, Number(play, "HP"));
            Assert.Contains("Die=True", play.Run("show mainCanvas"));
            play.Run("axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.Equal("(0.00, 1.00, 0.00)", play.Read("Player", @"^Player (\S+ \S+ \S+)"));
            // Continue plays a rewarded video, refills HP and Food to 100 and leaves the pause
            // layer up until Close.
            Assert.Contains("Ad: rewardedVideo", play.Run("tap Continue"));
            Assert.Equal(100, Number(play, "HP"));
            Assert.Equal(100, Number(play, "Food"));
            Assert.Contains("PauseLayer ", play.Run("show PauseLayer"));
            play.Run("tap Close", "wait 1");
            Assert.Contains("Die=False", play.Run("show mainCanvas"));
            Assert.Contains("nothing to touch", play.Run("tap ResNo", "tap Continue"));
            play.Run("wait 400", "tap ResNo", "wait 0.1");
            Assert.Contains("Menu/NewGame", play.Run("show Menu"));
        }

        [Fact]
        public void StartBonusGivesResourcesOrStartsItsTimer()
        {
            var play = new Play(1);
            Assert.DoesNotContain("Bonus=True", play.Run("wait 2.9", "show mainCanvas"));
            Assert.Contains("Bonus=True", play.Run("wait 0.2", "show mainCanvas"));
            Assert.Contains("nothing to touch", play.Run("tap TakeBonus"));
            Assert.Contains("Ad: rewardedVideo", play.Run("tap YesBonus"));
            Assert.Contains("nothing to touch", play.Run("tap YesBonus"));
            // Seed 1 fixes the bonus, but the pattern takes either outcome: two material stacks of
            // 3 to 5 each, or one such stack followed by three to five single raw meat slots.
            Assert.Matches(@"^axe x 1, pick x 1, (wood|stone|metall) x [3-5], ((wood|stone|metall) x [3-5]|raw meat x 1(, raw meat x 1){2,4}), -", play.Items);
            Assert.Contains("Coins\t100", File.ReadAllText(UnityEngine.PlayerPrefs.File));
            Assert.Contains("PauseLayer ", play.Run("show PauseLayer"));
            Assert.Contains("Bonus=False", play.Run("tap Close", "show mainCanvas"));
            // The timer started by Close runs out between 29.5 and 30.1 seconds, after which
            // TakeBonus offers the bonus again.
            Assert.Contains("Timer ", play.Run("wait 29.5", "show Timer"));
            Assert.Contains("not in the scene", play.Run("wait 0.6", "show Timer"));
            Assert.Contains("TakeBonus ", play.Run("show TakeBonus"));
            Assert.Contains("Bonus=True", play.Run("tap TakeBonus", "show mainCanvas"));
            var no = play.Run("tap NoBonus", "show mainCanvas", "show Timer");
            Assert.Contains("Bonus=False", no);
            Assert.Contains("not in the scene", play.Run("show TakeBonus"));
            Assert.Contains("Timer ", no);
            // Unlike accepting, declining leaves no children of the pause layer printed.
            Assert.DoesNotContain("PauseLayer/", play.Run("show PauseLayer"));
        }

        [Fact]
        public void BagPausesShowsSlotsAndMovesItems()
        {
            var play = new Play(1);
            Assert.Contains("ItemPopup(Clone)", play.Run("show mainCanvas"));
            Assert.DoesNotContain("ItemPopup(Clone)", play.Run("wait 1", "show mainCanvas"));
            var food = Number(play, "Food");
            // The bag pauses the game: five seconds inside cost no Food, while the three seconds
            // after Close cost one point.
            var bag = play.Run("tap Bag", "wait 5", "show BagPanel");
            Assert.Contains("BagPanel (0.00, 0.00, 0.00) Untagged | Canvas enabled", bag);
            Assert.Equal(25, Regex.Matches(bag, @"/slot\d\.\d ").Count);
            Assert.Equal(food, Number(play, "Food"));
            var tip = play.Run("tap slot0.1", "show Tooltip");
            Assert.Contains("Text \"pick\"", tip);
            Assert.Contains("Text \"Just a pick. Good for mining stone and metals\"", tip);
            // Dropping on an empty slot moves the item, so the axe goes from index 0 to slot2.2,
            // index 12; dropping on a filled slot swaps the two.
            play.Run("drag slot0.0 slot2.2");
            Assert.StartsWith("-, pick x 1, -, -, -, -, -, -, -, -, -, -, axe x 1, -", play.Items);
            play.Run("drag slot0.1 slot2.2");
            Assert.StartsWith("-, axe x 1, -, -, -, -, -, -, -, -, -, -, pick x 1, -", play.Items);
            play.Run("drag slot0.0", "drag slot0.1");
            Assert.StartsWith("-, axe x 1, -, -, -, -, -, -, -, -, -, -, pick x 1, -", play.Items);
            Assert.Contains("Canvas (disabled)", play.Run("tap Close", "wait 3", "show BagPanel"));
            Assert.Equal(food - 1, Number(play, "Food"));
        }

        [Fact]
        public void EquipmentTakesItsTypeStacksAmmoAndPutsTheWeaponInHand()
        {
            var play = Play.Loaded(1, (14, 10), (1, 10), (37, 1), (5, 1));
            Assert.StartsWith("arrows x 10, wood x 10, simple gloves x 1, raw meat x 1, axe x 1, pick x 1, -", play.Items);
            // Ten arrows go into AmmoSlot; ten more, crafted from all ten wood, land in the freed
            // first slot and stack onto it, so AmmoSlot counts 20.
            play.Run("wait 1", "tap Bag", "drag slot0.0 AmmoSlot", "tap CraftTab", "tap Make arrows", "wait 5.1", "tap InventoryTab", "drag slot0.0 AmmoSlot");
            Assert.Contains("AmmoSlot/Count (0.00, 0.00, 0.00) Untagged | Text \"20\"", play.Run("tap Close", "tap Bag", "show AmmoSlot"));
            // slot1.0 is index 5, the pick, which HeadSlot refuses, so it stays while the axe and
            // gloves leave the bag.
            play.Run("drag slot0.4 WeaponSlot", "drag slot1.0 HeadSlot", "drag slot0.2 ArmsSlot");
            Assert.Contains("item=axe x 1", play.Run("show WeaponSlot"));
            Assert.Contains("item=-", play.Run("show HeadSlot"));
            Assert.StartsWith("-, -, -, raw meat x 1, -, pick x 1, -", play.Items);
            // Dropping the pick on the filled WeaponSlot swaps them, the axe returning to the
            // first free slot.
            play.Run("drag slot1.0 WeaponSlot");
            Assert.Contains("item=pick x 1", play.Run("show WeaponSlot"));
            Assert.StartsWith("axe x 1, -, -, raw meat x 1, -, -, -", play.Items);
            play.Run("tap Close", "wait 1");
            Assert.Equal(1, Number(play, "Arm"));
            Assert.Contains("Animator Axe", play.Run("show Hands"));
            // Tapping each equipment slot returns its item to the next free bag slot in tap order;
            // then the axe at index 0 is trashed.
            play.Run("tap Bag", "tap ArmsSlot", "tap WeaponSlot", "tap AmmoSlot", "drag slot0.0 TrashSlot");
            Assert.StartsWith("-, simple gloves x 1, pick x 1, raw meat x 1, arrows x 20, -", play.Items);
            play.Run("tap Close", "wait 1");
            Assert.Equal(0, Number(play, "Arm"));
            Assert.Contains("Animator Hands", play.Run("show Hands"));
            play.Run("wait 60");
            var food = Number(play, "Food");
            Assert.Contains("Count (0.00, 0.00, 0.00) Untagged | Text \"\"", play.Run("tap Bag", "show AmmoSlot"));
            play.Run("drag slot0.3 HeadSlot");
            // Dropping raw meat on HeadSlot eats it rather than equipping it, adding 20 Food.
            Assert.Equal(food + 20, Number(play, "Food"));
            Assert.DoesNotContain("raw meat", play.Items);
        }

        [Fact]
        public void CraftingFillsTheBarThenTakesTheCostsAndAddsTheItem()
        {
            var play = Play.Loaded(1, (1, 4), (3, 4));
            play.Run("wait 1", "tap Bag", "tap CraftTab", "tap Make simple sword");
            Assert.Contains("not in the scene", play.Run("show MakingBar"));
            // The torch tap while the bonfire bar fills starts nothing: only one bonfire is made.
            play.Run("tap Make bonfire", "tap Make torch", "wait 2.5");
            // About halfway through the bar the fill reads 0.4 or 0.5.
            Assert.Matches(@"MakingBar/Progress .*fill 0\.(4|5)", play.Run("show MakingBar"));
            play.Run("wait 2.6", "tap InventoryTab");
            Assert.StartsWith("wood x 2, stone x 2, axe x 1, pick x 1, bonfire x 1, -", play.Items);
            // Moving the stone to slot1.0 and the axe into its place mid-craft still lets the
            // costs be taken wherever they lie, and the new bonfire stacks to 2.
            play.Run("tap CraftTab", "tap Make bonfire", "tap InventoryTab", "drag slot0.1 slot1.0", "drag slot0.2 slot0.1", "wait 5.1");
            Assert.StartsWith("-, axe x 1, -, pick x 1, bonfire x 2, -, -", play.Items);
            Assert.Contains("not in the scene", play.Run("tap CraftTab", "show Make grilled meat"));
        }

        [Fact]
        public void MapShowsTheIslandThePlayerIsOnWithTheMarker()
        {
            var play = new Play(1);
            var map = play.Run("wait 1", "tap Map", "show Map1");
            Assert.Contains("posX=0.4 posY=0.5", map);
            Assert.Contains("Map1/Marker (-31.50, 15.00, 0.00) Untagged |", map);
            Assert.Contains("not in the scene", play.Run("show Map2"));
            play.Run("tap Close", "axis Mouse X 90", "axis Mouse X 0", "tap Map");
            Assert.Contains("Marker (-31.50, 15.00, 0.00) Untagged turned (0.00, 0.00, 270.00)", play.Run("show Map1"));
            play.Run("tap Close");
            // Sailing 90 degrees off south for 50 seconds takes the player to the island Map2
            // shows.
            play.Sail(90, 50);
            play.Run("axis Vertical 0", "tap Map");
            Assert.Contains("not in the scene", play.Run("show Map1"));
            Assert.Contains("Map2/Marker", play.Run("show Map2"));
        }

        [Fact]
        public void PauseCancelsBuildingAndSaveAndLoadWorldGoBackToTheSave()
        {
            var play = Play.Loaded(1, (12, 1));
            // A bonfire on the off hand shows a placement copy in the world.
            play.Run("wait 1", "tap Bag", "drag slot0.0 OffHandSlot", "tap Close");
            Assert.Contains("bonfire(Clone) ", play.Run("show bonfire(Clone)"));
            // Pause removes the copy and keeps the bonfire in the bag, and while paused Food does
            // not fall.
            play.Run("tap Pause");
            Assert.Contains("not in the scene", play.Run("show bonfire(Clone)"));
            Assert.Contains("bonfire x 1", play.Items);
            var food = Number(play, "Food");
            play.Run("wait 5");
            Assert.Equal(food, Number(play, "Food"));
            play.Run("tap Close");
            // Facing 45 degrees, one second of walking moves the player from (0, 1, 0) to (2.88,
            // 1, 2.88), about 4.07 units.
            play.Look(45, 0);
            play.Run("axis Vertical 1", "wait 1", "axis Vertical 0", "tap Pause", "tap Save");
            Assert.Contains("SaveLock/SaveYes", play.Run("show SaveLock"));
            // After saving, the axe is trashed and the player walks on; Load brings back both the
            // saved spot and the axe.
            play.Run("tap SaveYes", "tap Close", "tap Bag", "drag slot0.1 TrashSlot", "tap Close", "axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.Equal("5.77, 1.00, 5.77", play.Read("Player", @"^Player \((\S+ \S+ \S+)\)"));
            play.Run("tap Pause", "tap Load", "wait 0.1");
            Assert.Equal("2.88, 1.00, 2.88", play.Read("Player", @"^Player \((\S+ \S+ \S+)\)"));
            Assert.StartsWith("bonfire x 1, axe x 1, pick x 1, -", play.Items);
            play.Run("tap Pause", "tap Menu", "wait 0.1");
            Assert.Contains("Menu/NewGame", play.Run("show Menu"));
        }

        [Fact]
        public void LoadGameInALaterRunBringsBackInventoryEquipmentBuildingsAndPlace()
        {
            var play = Play.Loaded(1, (12, 3), (1, 2));
            // The bonfire stack goes on the off hand and the axe into WeaponSlot.
            play.Run("wait 1", "tap Bag", "drag slot0.0 OffHandSlot", "drag slot0.2 WeaponSlot", "tap Close");
            // Turned 135 degrees and looking 30 down, Attack places one bonfire, so two remain.
            play.Run("axis Mouse X 135", "axis Mouse X 0", "axis Mouse Y -30", "axis Mouse Y 0", "tap Attack", "wait 1");
            var fire = play.Read("bonfire(Clone)", @"^bonfire\(Clone\) (\S+ \S+ \S+)");
            play.Run("axis Vertical 1", "wait 1", "axis Vertical 0", "tap Pause", "tap Save", "tap SaveYes");
            var place = play.Read("Player", @"^Player (\S+ \S+ \S+)");
            // fresh: false keeps the prefs file, so the menu of this new run can load the save.
            var later = new Play(0, 1, fresh: false);
            later.Run("tap LoadGame", "wait 1");
            Assert.Equal(place, later.Read("Player", @"^Player (\S+ \S+ \S+)"));
            Assert.StartsWith("wood x 2, pick x 1, bonfire x 2, axe x 1, -", later.Items);
            // The placed bonfire is restored at the same spot, with its Fire child.
            Assert.Equal(fire, later.Read("bonfire(Clone)", @"^bonfire\(Clone\) (\S+ \S+ \S+)"));
            Assert.Contains("bonfire(Clone)/Fire", later.Run("show bonfire(Clone)"));
        }

        [Fact]
        public void ThreeMinutesIntoAGameTheGamePausesForAnAd()
        {
            var play = new Play(1);
            // The ad comes between 179.9 and 180.1 seconds and pauses the game.
            Assert.DoesNotContain("Ad: video", play.Run("wait 179.9"));
            Assert.Contains("Ad: video", play.Run("wait 0.2"));
            Assert.Contains("PauseLayer/Close", play.Run("show PauseLayer"));
        }
    }
}
