// The start: it does the host's part. It loads the plugin as the loader would, then plays the
// game's side of one power throw into a target.
using System;
using System.Linq;
using BepInEx;
using MoreSlugcats;
using UnityEngine;

namespace StrongDelivery.Example
{
    public static class Program
    {
        public static void Main()
        {
            // The loader finds the plugin by its attribute, creates it and enables it.
            Type type = typeof(Plugin).Assembly.GetTypes().First(t => t.IsDefined(typeof(BepInPlugin), false));
            // Index 0 is always present, since First picked this type for carrying the attribute;
            // First itself throws InvalidOperationException when no type in the assembly has it.
            BepInPlugin info = (BepInPlugin)type.GetCustomAttributes(typeof(BepInPlugin), false)[0];
            Console.WriteLine("Loading " + info.Name + " " + info.Version);
            // GetMethod with only a name finds public methods alone, so a non-public OnEnable
            // would come back null and Invoke would throw. The instance comes from the type's
            // parameterless constructor.
            type.GetMethod("OnEnable").Invoke(Activator.CreateInstance(type), null);

            // The game may run its mod init more than once.
            RainWorld rainWorld = new RainWorld();
            rainWorld.OnModsInit();
            rainWorld.OnModsInit();
            // Set before the collision, because RuleTests.NoSlam expects no slam when MSC is off.
            ModManager.MSC = true;

            Room room = new Room(50, 20);
            // Two chunks of 0.5 give the Gourmand a total mass of 1, and the thrown creature's two
            // chunks of 0.2 give 0.4; RuleTests expects the toss left alone when the thrown
            // creature is not lighter.
            Player gourmand = new Player { room = room, bodyChunks = Chunks(new Vector2(100f, 50f), 0.5f, 9f) };
            gourmand.slugcatStats.name = MoreSlugcatsEnums.SlugcatStatsName.Gourmand;
            // With canJump 5, RuleTests expects a level throw to put the Gourmand in a roll toward
            // the throw; with 0 it expects a flip.
            gourmand.canJump = 5;
            Creature thrown = new Creature { room = room, bodyChunks = Chunks(new Vector2(110f, 50f), 0.2f, 6f) };
            Creature target = new Creature { room = room, bodyChunks = Chunks(new Vector2(400f, 60f), 1f, 12f) };
            ((HealthState)target.State).health = 3f;
            gourmand.grasps[0] = new Creature.Grasp { grabbed = thrown };

            gourmand.TossObject(0, false);
            Console.WriteLine("Thrown creature's velocity after the toss: " + Show(thrown.mainBodyChunk.vel) + ", speed " + thrown.mainBodyChunk.vel.magnitude);

            // Each update adds one to the creature's in-air counter, so it reaches the target with
            // a count of 12; the stub's update moves nothing, so the velocity is still the toss's.
            for (int i = 0; i < 12; i++)
            {
                thrown.Update(false);
            }
            thrown.Collide(target, 0, 0);

            Console.WriteLine("Target's health: " + ((HealthState)target.State).health + ", stun: " + target.stun);
            Console.WriteLine("Target's kill tag is the Gourmand's: " + (target.killTag == gourmand.abstractCreature));
            Console.WriteLine("Sounds played: " + string.Join(", ", room.soundsPlayed));
            Console.WriteLine("Thrown creature's velocity after the slam: " + Show(thrown.mainBodyChunk.vel));

            new RainWorldGame().Win(false);
        }

        private static BodyChunk[] Chunks(Vector2 pos, float mass, float rad)
        {
            return new[] { new BodyChunk { pos = pos, mass = mass, rad = rad }, new BodyChunk { pos = pos, mass = mass, rad = rad } };
        }

        private static string Show(Vector2 v)
        {
            return "(" + v.x + ", " + v.y + ")";
        }
    }
}
