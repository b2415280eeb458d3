using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the game as a player does: the host's interpreter with typed lines, its output read back.</summary>
    public class Play
    {
        public Interpreter Game;
        readonly StringWriter output = new StringWriter();

        /// <summary>Each play starts with a fixed seed, and with no save unless it goes on from an earlier run.</summary>
        public Play(int scene, int seed = 1, bool fresh = true)
        {
            // Deleting the prefs file drops any save. The fixed seed makes random outcomes, such
            // as the start bonus, the same in every run.
            if (fresh) File.Delete(UnityEngine.PlayerPrefs.File);
            UnityEngine.Random.InitState(seed);
            Game = Capture(() => new Interpreter(scene));
        }

        /// <summary>Scene 1 loaded from the save of an earlier run whose bag holds these stacks (id, count).</summary>
        public static Play Loaded(int seed, params (int id, int count)[] items)
        {
            File.Delete(UnityEngine.PlayerPrefs.File);
            // Load=1 makes scene 1 read the items below as a save. The player starts at height 1,
            // which the position checks expect.
            UnityEngine.PlayerPrefs.SetInt("Load", 1);
            UnityEngine.PlayerPrefs.SetFloat("playerPos.y", 1);
            for (int i = 0; i < items.Length; i++)
            {
                UnityEngine.PlayerPrefs.SetInt("item_id" + i, items[i].id);
                UnityEngine.PlayerPrefs.SetInt("value_id" + i, items[i].count);
            }
            // Not fresh, or the prefs just written would be deleted.
            return new Play(1, seed, fresh: false);
        }

        /// <summary>The position (or, with "turned", the rotation) of the first object "show NAME" prints.</summary>
        public float[] Vector(string name, string what = "")
        {
            var m = Regex.Match(Run("show " + name), "^" + Regex.Escape(name) + @" .*?" + what + @"\((\S+), (\S+), (\S+)\)");
            // No match gives zeros instead of failing.
            return m.Success ? m.Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray() : new float[3];
        }

        /// <summary>Turns and tilts the player's view onto the centre of the object of that name.</summary>
        public void Aim(string target)
        {
            float[] eye = Vector("MainCamera"), to = Vector(target);
            double dx = to[0] - eye[0], dy = to[1] - eye[1], dz = to[2] - eye[2];
            // Pitch counts downward, hence -dy.
            Look(Math.Atan2(dx, dz) * 180 / Math.PI, Math.Atan2(-dy, Math.Sqrt(dx * dx + dz * dz)) * 180 / Math.PI);
        }

        /// <summary>Turns the player to a heading (degrees from north, clockwise) and the view to a pitch (degrees down).</summary>
        public void Look(double yaw, double pitch)
        {
            var now = Vector("MainCamera", "turned ");
            // Wraps the heading change into -180..180 so the view turns the short way: yaw 10 from
            // 350 gives (-340 + 540) % 360 - 180 = 20. A pitch over 180 counts as negative, so 350
            // reads as -10.
            double turn = ((yaw - now[1]) % 360 + 540) % 360 - 180, tilt = (now[0] > 180 ? now[0] - 360 : now[0]) - pitch;
            Run(FormattableString.Invariant($"axis Mouse X {turn}"), "axis Mouse X 0", FormattableString.Invariant($"axis Mouse Y {tilt}"), "axis Mouse Y 0");
        }

        /// <summary>Walks the player to the point (x, z) on the ground, and leaves it facing that way; a beast in the way is waited out.</summary>
        public void Walk(double x, double z)
        {
            for (int leg = 0; leg < 9; leg++)
            {
                var at = Vector("Player");
                double dx = x - at[0], dz = z - at[2];
                Look(Math.Atan2(dx, dz) * 180 / Math.PI, 0);
                // Walks at 4 units a second and stops 0.02 s short: 10 units gives 2.48 s. A leg
                // cut short by a beast leaves distance for the next of the nine legs.
                var seconds = Math.Sqrt(dx * dx + dz * dz) / 4 - 0.02;
                if (seconds <= 0) return;
                Run("axis Vertical 1", FormattableString.Invariant($"wait {seconds:0.00}"), "axis Vertical 0");
            }
        }

        /// <summary>Boards the raft south of the start, turns it by that many degrees (50 a second) and sails it on.</summary>
        public void Sail(double turn, double seconds)
        {
            Look(180, 0);
            // At 50 degrees a second, 90 degrees takes 1.80 s. Vertical is left at 1, so the
            // caller stops the raft.
            Run("tap Board", "axis Horizontal 1", FormattableString.Invariant($"wait {turn / 50:0.00}"), "axis Horizontal 0",
                "axis Vertical 1", FormattableString.Invariant($"wait {seconds:0.00}"));
        }

        /// <summary>A number that "show NAME" prints as field=value.</summary>
        public float Field(string name, string field) =>
            float.Parse(Read(name, field + @"=(-?[\d.]+)"), CultureInfo.InvariantCulture);

        /// <summary>Equips the item from the bag (on the off-hand slot unless another is named) and closes the bag.</summary>
        public void Hold(string item, string slot = "OffHandSlot") => Run("tap Bag", $"drag {Slot(item)} {slot}", "tap Close", "wait 1");

        /// <summary>The inventory slot (slotR.C) that holds the first stack of that item.</summary>
        public string Slot(string item)
        {
            var i = Items.Split(", ").ToList().FindIndex(s => s.StartsWith(item + " x "));
            // Five slots a row: index 12 is slot2.2.
            return $"slot{i / 5}.{i % 5}";
        }

        /// <summary>Runs the lines and returns what they printed.</summary>
        public string Run(params string[] lines) => Capture(() =>
        {
            foreach (var line in lines) Game.Run(line);
            return output.ToString();
        });

        T Capture<T>(Func<T> act)
        {
            // Clears the buffer so each Run returns only what its own lines printed. The old
            // writer is restored even if the action throws.
            output.GetStringBuilder().Clear();
            var old = Console.Out;
            Console.SetOut(output);
            try { return act(); } finally { Console.SetOut(old); }
        }

        /// <summary>The inventory's slots as "show" prints them.</summary>
        public string Items => Read("Inventory", @"Item=\[([^\]]*)\]");

        /// <summary>The first group of the pattern in what "show NAME" prints.</summary>
        public string Read(string name, string pattern)
        {
            var m = Regex.Match(Run("show " + name), pattern);
            Assert.True(m.Success, $"no {pattern} in {name}");
            return m.Groups[1].Value;
        }
    }
}
