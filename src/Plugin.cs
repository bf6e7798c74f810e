/*
 * Lets Gourmand hurl a held creature lighter than itself as a fast projectile that damages and
 * stuns the first live creature it strikes. Player_TossObject launches the creature and records it
 * in the shared canSlam dictionary, keyed by the thrown creature and carrying the thrower's
 * abstract creature as kill tag. While an entry exists, Creature_Update counts frames in flight
 * and drops the entry once the creature slows below 5, and Creature_TerrainImpact drops it on
 * hitting terrain. Creature_Collide and Player_Collide turn the first creature contact into a hit
 * whose damage grows with airtime, then remove the entry; Clear empties the dictionary when the
 * game is won.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using BepInEx;
using UnityEngine;
using MoreSlugcats;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using RWCustom;
namespace StrongDelivery
{
    [BepInPlugin("eldelix.strongdelivery", "Strong Delivery", "1.01")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Registers only the mods-init hook; every gameplay hook is attached later from
        /// OnModsInit.
        /// </summary>
        public void OnEnable()
        {
            On.RainWorld.OnModsInit += OnModsInit;
        }
        public static bool AppliedAlreadyDontDoItAgainPlease = false;
        /// <summary>
        /// Runs the game's own mod initialisation first, then attaches the six gameplay hooks.
        /// </summary>
        public static void OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld raingame)
        {
            orig.Invoke(raingame);

            // OnModsInit can fire more than once, and attaching the hooks twice would run each
            // handler twice per event, so the static flag limits this to one pass.
            if (!AppliedAlreadyDontDoItAgainPlease)
            {
                AppliedAlreadyDontDoItAgainPlease = true;
                On.Player.TossObject += Player_TossObject;
                On.PhysicalObject.Collide += Creature_Collide;
                On.Creature.TerrainImpact += Creature_TerrainImpact;
                On.RainWorldGame.Win += Clear;
                On.Creature.Update += Creature_Update;
                On.Player.Collide += Player_Collide;


            }

        }
        /// <summary>
        /// Shared state for every hook: a creature is present only between a power throw and its
        /// first hit, terrain impact or slowdown, and entries persist across rooms until removed or
        /// cleared on a win.
        /// </summary>
        public static Dictionary<Creature, slammin> canSlam = new Dictionary<Creature, slammin>();
        public static void Player_TossObject(On.Player.orig_TossObject orig, Player player, int grasp, bool eu)
        {
            // The original toss runs first; the grasp is read afterwards to decide whether to
            // override the result.
            orig.Invoke(player, grasp, eu);

            Creature creature = null;

            bool powerThrow;
            if (player.slugcatStats.name == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
            {
                creature = player.grasps[grasp]?.grabbed as Creature;
                if (creature != null)
                {
                    // Power throws need a grasped creature lighter than the thrower, a thrower
                    // that is neither exhausted nor crawling, and must not be a slugpup tossed
                    // upward outside a flip.
                    if (!(creature is Player pup && pup.isSlugpup && player.input[0].y == 1 && player.animation != Player.AnimationIndex.Flip)
                    && creature.TotalMass < player.TotalMass && !player.gourmandExhausted && player.bodyMode != Player.BodyModeIndex.Crawl)
                    {
                        // Holding down blocks the power throw unless the player is flipping.
                        powerThrow = player.input[0].y != -1 || player.animation == Player.AnimationIndex.Flip;

                    }
                    else powerThrow = false;
                }
                else powerThrow = false;
            }

            else powerThrow = false;


            if (powerThrow)
            {
                // Throws default to horizontal in the facing direction.
                IntVector2 deldir = new IntVector2(player.ThrowDirection, 0);

                bool tossNormally = player.input[0].y < 0;
                if (ModManager.MMF && MMF.cfgUpwardsSpearThrow.Value)
                {
                    // With the MMF upward-throw option, any vertical input counts, not just down.
                    tossNormally = player.input[0].y != 0;
                }
                // A flip with vertical input and no horizontal input throws straight down, or
                // straight up/down along the input when the MMF option is on.
                if (player.animation == Player.AnimationIndex.Flip && tossNormally && player.input[0].x == 0)
                    deldir = new IntVector2(0, ModManager.MMF && MMF.cfgUpwardsSpearThrow.Value ? player.input[0].y : -1);

                // In zero gravity with the option on, vertical input alone picks a vertical throw;
                // otherwise it stays horizontal.
                if (ModManager.MMF && player.bodyMode == Player.BodyModeIndex.ZeroG && MMF.cfgUpwardsSpearThrow.Value)
                {
                    if (player.input[0].y != 0)
                    {
                        deldir = new IntVector2(0, player.input[0].y);
                    }
                    else
                    {
                        deldir = new IntVector2(player.ThrowDirection, 0);
                    }
                }


                // Spawn point is 10 units ahead along the throw plus 4 up; if that tile is solid
                // the creature starts at the player's main chunk instead, so it is not placed
                // inside a wall.
                Vector2 pos = player.firstChunk.pos + deldir.ToVector2() * 10f + new Vector2(0, 4f);
                if (player.room.GetTile(pos).Solid)
                {
                    pos = player.mainBodyChunk.pos;
                }

                foreach (var chunk in creature.bodyChunks)
                {
                    chunk.vel *= 0f;
                    chunk.pos = pos;
                    chunk.vel.y = player.mainBodyChunk.vel.y * 0.5f;
                    chunk.vel.x = player.mainBodyChunk.vel.x * 0.5f;
                    // Each chunk keeps half the player's velocity plus a push of 32 scaled by
                    // adrenaline: 32 at none, 48 at full.
                    chunk.vel += deldir.ToVector2() * 32f * Mathf.Lerp(1f, 1.5f, player.Adrenaline);
                    // Horizontal throws add lift of 15 per unit of mass per chunk; a 1.0-mass,
                    // two-chunk creature gains 7.5 upward.
                    if (deldir.y == 0)
                        chunk.vel.y += 15f * (creature.TotalMass / creature.bodyChunks.Length);
                    // Moves each chunk ahead along its new velocity by twice the summed radii so
                    // it starts clear of the thrower's body.
                    chunk.pos += chunk.vel.normalized * (chunk.rad + player.mainBodyChunk.rad) * 2f;
                }

                // The thrower rolls if it can jump from the ground and flips in the air.
                if (player.canJump != 0)
                {
                    player.animation = Player.AnimationIndex.Roll;
                }
                else
                {
                    player.animation = Player.AnimationIndex.Flip;
                }
                // In zero gravity or when the throw has little horizontal speed, the player is
                // pushed 9 along the creature's direction; otherwise the roll is aimed the same
                // way as the throw.
                if ((player.room != null && player.room.gravity == 0f) || Mathf.Abs(creature.mainBodyChunk.vel.x) < 1f)
                {
                    player.firstChunk.vel += creature.mainBodyChunk.vel.normalized * 9f;
                }
                else
                {
                    player.rollDirection = (int)Mathf.Sign(creature.mainBodyChunk.vel.x);
                    player.rollCounter = 0;
                    player.firstChunk.vel.x += Mathf.Sign(creature.mainBodyChunk.vel.x) * 9f;
                }
                player.gourmandAttackNegateTime = 80;
                player.aerobicLevel = 1f;
                // A creature already tracked keeps its existing entry, including its airtime count
                // and kill tag.
                if (!canSlam.TryGetValue(creature, out _))
                    canSlam.Add(creature, new slammin(true, player.abstractCreature, 0));
            }



        }
        /// <summary>
        /// Per-throw record: whether it may still hit, who gets kill credit, and frames spent in
        /// flight.
        /// </summary>
        public class slammin
        {
            public bool can;
            public AbstractCreature killTagHolder;

            /// <summary>
            /// Increased once per Creature_Update call while tracked; it selects the damage
            /// multiplier on impact.
            /// </summary>
            public int inAirCounter;
            public slammin(bool can, AbstractCreature killTagHolder, int inAirCounter)
            {
                this.can = can;
                this.killTagHolder = killTagHolder;
                this.inAirCounter = inAirCounter;
            }

        }




        /// <summary>
        /// Resolves a hit between a tracked thrown creature and any other creature, once per throw.
        /// </summary>
        public static void Creature_Collide(On.PhysicalObject.orig_Collide orig, PhysicalObject self, PhysicalObject otherObject, int myChunk, int otherChunk)
        {

            orig.Invoke(self, otherObject, myChunk, otherChunk);
            if (self is Creature creature && otherObject is Creature && ModManager.MSC && canSlam.TryGetValue(creature, out slammin slam) && slam.can)
            {
                Debug.Log("HELO");
                // A motionless creature deals nothing and keeps its entry.
                if (creature.mainBodyChunk.vel.magnitude != 0)
                {
                    // Base damage is twice the thrown creature's mass, then scaled by airtime: a
                    // 0.5-mass creature in flight for 12 frames deals 1.0 × 2 = 2.0.
                    float dmg = creature.TotalMass * 2f;
                    int str = 60;

                    int airtime = slam.inAirCounter;
                    // Stun is 60 per full 7 units of speed: speed 20 gives floor(2.86) = 2, so
                    // 120; speed 6 gives 0.
                    str *= (int)(Mathf.Floor(Mathf.Abs(creature.mainBodyChunk.vel.magnitude) / 7f));
                    Debug.Log(airtime);

                    if (airtime < 10)
                    {
                        dmg *= 1;
                    }
                    else if (airtime < 15)
                    {
                        dmg *= 2;
                    }
                    else if (airtime < 20)
                    {
                        dmg *= 3;
                    }
                    else
                    {
                        dmg *= 5;
                    }

                    // Stun is capped at 240, and anything under 25 becomes no stun.
                    if (str > 240) str = 240;
                    if (dmg < 0) dmg = 0;
                    if (str < 25) str = 0;

                    // Small creatures are knocked aside without the thrown body rebounding.
                    bool kinetic = (otherObject as Creature).abstractCreature.creatureTemplate.smallCreature;

                    // Dead targets only produce the impact sound; no damage, kill tag or shake.
                    if (!(otherObject as Creature).dead)
                    {
                        // Screen shake scales with speed, damage and chunk mass; its strength is
                        // (damage × mass − 30) / 50, floored at 0.
                        self.room.ScreenMovement(self.bodyChunks[0].pos, creature.mainBodyChunk.vel * dmg * self.bodyChunks[0].mass * 0.1f, Mathf.Max((dmg * self.bodyChunks[0].mass - 30f) / 50f, 0f));
                        self.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, creature.mainBodyChunk);

                        (otherObject as Creature).SetKillTag(slam.killTagHolder);
                        (otherObject as Creature).Violence(null, creature.mainBodyChunk.vel, otherObject.firstChunk, null, Creature.DamageType.Blunt, dmg, (str < 25) ? 0f : str);
                        // Big jellyfish are killed outright on any live hit and treated as a
                        // pass-through target.
                        if (otherObject is MoreSlugcats.BigJellyFish)
                        {
                            kinetic = true;
                            (otherObject as Creature).Die();
                        }
                        // A fatal hit plays the spear-stick sound, a survived one the impale
                        // sound.
                        if ((otherObject as Creature).State is HealthState && ((otherObject as Creature).State as HealthState).ClampedHealth == 0 || (otherObject as Creature).State.dead)
                        {
                            self.room.PlaySound(SoundID.Spear_Stick_In_Creature, creature.mainBodyChunk, false, 1.7f, 1f);
                        }
                        else
                        {
                            self.room.PlaySound(SoundID.Big_Needle_Worm_Impale_Terrain, creature.mainBodyChunk, false, 1.2f, 1f);
                        }
                    }
                    else
                    {
                        self.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, creature.mainBodyChunk);
                    }

                    // Below speed 40 against a non-small target, the thrower's projectile bounces
                    // back at half speed; otherwise it continues at 90 percent.
                    if (creature.mainBodyChunk.vel.magnitude < 40f && !kinetic)
                    {
                        creature.mainBodyChunk.vel.Scale(new Vector2(-0.5f, -0.5f));
                        self.bodyChunks[0].vel = creature.mainBodyChunk.vel;
                        if (self.bodyChunks.Length > 1) self.bodyChunks[1].vel = creature.mainBodyChunk.vel;
                    }
                    else
                    {
                        creature.mainBodyChunk.vel.Scale(new Vector2(0.9f, 0.9f));
                    }




                    // Removing the entry limits each throw to one hit.
                    canSlam.Remove(creature);

                }
            }

        }
        /// <summary>
        /// Same hit logic as Creature_Collide, run from the Player collision hook for a thrown
        /// Player such as a slugpup, with the Player as the projectile.
        /// </summary>
        public static void Player_Collide(On.Player.orig_Collide orig, Player c, PhysicalObject otherObject, int myChunk, int otherChunk)
        {
            orig.Invoke(c, otherObject, myChunk, otherChunk);
            if (otherObject is Creature && ModManager.MSC && canSlam.TryGetValue(c, out slammin slam) && slam.can)
            {
                Debug.Log("HELO");
                if (c.mainBodyChunk.vel.magnitude != 0)
                {
                    float dmg = c.TotalMass * 2f;
                    int str = 60;

                    int airtime = slam.inAirCounter;
                    str *= (int)(Mathf.Floor(Mathf.Abs(c.mainBodyChunk.vel.magnitude) / 7f));
                    Debug.Log(airtime);

                    if (airtime < 10)
                    {
                        dmg *= 1;
                    }
                    else if (airtime < 15)
                    {
                        dmg *= 2;
                    }
                    else if (airtime < 20)
                    {
                        dmg *= 3;
                    }
                    else
                    {
                        dmg *= 5;
                    }

                    if (str > 240) str = 240;
                    if (dmg < 0) dmg = 0;
                    if (str < 25) str = 0;

                    bool kinetic = (otherObject as Creature).abstractCreature.creatureTemplate.smallCreature;
                    if (!(otherObject as Creature).dead)
                    {
                        c.room.ScreenMovement(c.bodyChunks[0].pos, c.mainBodyChunk.vel * dmg * c.bodyChunks[0].mass * 0.1f, Mathf.Max((dmg * c.bodyChunks[0].mass - 30f) / 50f, 0f));
                        c.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, c.mainBodyChunk);

                        (otherObject as Creature).SetKillTag(slam.killTagHolder);
                        (otherObject as Creature).Violence(null, c.mainBodyChunk.vel, otherObject.firstChunk, null, Creature.DamageType.Blunt, dmg, (str < 25) ? 0f : str);
                        if (otherObject is MoreSlugcats.BigJellyFish)
                        {
                            kinetic = true;
                            (otherObject as Creature).Die();
                        }
                        if ((otherObject as Creature).State is HealthState && ((otherObject as Creature).State as HealthState).ClampedHealth == 0 || (otherObject as Creature).State.dead)
                        {
                            c.room.PlaySound(SoundID.Spear_Stick_In_Creature, c.mainBodyChunk, false, 1.7f, 1f);
                        }
                        else
                        {
                            c.room.PlaySound(SoundID.Big_Needle_Worm_Impale_Terrain, c.mainBodyChunk, false, 1.2f, 1f);
                        }
                    }
                    else
                    {
                        c.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, c.mainBodyChunk);
                    }

                    if (c.mainBodyChunk.vel.magnitude < 40f && !kinetic)
                    {
                        c.mainBodyChunk.vel.Scale(new Vector2(-0.5f, -0.5f));
                        c.bodyChunks[0].vel = c.mainBodyChunk.vel;
                        c.bodyChunks[1].vel = c.mainBodyChunk.vel;
                    }
                    else
                    {
                        c.mainBodyChunk.vel.Scale(new Vector2(0.9f, 0.9f));

                    }

                    // Ends tracking after the one hit, as in Creature_Collide.
                    canSlam.Remove(c);
                }
            }
        }
        /// <summary>
        /// Any terrain contact by a tracked creature ends its chance to hit, after the original
        /// impact handling runs.
        /// </summary>
        public static void Creature_TerrainImpact(On.Creature.orig_TerrainImpact orig, Creature self, int chunk, IntVector2 direction, float speed, bool firstContact)
        {
            //if the creature in question can slam
            orig.Invoke(self, chunk, direction, speed, firstContact);

            if (canSlam.TryGetValue(self, out slammin slam) && slam.can)
            {
                canSlam.Remove(self);
            }
        }

        /// <summary>
        /// Counts airtime each update and stops tracking once the creature's main chunk speed falls
        /// below 5.
        /// </summary>
        public static void Creature_Update(On.Creature.orig_Update orig, Creature self, bool eu)
        {
            orig.Invoke(self, eu);
            if (canSlam.TryGetValue(self, out slammin slam) && slam.can)
            {
                slam.inAirCounter++;
                Debug.Log(slam.inAirCounter);
                if (self.mainBodyChunk.vel.magnitude < 5f)
                {
                    canSlam.Remove(self);
                }
            }
        }
        /// <summary>
        /// Clears all tracked throws when the cycle is won so no entries carry over.
        /// </summary>
        public static void Clear(On.RainWorldGame.orig_Win orig, RainWorldGame game, bool malnourished)
        {
            orig.Invoke(game, malnourished);
            if (canSlam.Count > 0) canSlam.Clear();
        }
    }
}
