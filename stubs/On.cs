// Stand-in for the On.* hook events that MonoMod generates from the game. As there, += adds a
// hook, the newest hook runs first, and its orig calls the next one, down to the game's own body,
// which does nothing here.
using System;
using RWCustom;

namespace On
{
    internal static class Hooks
    {
        /// <summary>
        /// Wraps the body in each hook in the order the hooks were added, so the last one added is
        /// outermost: with A then B, B runs first, its orig runs A, and A's orig runs the empty
        /// body. The chain is rebuilt from the event's invocation list on every call, whereas
        /// MonoMod's generated event installs its detour when a hook is added.
        /// </summary>
        public static T Chain<H, T>(H hooks, T body, Func<H, T, T> wrap) where H : Delegate
        {
            if (hooks != null)
            {
                foreach (H hook in hooks.GetInvocationList())
                {
                    body = wrap(hook, body);
                }
            }
            return body;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static void CallOnModsInit(global::RainWorld self)
        {
            Hooks.Chain<hook_OnModsInit, orig_OnModsInit>(OnModsInit, delegate { }, (hook, next) => s => hook(next, s))(self);
        }
    }

    public static class RainWorldGame
    {
        public delegate void orig_Win(global::RainWorldGame self, bool malnourished);
        public delegate void hook_Win(orig_Win orig, global::RainWorldGame self, bool malnourished);
        public static event hook_Win Win;

        internal static void CallWin(global::RainWorldGame self, bool malnourished)
        {
            Hooks.Chain<hook_Win, orig_Win>(Win, delegate { }, (hook, next) => (s, m) => hook(next, s, m))(self, malnourished);
        }
    }

    public static class PhysicalObject
    {
        public delegate void orig_Collide(global::PhysicalObject self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public delegate void hook_Collide(orig_Collide orig, global::PhysicalObject self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public static event hook_Collide Collide;

        internal static void CallCollide(global::PhysicalObject self, global::PhysicalObject otherObject, int myChunk, int otherChunk)
        {
            Hooks.Chain<hook_Collide, orig_Collide>(Collide, delegate { }, (hook, next) => (s, o, m, c) => hook(next, s, o, m, c))(self, otherObject, myChunk, otherChunk);
        }
    }

    public static class Creature
    {
        public delegate void orig_TerrainImpact(global::Creature self, int chunk, IntVector2 direction, float speed, bool firstContact);
        public delegate void hook_TerrainImpact(orig_TerrainImpact orig, global::Creature self, int chunk, IntVector2 direction, float speed, bool firstContact);
        public static event hook_TerrainImpact TerrainImpact;

        public delegate void orig_Update(global::Creature self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Creature self, bool eu);
        public static event hook_Update Update;

        internal static void CallTerrainImpact(global::Creature self, int chunk, IntVector2 direction, float speed, bool firstContact)
        {
            Hooks.Chain<hook_TerrainImpact, orig_TerrainImpact>(TerrainImpact, delegate { }, (hook, next) => (s, c, d, v, f) => hook(next, s, c, d, v, f))(self, chunk, direction, speed, firstContact);
        }

        internal static void CallUpdate(global::Creature self, bool eu)
        {
            Hooks.Chain<hook_Update, orig_Update>(Update, delegate { }, (hook, next) => (s, e) => hook(next, s, e))(self, eu);
        }
    }

    public static class Player
    {
        public delegate void orig_TossObject(global::Player self, int grasp, bool eu);
        public delegate void hook_TossObject(orig_TossObject orig, global::Player self, int grasp, bool eu);
        public static event hook_TossObject TossObject;

        public delegate void orig_Collide(global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public delegate void hook_Collide(orig_Collide orig, global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public static event hook_Collide Collide;

        internal static void CallTossObject(global::Player self, int grasp, bool eu)
        {
            Hooks.Chain<hook_TossObject, orig_TossObject>(TossObject, delegate { }, (hook, next) => (s, g, e) => hook(next, s, g, e))(self, grasp, eu);
        }

        internal static void CallCollide(global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk)
        {
            Hooks.Chain<hook_Collide, orig_Collide>(Collide, delegate { }, (hook, next) => (s, o, m, c) => hook(next, s, o, m, c))(self, otherObject, myChunk, otherChunk);
        }
    }
}
