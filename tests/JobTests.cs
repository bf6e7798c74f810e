/*
 * Checks how the plugin tracks a power-thrown creature across the calls the game makes: mod init,
 * toss, per-frame update, terrain impact, collision and a win. Each test first builds a Scene,
 * which enables the plugin, runs mod init and clears the static canSlam table. Results are then
 * read from that table and from the objects' chunks, health and stun. Because the hooks and the
 * table are static, each test depends on the Scene resetting them first.
 */
using UnityEngine;
using Xunit;

namespace StrongDelivery.Tests
{
    public class JobTests
    {
        [Fact]
        public void ModInitRunTwiceAddsTheHooksOnce()
        {
            Scene scene = new Scene();
            // Together with the Scene's own call, mod init runs three times before the toss.
            new RainWorld().OnModsInit();
            new RainWorld().OnModsInit();

            scene.Toss();

            // A hook added twice would push the player back twice.
            Assert.Equal(9f, scene.gourmand.firstChunk.vel.x);
            Assert.True(Plugin.canSlam.ContainsKey(scene.thrown));
        }

        [Fact]
        public void GourmandsTossIsAPowerThrow()
        {
            Scene scene = new Scene();
            scene.gourmand.firstChunk.vel = new Vector2(4f, 2f);

            scene.Toss();

            // 32 ahead plus half the player's velocity, and 15 times the mass a chunk of lift.
            Vector2 vel = new Vector2(34f, 4f);
            Vector2 spawn = new Vector2(110f, 54f) + vel.normalized * 30f;
            foreach (BodyChunk chunk in scene.thrown.bodyChunks)
            {
                Scene.AssertVector(vel.x, vel.y, chunk.vel);
                Scene.AssertVector(spawn.x, spawn.y, chunk.pos);
            }
            // 13 is the recoil of 9 that the first test sees, added to the Gourmand's own 4.
            Assert.Equal(13f, scene.gourmand.firstChunk.vel.x);
            Assert.Same(scene.gourmand.abstractCreature, Plugin.canSlam[scene.thrown].killTagHolder);
            Assert.Equal(0, Plugin.canSlam[scene.thrown].inAirCounter);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FirstContactSlamsTheTarget(bool pup)
        {
            Scene scene = new Scene(pup);
            scene.Toss();

            // In the pup case the thrown creature is a Player, whose Collide runs only the Player
            // hooks, so both hook paths must give the same slam.
            scene.thrown.Collide(scene.target, 0, 0);

            // Speed 32.1 gives 4 steps of stun, capped at 240; damage is twice the mass of 0.4.
            Assert.Equal(0.2f, scene.Health, 3);
            Assert.Equal(240, scene.target.stun);
            Assert.Same(scene.gourmand.abstractCreature, scene.target.killTag);
            Assert.Equal(new[] { SoundID.Slugcat_Terrain_Impact_Hard, SoundID.Big_Needle_Worm_Impale_Terrain }, scene.room.soundsPlayed);
            // The second chunk bounces back as well, at minus half of the toss velocity (32, 3).
            Scene.AssertVector(-16f, -1.5f, scene.thrown.bodyChunks[1].vel);
            Assert.Empty(Plugin.canSlam);
        }

        [Fact]
        public void TrackingEndsWhenSlowOnTerrainAndAtAWin()
        {
            Scene scene = new Scene();
            scene.Toss();
            for (int i = 0; i < 3; i++)
            {
                scene.thrown.Update(false);
            }
            Assert.Equal(3, Plugin.canSlam[scene.thrown].inAirCounter);
            // This sets the speed to about 4.24, and the next update drops the entry.
            scene.thrown.mainBodyChunk.vel = new Vector2(3f, 3f);
            scene.thrown.Update(false);
            Assert.Empty(Plugin.canSlam);

            scene.Toss();
            scene.thrown.TerrainImpact(0, new RWCustom.IntVector2(0, -1), 10f, true);
            Assert.Empty(Plugin.canSlam);

            scene.Toss();
            new RainWorldGame().Win(false);
            Assert.Empty(Plugin.canSlam);
        }
    }
}
