using System;
using Xunit;

namespace Tests
{
    /// <summary>The rules the island's jobs rest on: hits, beast types, ammo, where a building may stand.</summary>
    public class IslandRules
    {
        [Fact]
        public void MeleeHitsNeedTheRightToolAndReach()
        {
            var play = new Play(1);
            play.Run("wait 1");
            play.Hold("pick", "WeaponSlot");
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Tree", "resHealth"));
            play.Hold("axe", "WeaponSlot");
            play.Look(270, 0);
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Ore", "resHealth"));
            play.Aim("Deer");
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(100, play.Field("Deer", "currHp"));
            play.Aim("Boar");
            play.Run("tap Attack", "wait 0.2");
            Assert.Equal(75, play.Field("Boar", "currHp"));
        }

        [Fact]
        public void BoarsFightOnlyWhenHurtWithTheirOwnDamage()
        {
            var play = new Play(1);
            play.Run("wait 1");
            var damage = play.Field("Boar", "Damage");
            Assert.InRange(damage, 6, 12);
            Assert.InRange(play.Field("Deer", "Damage"), 9, 16);
            var boar = play.Vector("Boar");
            play.Walk(boar[0] + 1.5, boar[2]);
            play.Run("wait 2");
            Assert.Contains("HP: 100", play.Run("show HP"));
            play.Aim("Boar");
            play.Run("tap Attack", "wait 1");
            Assert.Contains("HP: " + (int)(100 - damage), play.Run("show HP"));
        }

        [Fact]
        public void ShotsNeedTheirOwnAmmoAndTheCrossbowShootsLate()
        {
            var play = Play.Loaded(1, (8, 1), (15, 10), (6, 1));
            play.Run("wait 1", "tap Bag", $"drag {play.Slot("bow")} WeaponSlot", $"drag {play.Slot("bolts")} AmmoSlot", "tap Close", "wait 1", "tap Attack", "wait 1");
            Assert.Contains("not in the scene", play.Run("show Arrow(Clone)"));
            Assert.Contains("item=bolts x 10", play.Run("show AmmoSlot"));
            play.Hold("crossbow", "WeaponSlot");
            play.Run("tap Attack", "wait 0.6");
            Assert.Equal("9", play.Read("AmoText", "\"(\\d+)\""));
            Assert.Contains("not in the scene", play.Run("show Arrow(Clone)"));
            Assert.Contains("Arrow(Clone) ", play.Run("wait 0.2", "show Arrow(Clone)"));
            play.Run("tap Bag", "tap AmmoSlot", "tap Close", "wait 1", "tap Attack", "wait 1");
            Assert.Equal("9", play.Read("AmoText", "\"(\\d+)\""));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.Run("show Arrow(Clone)"), "^Arrow", System.Text.RegularExpressions.RegexOptions.Multiline));
        }

        [Fact]
        public void BuildPreviewSnapsWhereEachPieceMayStand()
        {
            var play = Play.Loaded(1, (17, 2), (18, 1), (20, 1), (21, 1), (22, 1), (32, 1));
            string Build() => play.Run("wait 0.1", "show Attack", "tap Attack", "wait 0.1");
            play.Run("wait 1");
            play.Walk(-30, 30);
            play.Hold("base");
            play.Look(180, 30);
            Assert.Contains("green", Build());
            var first = play.Vector("base(Clone)");
            play.Run("tap Bag", "tap Close", "wait 1");
            play.Aim("base(Clone)/BaseAdd3");
            Assert.Contains("green", Build());
            Assert.Contains(FormattableString.Invariant($"base(Clone) ({first[0] + 4:0.00}, 0.00, {first[2]:0.00})"), play.Run("show base(Clone)"));
            foreach (var (item, snap) in new[] { ("wall", "base(Clone)/Base6"), ("wall with door", "base(Clone)/Base2"),
                ("door", "wall with door(Clone)/Door1"), ("roof", "wall(Clone)/Roof0") })
            {
                play.Hold(item);
                play.Look(0, 30);
                Assert.Contains("red | Button (disabled)", play.Run("show Attack"));
                play.Aim(snap);
                Assert.Contains("green", Build());
            }
            play.Aim("door(Clone)");
            Assert.Contains("Open=True", play.Run("tap Door", "show door(Clone)"));
            play.Hold("raft");
            Assert.Contains("red", play.Run("show Attack"));
            play.Walk(-20, 40);
            play.Walk(8, -3);
            play.Look(180, 20);
            Assert.Contains("green", Build());
            Assert.Matches(@"raft\(Clone\) \(8\.\d\d, -0\.10, -7\.\d\d\)", play.Run("show raft(Clone)"));
        }
    }
}
