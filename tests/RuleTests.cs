/*
 * Drives single throws and slams through Scene to pin down the plugin's rules. These cover when a
 * Gourmand's toss is taken over, the throw's direction and speed, where the creature starts, and
 * the Gourmand's roll and recoil. They also cover the damage, stun, bounce and sounds of a slam.
 * Theories choose a case by a string or a number and change one part of the scene before tossing.
 */
using MoreSlugcats;
using UnityEngine;
using Xunit;

namespace StrongDelivery.Tests
{
    public class RuleTests
    {
        [Theory]
        [InlineData("not Gourmand")]
        [InlineData("not lighter")]
        [InlineData("exhausted")]
        [InlineData("crawling")]
        [InlineData("down outside a flip")]
        [InlineData("pup thrown up outside a flip")]
        public void NormalTossIsLeftAlone(string reason)
        {
            Scene scene = new Scene(reason.StartsWith("pup"));
            Player player = scene.gourmand;
            switch (reason)
            {
                case "not Gourmand": player.slugcatStats.name = "White"; break;
                // Chunks of 0.8 and 0.2 make the thrown creature weigh 1, the same as the
                // Gourmand, so equal mass already counts as not lighter.
                case "not lighter": scene.thrown.bodyChunks[0].mass = 0.8f; break;
                case "exhausted": player.gourmandExhausted = true; break;
                case "crawling": player.bodyMode = Player.BodyModeIndex.Crawl; break;
                case "down outside a flip": player.input[0].y = -1; break;
                default: player.input[0].y = 1; break;
            }

            scene.Toss();

            // A zero velocity shows the plugin left the toss alone, because the stub game's own
            // toss moves nothing.
            Scene.AssertVector(0f, 0f, scene.thrown.mainBodyChunk.vel);
            Assert.Empty(Plugin.canSlam);
        }

        [Theory]
        [InlineData("down in a flip", 0f, -32f)]
        [InlineData("up in a flip", 32f, 3f)]
        [InlineData("up in a flip with upward throws", 0f, 32f)]
        [InlineData("up in zero gravity with upward throws", 0f, 32f)]
        [InlineData("full adrenaline", 48f, 3f)]
        public void ThrowDirectionAndSpeed(string throwKind, float x, float y)
        {
            Scene scene = new Scene();
            Player player = scene.gourmand;
            player.input[0].y = throwKind.StartsWith("down") ? -1 : 1;
            player.animation = throwKind.Contains("flip") ? Player.AnimationIndex.Flip : Player.AnimationIndex.None;
            if (throwKind.EndsWith("upward throws"))
            {
                ModManager.MMF = true;
                MMF.cfgUpwardsSpearThrow.Value = true;
            }
            if (throwKind.Contains("zero gravity"))
            {
                player.bodyMode = Player.BodyModeIndex.ZeroG;
            }
            if (throwKind == "full adrenaline")
            {
                player.input[0].y = 0;
                player.Adrenaline = 1f;
            }

            scene.Toss();

            Scene.AssertVector(x, y, scene.thrown.mainBodyChunk.vel);
        }

        [Fact]
        public void SolidTileAheadStartsTheCreatureAtThePlayersBody()
        {
            Scene scene = new Scene();
            // Tile (5, 2) covers x 100 to 120 and y 40 to 60, so it holds (110, 54), the point the
            // spawn is otherwise measured from.
            scene.room.tiles[5, 2].Solid = true;

            scene.Toss();

            Vector2 spawn = new Vector2(100f, 50f) + new Vector2(32f, 3f).normalized * 30f;
            Scene.AssertVector(spawn.x, spawn.y, scene.thrown.mainBodyChunk.pos);
        }

        [Theory]
        [InlineData(5, 1, Player.AnimationIndex.Roll)]
        [InlineData(0, -1, Player.AnimationIndex.Flip)]
        public void LevelThrowRollsThePlayerTowardIt(int canJump, int direction, Player.AnimationIndex animation)
        {
            Scene scene = new Scene();
            scene.gourmand.canJump = canJump;
            scene.gourmand.ThrowDirection = direction;
            scene.gourmand.rollCounter = 7;

            scene.Toss();

            Assert.Equal(animation, scene.gourmand.animation);
            Assert.Equal(direction, scene.gourmand.rollDirection);
            Assert.Equal(0, scene.gourmand.rollCounter);
            Scene.AssertVector(9f * direction, 0f, scene.gourmand.firstChunk.vel);
        }

        [Fact]
        public void RecoilFollowsTheThrowInZeroGravity()
        {
            Scene scene = new Scene();
            // Without gravity no roll starts, and the recoil of 9 points along the throw: (32, 3)
            // scaled to about (8.961, 0.840).
            scene.room.gravity = 0f;

            scene.Toss();

            Vector2 recoil = new Vector2(32f, 3f).normalized * 9f;
            Scene.AssertVector(recoil.x, recoil.y, scene.gourmand.firstChunk.vel);
            Assert.Equal(0, scene.gourmand.rollDirection);
        }

