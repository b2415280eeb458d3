using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The rules the kit rests on: what stacks, what each slot takes, what a recipe needs.</summary>
    public class KitRules
    {
        static Play BonusOfMetalAndMeat()
        {
            var play = new Play(1, 3);
            play.Run("wait 3", "tap YesBonus", "tap Close", "tap Bag");
            return play;
        }

        [Fact]
        public void MaterialsStackInOneSlotWhileMeatTakesTheNextFreeSlots()
        {
            var play = BonusOfMetalAndMeat();
            Assert.StartsWith("axe x 1, pick x 1, metall x 4, raw meat x 1, raw meat x 1, raw meat x 1, raw meat x 1, raw meat x 1, -", play.Items);
            play.Run("drag slot0.0 slot4.4", "tap Close", "tap YesBonus", "tap Close");
            Assert.Equal("wood x 3, pick x 1, metall x 4, " + string.Concat(Enumerable.Repeat("raw meat x 1, ", 9))
                + string.Concat(Enumerable.Repeat("-, ", 12)) + "axe x 1", play.Items);
        }

        [Fact]
        public void EachEquipmentSlotRefusesAnotherTypeAndEachRecipeEveryMissingCost()
        {
            var play = BonusOfMetalAndMeat();
            var before = play.Items;
            foreach (var slot in new[] { "HeadSlot", "OffHandSlot", "WeaponSlot", "ShoesSlot", "AmmoSlot", "ChestSlot", "LegsSlot", "ArmsSlot" })
            {
                play.Run($"drag slot0.2 {slot}");
                Assert.Contains("item=-", play.Run("show " + slot));
            }
            play.Run("drag slot0.3 WeaponSlot", "drag slot0.0 HeadSlot");
            Assert.Equal(before, play.Items);
            foreach (var recipe in new[] { "torch", "base", "simple sword", "glass boots" })
            {
                play.Run("tap CraftTab", "tap Make " + recipe, "wait 5.1");
                Assert.Contains("not in the scene", play.Run("show MakingBar"));
                play.Run("tap InventoryTab");
                Assert.Equal(before, play.Items);
            }
        }
    }
}
