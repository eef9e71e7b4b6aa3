/*
 * Builds the weapon list from a tab-separated file named "weapon" in the working directory, one
 * Weapon per line in file order, and holds the bullets in flight; Init must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Survival.Game.Items
{
    internal static class ItemContainer
    {
        public static List<Weapon>  Weapons;
        public static List<Bullet>  BulletsTravelling;

        public static void Init()
        {
            Weapons             = new List<Weapon>();
            BulletsTravelling   = new List<Bullet>();
        }

        public static void CreateWeapons()
        {
            StreamReader reader = new StreamReader("weapon");

            while (!reader.EndOfStream)
            {
                // A line needs eleven columns: 0 goes to both bullet and weapon, 1 to 7 to the
                // weapon, 8 to 10 to the bullet; a shorter line or non-numeric field throws.
                string[]    line    = reader.ReadLine().Split('\t');
                Bullet      bullet  = new Bullet(Convert.ToInt32(line[0]), Convert.ToSingle(line[8]), Convert.ToSingle(line[9]), Convert.ToInt32(line[10]));
                Weapon      weapon  = new Weapon(Convert.ToInt32(line[0]), line[1], line[2], Convert.ToInt32(line[3]), Convert.ToInt32(line[4]), Convert.ToInt32(line[5]), Convert.ToSingle(line[6]), Convert.ToSingle(line[7]), bullet);

                Weapons.Add(weapon);
            }

            reader.Dispose();
        }
    }
}
