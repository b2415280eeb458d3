/*
 * Loads scene 1 from a prepared save through Play.Loaded, drives the bag with typed lines, and
 * compares the printed slot list before and after each step to check what stacks, what each
 * equipment slot accepts and which recipes start.
 */
using Xunit;

namespace Tests
{
    /// <summary>The rules the kit rests on: what stacks, what each slot takes, what a recipe needs.</summary>
    public class KitRules
    {
        [Fact]
        public void MaterialsStackInOneSlotWhileMeatTakesTheNextFreeSlots()
        {
            var play = Play.Loaded(1, (1, 3), (5, 1), (5, 1), (5, 1), (3, 2));
            Assert.StartsWith("wood x 3, raw meat x 1, raw meat x 1, raw meat x 1, stone x 2, axe x 1, pick x 1, -", play.Items);
            // slot1.0 is index 5, the axe, and slot4.4 is the last of the 25 slots; the bonfire
            // then lands where the axe was, not in the slot the spent stone frees.
            play.Run("wait 1", "tap Bag", "drag slot1.0 slot4.4", "tap CraftTab", "tap Make bonfire", "wait 5.1", "tap InventoryTab");
            Assert.StartsWith("wood x 1, raw meat x 1, raw meat x 1, raw meat x 1, -, bonfire x 1, pick x 1, -", play.Items);
            Assert.EndsWith("-, axe x 1", play.Items);
        }

        [Fact]
        public void EachEquipmentSlotRefusesAnotherTypeAndEachRecipeEveryMissingCost()
        {
            var play = Play.Loaded(1, (1, 9), (3, 19), (2, 4), (5, 1));
            play.Run("wait 1", "tap Bag");
            var before = play.Items;
            foreach (var slot in new[] { "HeadSlot", "OffHandSlot", "WeaponSlot", "ShoesSlot", "AmmoSlot", "ChestSlot", "LegsSlot", "ArmsSlot" })
            {
                play.Run($"drag slot0.2 {slot}");
                Assert.Contains("item=-", play.Run("show " + slot));
            }
            play.Run("drag slot0.3 WeaponSlot", "drag slot0.4 HeadSlot");
            Assert.Equal(before, play.Items);
            foreach (var recipe in new[] { "arrows", "base", "simple sword" })
            {
                play.Run("tap CraftTab", "tap Make " + recipe, "wait 5.1");
                // No bar appears for any of the three recipes, so nothing is made or taken.
                Assert.Contains("not in the scene", play.Run("show MakingBar"));
                play.Run("tap InventoryTab");
                Assert.Equal(before, play.Items);
            }
        }
    }
}
