using MoreSlugcats;
using UnityEngine;
using Xunit;

// The hooks and the tracking are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StrongDelivery.Tests
{
    /// <summary>
    /// The host's side of a test: the plugin loaded and the game's mod init run, then a room with a
    /// Gourmand (mass 1) at (100, 50) holding a creature of mass 0.4, and a target.
    /// </summary>
    public class Scene
    {
        public Room room = new Room(50, 20);
        public Player gourmand;
        public Creature thrown;
        public Creature target;

        public Scene(bool pup = false)
        {
            new Plugin().OnEnable();
            new RainWorld().OnModsInit();
            Plugin.canSlam.Clear();
            ModManager.MSC = true;
            ModManager.MMF = false;
            MMF.cfgUpwardsSpearThrow.Value = false;

            gourmand = NewGourmand();
            thrown = pup ? new Player { isSlugpup = true } : new Creature();
            thrown.room = room;
            thrown.bodyChunks = Chunks(new Vector2(110f, 50f), 0.2f, 6f);
            target = new Creature { room = room, bodyChunks = Chunks(new Vector2(400f, 60f), 1f, 12f) };
        }

        public Player NewGourmand()
        {
            Player player = new Player { room = room, bodyChunks = Chunks(new Vector2(100f, 50f), 0.5f, 9f) };
            player.slugcatStats.name = MoreSlugcatsEnums.SlugcatStatsName.Gourmand;
            return player;
        }

        public void Toss(Player player)
        {
            player.grasps[0] = new Creature.Grasp { grabbed = thrown };
            player.TossObject(0, false);
        }

        public void Toss()
        {
            Toss(gourmand);
        }

        public float Health
        {
            get { return ((HealthState)target.State).health; }
        }

        public static void AssertVector(float x, float y, Vector2 v)
        {
            Assert.Equal(x, v.x, 3);
            Assert.Equal(y, v.y, 3);
        }

        private static BodyChunk[] Chunks(Vector2 pos, float mass, float rad)
        {
            return new[] { new BodyChunk { pos = pos, mass = mass, rad = rad }, new BodyChunk { pos = pos, mass = mass, rad = rad } };
        }
    }
}
