using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The island's world: gathering, hunting, beasts, building, doors, ship, cooking, drop, ambient.</summary>
    public class IslandTests
    {
        static float Distance(float[] a, float[] b) => (float)System.Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[2] - b[2]) * (a[2] - b[2]));

        [Fact]
        public void CookingNeedsABurningBonfireUnderfoot()
        {
            var play = Play.Loaded(1, (12, 1), (5, 1), (5, 1));
            play.Run("wait 1");
            play.Hold("bonfire");
            play.Look(180, 30);
            play.Run("tap Attack", "wait 0.1");
            Assert.Contains("bonfire(Clone)/Fire", play.Run("show bonfire(Clone)"));
            Assert.Contains("CookCover ", play.Run("show CookCover"));
            Assert.DoesNotContain("MakingBar/", play.Run("tap Cook", "show MakingBar"));
            play.Walk(0, -2.4);
            Assert.Contains("not in the scene", play.Run("show CookCover"));
            play.Walk(0, 2);
            Assert.Contains("CookCover ", play.Run("show CookCover"));
            play.Walk(0, -2.4);
            play.Run("tap Cook", "tap Cook");
            Assert.Single(Regex.Matches(play.Items, "raw meat"));
            Assert.DoesNotContain("grilled meat", play.Run("wait 4.9", "show Inventory"));
            Assert.Contains("grilled meat x 1", play.Run("wait 0.2", "show Inventory"));
            var food = play.Run("show Food");
            Assert.NotEqual(food, play.Run("wait 3", "show Food"));
        }

        [Fact]
        public void GatheringTakesTheRightToolCloseEnough()
        {
            var play = new Play(1);
            play.Hold("axe", "WeaponSlot");
            Assert.Contains("Animator Axe", play.Run("show Hands"));
            play.Look(90, 0);
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Rock", "resHealth"));
            play.Look(0, 0);
            play.Run("axis Vertical -1", "wait 0.1", "axis Vertical 0", "tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Tree", "resHealth"));
            play.Run("axis Vertical 1", "wait 0.1", "axis Vertical 0", "tap Attack", "wait 0.2");
            Assert.Equal(75, play.Field("Tree", "resHealth"));
            Assert.Contains("ProgressBar/Progress", play.Run("show ProgressBar"));
            Assert.Contains("not in the scene", play.Run("wait 3", "show ProgressBar"));
            var yields = play.Field("Tree", "resCount");
            play.Run("tap Attack", "wait 0.2", "tap Attack", "wait 0.2", "tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Tree", "resHealth"));
            Assert.Equal(yields - 1, play.Field("Tree", "resCount"));
            Assert.Matches("wood x [1-4]", play.Items);
            for (int hit = 0; hit < 30 && !play.Run("show Tree").StartsWith("Tree (0.00, 1.50, 2.20)") == false; hit++) play.Run("tap Attack", "wait 0.2");
            Assert.DoesNotContain("Tree (0.00, 1.50, 2.20)", play.Run("show Tree"));
            var wood = int.Parse(play.Read("Inventory", @"wood x (\d+)"));
            Assert.InRange(wood, yields, 4 * yields);
            play.Hold("pick", "WeaponSlot");
            foreach (var (yaw, rock, gives) in new[] { (90, "Rock", "stone"), (270, "Ore", "metall") })
            {
                play.Look(yaw, 0);
                for (int hit = 0; hit < 4; hit++) play.Run("tap Attack", "wait 0.2");
                Assert.Matches(gives + " x [1-4]", play.Items);
            }
        }

        [Fact]
        public void BeastsKilledByHandGiveMeatWhenLooted()
        {
            var play = new Play(1);
            play.Run("wait 1");
            for (int hit = 0; hit < 5; hit++)
            {
                play.Aim("Boar");
                play.Run("tap Attack", "wait 0.3");
            }
            Assert.Equal(0, play.Field("Boar", "currHp"));
            Assert.Contains("deadTrigger=True", play.Run("show Boar"));
            Assert.Contains("Loot ", play.Run("show Loot"));
            play.Run("tap Loot", "wait 0.1");
            Assert.Matches(@"^axe x 1, pick x 1, raw meat x 1, (raw meat x 1, ){0,2}-", play.Items);
            Assert.Contains("not in the scene", play.Run("show Boar"));
        }

        [Fact]
        public void BowShotsUseArrowsAndFlyWhereThePlayerLooks()
        {
            var play = Play.Loaded(1, (6, 1), (14, 10));
            play.Run("wait 1", "tap Bag", $"drag {play.Slot("bow")} WeaponSlot", $"drag {play.Slot("arrows")} AmmoSlot", "tap Close", "wait 1");
            Assert.Contains("Animator Bow", play.Run("show Hands"));
            play.Aim("Boar");
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(70, play.Field("Boar", "currHp"));
            Assert.Contains("not in the scene", play.Run("show Arrow(Clone)"));
            Assert.Equal("9", play.Read("AmoText", "\"(\\d+)\""));
            play.Look(0, 0);
            play.Run("tap Attack", "wait 0.1");
            Assert.Contains("Arrow(Clone) (0.00, 1.40, 1.70)", play.Run("show Arrow(Clone)"));
            Assert.Contains("Arrow(Clone) ", play.Run("wait 14.5", "show Arrow(Clone)"));
            Assert.Contains("not in the scene", play.Run("wait 1", "show Arrow(Clone)"));
            play.Look(20, 0);
            play.Run("tap Attack", "wait 0.3");
            var flying = play.Vector("Arrow(Clone)");
            Assert.InRange(flying[0] / flying[2], 0.33, 0.4);
            Assert.InRange(flying[2], 20, 40);
            Assert.Contains("not in the scene", play.Run("wait 1.5", "show Arrow(Clone)"));
            Assert.Contains("Count (0.00, 0.00, 0.00) Untagged | Text \"7\"", play.Run("tap Bag", "show AmmoSlot", "tap Close", "wait 1"));
            for (int shot = 0; shot < 7; shot++) play.Run("tap Attack");
            Assert.Equal("0", play.Read("AmoText", "\"(\\d+)\""));
            var slot = play.Run("tap Bag", "show AmmoSlot");
            Assert.Contains("AmmoSlot (0.00, 0.00, 0.00) Untagged | Image active_icon_field fill 1.00 | CharacterSlot index=4 item=-", slot);
            Assert.Contains("Count (0.00, 0.00, 0.00) Untagged | Text \"\"", slot);
        }

        /// <summary>Walks toward the beast until it starts to run (from or at the player).</summary>
        static void Approach(Play play, string beast)
        {
            for (int step = 0; step < 100 && !play.Run("show " + beast).Contains("Run=True"); step++)
            {
                play.Aim(beast);
                play.Run("axis Vertical 1", "wait 0.2", "axis Vertical 0");
            }
        }

        [Fact]
        public void BeastsFleeOrHuntThePlayer()
        {
            var play = new Play(1);
            play.Run("wait 1");
            Approach(play, "Deer");
            float[] running = play.Vector("Deer"), ran = play.Vector("Deer");
            Assert.InRange(Distance(running, ran), 0.09, 0.11);
            Approach(play, "Wolf");
            Assert.InRange(Distance(play.Vector("Wolf"), play.Vector("Player")), 5, 15);
            var damage = play.Field("Wolf", "Damage");
            Assert.InRange(damage, 9, 16);
            int Hp(Play of) => int.Parse(of.Read("HP", @"HP: (\d+)"));
            var hp = Hp(play);
            play.Run("wait 5");
            Assert.InRange(hp - Hp(play), damage - 1, 3 * damage + 1);
            var hunt = new Play(1);
            hunt.Run("wait 1");
            Approach(hunt, "Wolf(Clone)");
            hunt.Run("wait 2");
            hunt.Aim("Wolf(Clone)");
            hunt.Run("tap Attack", "wait 0.3");
            Assert.InRange(hunt.Field("Wolf(Clone)", "currHp"), 1, 99);
            hp = Hp(hunt);
            hunt.Run("wait 2.6");
            Assert.InRange(hp - Hp(hunt), 0, 2 * hunt.Field("Wolf(Clone)", "Damage") + 1);
        }

        [Fact]
        public void BeastsHidePast150MetresAndGoPast350()
        {
            var play = new Play(1);
            play.Run("wait 1");
            play.Sail(180, 0);
            float Away() => Distance(play.Vector("Deer"), play.Vector("Player"));
            for (int s = 0; s < 100 && Away() < 152; s++) play.Run("wait 1");
            Assert.Contains("Renderer (disabled)", play.Run("wait 0.1", "show Deer"));
            for (int s = 0; s < 200 && Away() < 352; s++) play.Run("wait 0.5");
            Assert.Contains("not in the scene", play.Run("wait 0.1", "show Deer"));
        }

        [Fact]
        public void SpawnerKeepsItsBeastsAwayAndCSpawnsOneMore()
        {
            var play = new Play(1);
            play.Run("wait 1");
            Assert.Equal(6, play.Field("Spawner", "beastCount"));
            var spawned = Regex.Matches(play.Run("show Deer(Clone)", "show Boar(Clone)", "show Wolf(Clone)"), @"^\w+\(Clone\) \((\S+), \S+, (\S+)\)", RegexOptions.Multiline);
            Assert.True(spawned.Count == 3, "three beasts were spawned");
            foreach (Match m in spawned)
                Assert.True(Distance(new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), 0, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) }, new float[3]) > 25);
            for (int press = 0; press < 20 && play.Field("Spawner", "beastCount") == 6; press++) play.Run("key C");
            Assert.Equal(7, play.Field("Spawner", "beastCount"));
            play.Run("wait 1");
            Assert.Equal(7, play.Field("Spawner", "beastCount"));
        }

        [Fact]
        public void BuildingPlacesPreviewsCancelsDestroysAndLightsBonfires()
        {
            var play = Play.Loaded(1, (17, 2), (12, 1));
            play.Run("wait 1");
            play.Hold("base");
            Assert.Contains("red | Button (disabled)", play.Run("show Attack"));
            play.Look(180, 30);
            Assert.Contains("green | Button enabled", play.Run("show Attack"));
            Assert.Contains("base(Clone) (-0.00, 0.00, -2.42)", play.Run("show base(Clone)"));
            play.Run("tap Attack", "wait 0.1");
            Assert.Contains("item=base x 1", play.Run("show OffHandSlot"));
            Assert.Contains("Destroy ", play.Run("show Destroy"));
            play.Run("tap Bag", "tap Close", "wait 1", "tap Jump");
            Assert.Contains("item=-", play.Run("show OffHandSlot"));
            Assert.Contains("base x 1", play.Items);
            Assert.Single(Regex.Matches(play.Run("show base(Clone)"), @"^base\(Clone\) ", RegexOptions.Multiline));
            play.Run("tap Destroy", "wait 0.1");
            Assert.Contains("not in the scene", play.Run("show base(Clone)"));
            play.Hold("bonfire");
            Assert.DoesNotContain("bonfire(Clone)/Fire", play.Run("show bonfire(Clone)"));
            play.Run("tap Attack", "wait 0.1");
            Assert.Contains("bonfire(Clone)/Fire", play.Run("show bonfire(Clone)"));
        }

        [Fact]
        public void DoorsOpenAndClose()
        {
            var play = new Play(1);
            play.Run("wait 1");
            play.Look(225, 0);
            Assert.Contains("Image b_door_opened", play.Run("show Door"));
            play.Run("tap Door");
            Assert.Contains("Open=True | Door open=True", play.Run("show HouseDoor"));
            Assert.Contains("Image b_door_locked", play.Run("show Door"));
            play.Run("tap Door");
            Assert.Contains("Open=False | Door open=False", play.Run("show HouseDoor"));
            play.Look(0, 0);
            play.Run("axis Vertical 1", "wait 2", "axis Vertical 0");
            Assert.Contains("Player (0.00, 1.00, 1.20)", play.Run("show Player"));
        }

        [Fact]
        public void RaftAndShipAreBoardedSteeredAndLeft()
        {
            var play = new Play(1);
            play.Run("wait 1");
            play.Look(180, 0);
            Assert.Contains("Image b_board", play.Run("show Board"));
            play.Look(200, 0);
            Assert.Contains("not in the scene", play.Run("show Board"));
            play.Look(180, 0);
            play.Run("tap Board");
            Assert.Matches(@"Raft/Player \(0\.00, 1\.00, -10\.0\d\)", play.Run("show Raft"));
            Assert.Contains("not in the scene", play.Run("show Walls"));
            play.Run("axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.True(play.Vector("Raft")[2] < -10.5);
            play.Run("axis Horizontal 1", "wait 3.6", "axis Horizontal 0", "axis Vertical 1", "wait 2", "axis Vertical 0");
            Assert.InRange(play.Vector("Raft")[2], -22, -19);
            for (int pitch = 0; pitch < 30 && !play.Run("show Board").Contains("b_disembark"); pitch++) play.Look(0, pitch);
            Assert.Contains("Image b_disembark", play.Run("show Board"));
            var down = play.Vector("MainCamera", "turned ")[0];
            play.Look(0, -20);
            Assert.Contains("not in the scene", play.Run("show Board"));
            play.Look(0, down);
            play.Run("tap Board");
            Assert.InRange(play.Vector("Player")[2], -6, 0);
            Assert.Contains("Walls/ShoreSouth", play.Run("show Walls"));
            play.Walk(25, -3);
            play.Look(180, 0);
            play.Run("tap Board");
            Assert.Contains("Ship/Player (25.00, 7.00, -25.00)", play.Run("show Ship"));
            var close = Play.Loaded(1, (32, 1)); // a raft built just behind the wall: Board's own look starts inside it
            close.Run("wait 1");
            close.Walk(8, -3);
            close.Hold("raft");
            close.Look(180, 17.1);
            Assert.Contains("Image b_board", close.Run("wait 0.1", "tap Attack", "wait 0.1", "show Board"));
            Assert.Contains("Walls/ShoreSouth", close.Run("tap Board", "show Walls"));
        }

        [Fact]
        public void DroppingAnItemPutsItsModelAtThePlayer()
        {
            var play = new Play(1);
            play.Run("wait 1", "tap Bag");
            Assert.Contains("pick(Clone) (0.00, 1.00, 0.00)", play.Run("drag slot0.1 DropBox", "show pick(Clone)"));
            Assert.DoesNotContain("pick", play.Items);
        }

        [Fact]
        public void CloudsWaterAndCompassMove()
        {
            var play = new Play(1);
            play.Run("wait 5");
            var clouds = play.Run("show Clouds");
            Assert.Matches(@"Clouds/Cloud \(-30\.00, 60\.00, -2[89]\d\.\d\d\)", clouds);
            Assert.Matches(@"Clouds/Cloud \(79\.00, 60\.00, -3\d\d\.\d\d\)", clouds);
            float Water() => float.Parse(play.Read("Sea", @"offset \((\S+),"), CultureInfo.InvariantCulture);
            var water = Water();
            play.Run("wait 1");
            Assert.InRange(Water() - water, 0.09, 0.12);
            play.Look(90, 0);
            Assert.Contains("Compass (0.00, 0.00, 0.00) Untagged turned (0.00, 90.00, 0.00)", play.Run("show Compass"));
        }

        [Fact]
        public void TheTestButtonRunsTheAttackEvent()
        {
            var play = new Play(1);
            play.Run("wait 1");
            play.Hold("axe", "WeaponSlot");
            Assert.Contains("kek", play.Run("tap test"));
            Assert.Equal(75, play.Field("Tree", "resHealth"));
        }
    }
}
