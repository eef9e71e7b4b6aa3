/*
 * Holds the living and dead zombie lists and one reference zombie that loads shared zombie
 * content. Init resets both lists and creates that zombie, so it must run before LoadContent,
 * which otherwise meets a null zombieRef.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace Survival.Game.NPCs
{
    internal static class NPCContainer
    {
        public static List<Zombie>      ZombiesLiving = new System.Collections.Generic.List<Zombie>();
        public static List<Zombie>      ZombiesDead = new System.Collections.Generic.List<Zombie>();

        public static Zombie            zombieRef;

        public static void Init()
        {
            ZombiesLiving = new System.Collections.Generic.List<Zombie>();
            ZombiesDead   = new System.Collections.Generic.List<Zombie>();

            zombieRef = new Zombie();
        }

        public static void LoadContent(ContentManager contentManager)
        {
            zombieRef.LoadContent(contentManager);
        }
    }
}
