// Stand-in for the game: the classes, fields and methods that the plugin reads and calls. Each
// hooked method runs its On.* hook chain; the game's own body of it does nothing here, as the
// plugin does the throwing and the slamming.
using System;
using System.Collections.Generic;
using System.Linq;
using RWCustom;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit()
    {
        On.RainWorld.CallOnModsInit(this);
    }
}

public class RainWorldGame
{
    public void Win(bool malnourished)
    {
        On.RainWorldGame.CallWin(this, malnourished);
    }
}

public static class ModManager
{
    public static bool MSC;
    public static bool MMF;
}

public class Configurable<T>
{
    public T Value;
}

public enum SoundID
{
    Slugcat_Terrain_Impact_Hard,
    Spear_Stick_In_Creature,
    Big_Needle_Worm_Impale_Terrain
}

public class Room
{
    public float gravity = 1f;
    // Tiles of 20 units a side; tiles[0, 0] is the bottom left one.
    public Tile[,] tiles;
    public List<SoundID> soundsPlayed = new List<SoundID>();

    public Room(int width, int height)
    {
        tiles = new Tile[width, height];
    }

    public struct Tile
    {
        public bool Solid;
    }

    public Tile GetTile(Vector2 pos)
    {
        int x = (int)Mathf.Floor(pos.x / 20f);
        int y = (int)Mathf.Floor(pos.y / 20f);
        // Outside the grid is solid wall.
        if (x < 0 || y < 0 || x >= tiles.GetLength(0) || y >= tiles.GetLength(1))
        {
            return new Tile { Solid = true };
        }
        return tiles[x, y];
    }

    // The camera is not rebuilt, so there is nothing to shake.
    public void ScreenMovement(Vector2? pos, Vector2 bump, float shake)
    {
    }

    /// <summary>
    /// Only records the sound in soundsPlayed, which the tests read, where the game plays it; the
    /// other overload also ignores loop, volume and pitch.
    /// </summary>
    public void PlaySound(SoundID soundId, BodyChunk chunk)
    {
        soundsPlayed.Add(soundId);
    }

    public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch)
    {
        soundsPlayed.Add(soundId);
    }
}

public class BodyChunk
{
    public Vector2 pos;
    public Vector2 vel;
    public float rad;
    public float mass;
}

public class PhysicalObject
{
    public Room room;
    public BodyChunk[] bodyChunks;

    public BodyChunk firstChunk
    {
        get { return bodyChunks[0]; }
    }

    public float TotalMass
    {
        get { return bodyChunks.Sum(chunk => chunk.mass); }
    }

    public virtual void Collide(PhysicalObject otherObject, int myChunk, int otherChunk)
    {
        On.PhysicalObject.CallCollide(this, otherObject, myChunk, otherChunk);
    }
}

public class CreatureTemplate
{
    public bool smallCreature;
}

public class AbstractCreature
{
    public CreatureTemplate creatureTemplate = new CreatureTemplate();
}

public class CreatureState
{
    public bool dead;
}

public class HealthState : CreatureState
{
    public float health = 1f;

    public float ClampedHealth
    {
        get { return Math.Max(0f, Math.Min(health, 1f)); }
    }
}

public class Creature : PhysicalObject
{
    public AbstractCreature abstractCreature = new AbstractCreature();
    public CreatureState State = new HealthState();
    public AbstractCreature killTag;
    public int stun;

    public enum DamageType
    {
        Blunt
    }

    public class Grasp
    {
        public PhysicalObject grabbed;
    }

    public bool dead
    {
        get { return State.dead; }
    }

    public BodyChunk mainBodyChunk
    {
        get { return bodyChunks[0]; }
    }

    public void SetKillTag(AbstractCreature killer)
    {
        killTag = killer;
    }

    /// <summary>
    /// Takes the full damage off health and adds the stun bonus as it is; the game's Violence
    /// weighs both against the creature's damage and stun resistances.
    /// </summary>
    public void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, object hitAppendage, DamageType type, float damage, float stunBonus)
    {
        if (State is HealthState health)
        {
            health.health -= damage;
        }
        stun += (int)stunBonus;
    }

    public void Die()
    {
        State.dead = true;
    }

    public void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact)
    {
        On.Creature.CallTerrainImpact(this, chunk, direction, speed, firstContact);
    }

    public void Update(bool eu)
    {
        On.Creature.CallUpdate(this, eu);
    }
}

public class SlugcatStats
{
    public string name;
}

public class Player : Creature
{
    public SlugcatStats slugcatStats = new SlugcatStats();
    public Grasp[] grasps = new Grasp[2];
    public InputPackage[] input = new InputPackage[1];
    public AnimationIndex animation;
    public BodyModeIndex bodyMode;
    public bool isSlugpup;
    public bool gourmandExhausted;
    public int ThrowDirection = 1;
    public int canJump;
    public int rollDirection;
    public int rollCounter;
    public int gourmandAttackNegateTime;
    public float aerobicLevel;
    public float Adrenaline;

    public struct InputPackage
    {
        public int x;
        public int y;
    }

    public enum AnimationIndex
    {
        None,
        Flip,
        Roll
    }

    public enum BodyModeIndex
    {
        Default,
        Crawl,
        ZeroG
    }

    public void TossObject(int grasp, bool eu)
    {
        On.Player.CallTossObject(this, grasp, eu);
    }

    // Player's own Collide runs its own hooks only, not those of PhysicalObject.Collide.
    public override void Collide(PhysicalObject otherObject, int myChunk, int otherChunk)
    {
        On.Player.CallCollide(this, otherObject, myChunk, otherChunk);
    }
}
