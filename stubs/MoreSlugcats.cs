// Stand-in for the game's MoreSlugcats part: its option of upward throws, the Gourmand's name and
// the big jellyfish.
namespace MoreSlugcats
{
    public static class MMF
    {
        public static Configurable<bool> cfgUpwardsSpearThrow = new Configurable<bool>();
    }

    public static class MoreSlugcatsEnums
    {
        public static class SlugcatStatsName
        {
            public static readonly string Gourmand = "Gourmand";
        }
    }

    public class BigJellyFish : Creature
    {
    }
}