        [Fact]
        public void CreatureThrownAgainKeepsItsFirstEntry()
        {
            Scene scene = new Scene();
            scene.Toss();
            scene.thrown.Update(false);

            // A second Gourmand throws the same creature while it is still tracked. The entry
            // keeps its counter of 1 and the first Gourmand as kill tag holder.
            scene.Toss(scene.NewGourmand());

            Assert.Equal(1, Plugin.canSlam[scene.thrown].inAirCounter);
            Assert.Same(scene.gourmand.abstractCreature, Plugin.canSlam[scene.thrown].killTagHolder);
        }

        [Theory]
        [InlineData(9, 20f, 0.8f, 120)]
        [InlineData(10, 6f, 1.6f, 0)]
        [InlineData(15, 100f, 2.4f, 240)]
        [InlineData(20, 20f, 4f, 120)]
        public void SlamDamageByAirtimeAndStunBySpeed(int updates, float speed, float damage, int stun)
        {
            Scene scene = new Scene();
            scene.Toss();
            for (int i = 0; i < updates; i++)
            {
                scene.thrown.Update(false);
            }
            scene.thrown.mainBodyChunk.vel = new Vector2(speed, 0f);

            scene.thrown.Collide(scene.target, 0, 0);

            Assert.Equal(1f - damage, scene.Health, 3);
            Assert.Equal(stun, scene.target.stun);
        }

        [Theory]
        [InlineData("big jellyfish", 28.8f, 2.7f, 0.2f, true, 2, SoundID.Spear_Stick_In_Creature)]
        [InlineData("dead target", -16f, -1.5f, 1f, true, 1, SoundID.Slugcat_Terrain_Impact_Hard)]
        [InlineData("target at zero health", -16f, -1.5f, -0.3f, false, 2, SoundID.Spear_Stick_In_Creature)]
        [InlineData("fast hit", 36f, 0f, 0.2f, false, 2, SoundID.Big_Needle_Worm_Impale_Terrain)]
        [InlineData("small target", 28.8f, 2.7f, 0.2f, false, 2, SoundID.Big_Needle_Worm_Impale_Terrain)]
        [InlineData("one-chunk thrown creature", -16f, -1.5f, 0.6f, false, 2, SoundID.Big_Needle_Worm_Impale_Terrain)]
        public void SlamOutcomes(string targetKind, float x, float y, float health, bool dead, int sounds, SoundID lastSound)
        {
            Scene scene = new Scene();
            switch (targetKind)
            {
                // The jellyfish reuses the old target's chunks, so only its type differs.
                case "big jellyfish": scene.target = new BigJellyFish { room = scene.room, bodyChunks = scene.target.bodyChunks }; break;
                case "dead target": scene.target.State.dead = true; break;
                case "target at zero health": ((HealthState)scene.target.State).health = 0.5f; break;
                case "small target": scene.target.abstractCreature.creatureTemplate.smallCreature = true; break;
                case "one-chunk thrown creature": scene.thrown.bodyChunks = new[] { scene.thrown.bodyChunks[0] }; break;
            }
            scene.Toss();
            if (targetKind == "fast hit")
            {
                scene.thrown.mainBodyChunk.vel = new Vector2(40f, 0f);
            }

            scene.thrown.Collide(scene.target, 0, 0);

            Scene.AssertVector(x, y, scene.thrown.mainBodyChunk.vel);
            Assert.Equal(health, scene.Health, 3);
            Assert.Equal(dead, scene.target.dead);
            Assert.Equal(sounds, scene.room.soundsPlayed.Count);
            Assert.Equal(lastSound, scene.room.soundsPlayed[sounds - 1]);
        }

        [Theory]
        [InlineData("MSC off", true)]
        [InlineData("zero speed", true)]
        [InlineData("second contact", false)]
        public void NoSlam(string reason, bool tracked)
        {
            Scene scene = new Scene();
            scene.Toss();
            if (reason == "MSC off")
            {
                // MSC goes off after the toss, so the creature was already tracked before the hit
                // and stays tracked.
                ModManager.MSC = false;
            }
            else if (reason == "zero speed")
            {
                scene.thrown.mainBodyChunk.vel = new Vector2(0f, 0f);
            }
            else
            {
                // This first contact is with another creature on the same chunks and ends the
                // tracking. The sounds it made are cleared so the asserts see only the second hit.
                scene.thrown.Collide(new Creature { room = scene.room, bodyChunks = scene.target.bodyChunks }, 0, 0);
                scene.room.soundsPlayed.Clear();
            }

            scene.thrown.Collide(scene.target, 0, 0);

            Assert.Equal(1f, scene.Health);
            Assert.Equal(0, scene.target.stun);
            Assert.Empty(scene.room.soundsPlayed);
            Assert.Equal(tracked, Plugin.canSlam.ContainsKey(scene.thrown));
        }
    }
}
