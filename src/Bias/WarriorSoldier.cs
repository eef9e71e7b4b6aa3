/*
 * Runs a nomad warrior that hunts animals and mines inside Nomads-influence territory. With no
 * target, it searches objectManager for the closest Animal on a Nomads tile, and only if none is
 * found, the closest such Mine. If there is still nothing, it wanders on random headings kept to
 * Nomads land and off water. Reaching an animal's tile queues the animal for deletion and gives
 * the team XP and power. Reaching a mine's tile drains it at 10 units per second until empty, then
 * queues the mine for deletion. Deletions go through objectsToDelete, so targets leave objects
 * only after the manager's logic loop.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    class WarriorSoldier: Object2D
    {
        enum WarriorType
        {
            type1, type2
        };

        /// <summary>
        /// Null while idle; otherwise the Animal or Mine being chased, the only two types ever
        /// assigned here.
        /// </summary>
        public Object2D target;
        private WarriorType type;
        /// <summary>
        /// Seconds left on the idle wander heading; it counts down only while the warrior has no
        /// target.
        /// </summary>
        public float movementTime;
        /// <summary>
        /// The spawn point the warrior walks back to whenever it stands outside Nomads influence.
        /// </summary>
        Vector2 initPosition;

        public WarriorSoldier(Vector2 position)
        {
            this.position = position;
            this.initPosition = position;
            speed = new Vector2(0.0f, 0.0f);
            movementTime = -1;
            double randNum = Bias.random.NextDouble();
            if (randNum < 0.5)
                type = WarriorType.type1;
            else
                type = WarriorType.type2;
        }

        public override void DoLogic(float deltaTime)
        {
            if (target == null)
            {
                // A one-million sentinel shared by the animal and mine searches; the mine search
                // runs only when no animal was found.
                float closestDist = 1000000;
                for (int i = 0; i < Bias.objectManager.objects.Count; i++)
                {
                    Animal animalObj = Bias.objectManager.objects[i] as Animal;
                    if (animalObj != null)
                    {
                        float distance = (position - animalObj.position).Length();
                        int xGrid = (int)(animalObj.position.X / Map.tileSize);
                        int yGrid = (int)(animalObj.position.Y / Map.tileSize);
                        if (Bias.map.influenceMap[xGrid + yGrid * Map.mapWidth] == Map.Influence.Nomads)
                        {
                            if (distance < closestDist)
                            {
                                // setMoveTo is called for each nearer animal found, so after the
                                // loop the warrior is aimed at the closest one, at 12.5 units per
                                // second.
                                setMoveTo(animalObj.position, 25.0f / 2);
                                target = animalObj;
                                closestDist = distance;
                                movementTime = -1;
                            }
                        }
                    }
                }

                if (target == null)
                {
                    for (int i = 0; i < Bias.objectManager.objects.Count; i++)
                    {
                        Mine mineObj = Bias.objectManager.objects[i] as Mine;
                        if (mineObj != null)
                        {
                            float distance = (position - mineObj.position).Length();
                            int xGrid = (int)(mineObj.position.X / Map.tileSize);
                            int yGrid = (int)(mineObj.position.Y / Map.tileSize);
                            if (Bias.map.influenceMap[xGrid + yGrid * Map.mapWidth] == Map.Influence.Nomads)
                            {
                                if (distance < closestDist)
                                {
                                    // The mine is aimed at only here; the mine branch below never
                                    // calls setMoveTo, and Mine.DoLogic never moves a mine, so
                                    // this heading carries the warrior to it.
                                    setMoveTo(mineObj.position, 25.0f / 2);
                                    target = mineObj;
                                    closestDist = distance;
                                    movementTime = -1;
                                }
                            }
                        }
                    }
                }

                if (target == null)
                {
                    movementTime -= deltaTime;
                    if (movementTime < 0)
                    {
                        // Components fall in [-10, 10), and the heading is held for up to 10
                        // seconds, twice as long as an Animal's.
                        speed.X = (float)(Bias.random.NextDouble() * 20 - 10);
                        speed.Y = (float)(Bias.random.NextDouble() * 20 - 10);
                        movementTime = (float)(Bias.random.NextDouble() * 10);
                    }

                    int xGridInit = (int)(position.X / Map.tileSize);
                    int yGridInit = (int)(position.Y / Map.tileSize);
                    Vector2 newPosition = position + speed * deltaTime;
                    // Standing outside Nomads influence sends the warrior home at 5 to 10 units
                    // per second, with movementTime set to about the travel time.
                    if (Bias.map.influenceMap[xGridInit + yGridInit * Map.mapWidth] != Map.Influence.Nomads)
                    {
                        Vector2 distanceToInit = position - initPosition;
                        float returnSpeed = 5 + (float)(Bias.random.NextDouble() * 5);
                        setMoveTo(initPosition, returnSpeed);
                        movementTime = distanceToInit.Length() / returnSpeed;
                        newPosition = position + speed * deltaTime;
                    }
                    else
                    {
                    
                        int xGrid = (int)(newPosition.X / Map.tileSize);
                        int yGrid = (int)(newPosition.Y / Map.tileSize);
                        int tries = 0;
                        // Re-rolls up to 100 headings until the next tile is Nomads ground and not
                        // water, meaning blue above 249 or teal. Unlike Animal, the last rolled
                        // heading is used even after 100 misses.
                        while ((Bias.map.influenceMap[xGrid + yGrid * Map.mapWidth] != Map.Influence.Nomads ||
                            Bias.map.tiles[xGrid + yGrid * Map.mapWidth].B > 249 || Bias.map.tiles[xGrid + yGrid * Map.mapWidth] == Color.Teal) && tries < 100)
                        {
                            speed.X = (float)(Bias.random.NextDouble() * 20 - 10);
                            speed.Y = (float)(Bias.random.NextDouble() * 20 - 10);
                            movementTime = (float)(Bias.random.NextDouble() * 10);
                            newPosition = position + speed * deltaTime;

                            xGrid = (int)(newPosition.X / Map.tileSize);
                            yGrid = (int)(newPosition.Y / Map.tileSize);
                            tries++;
                        }
                    }

                    // The idle move is applied here; the final position update below is on the
                    // other branch and does not run.
                    position = newPosition;
                }
            }
            else
            {
                Animal animalTarget = target as Animal;
                Mine mineTarget = target as Mine;

                if (animalTarget != null)
                {
                    // Re-aimed every frame because the animal keeps moving.
                    setMoveTo(target.position, 25.0f / 2);

                    int xGrid = (int)(position.X / Map.tileSize);
                    int yGrid = (int)(position.Y / Map.tileSize);
                    int xGridTarget = (int)(target.position.X / Map.tileSize);
                    int yGridTarget = (int)(target.position.Y / Map.tileSize);

                    // A catch happens when both stand in the same tile, not at a fixed distance.
                    if (xGrid == xGridTarget && yGrid == yGridTarget)
                    {
                        // Rewards only if the animal is still in objects, so one already deleted
                        // on an earlier frame gives nothing and is not queued again.
                        bool stillListed = false;
                        for (int i = 0; i < Bias.objectManager.objects.Count; i++)
                        {
                            if (Bias.objectManager.objects[i] == target)
                            {
                                stillListed = true;
                                break;
                            }
                        }

                        if (stillListed)
                        {
                            Bias.objectManager.objectsToDelete.Add(target);
                            // Each kill adds 100 XP and 100 power; from 30 power a kill gives 130,
                            // cut back to 100 while maxPower keeps its initial value, so any kill
                            // refills power.
                            Bias.team.XP += 100;
                            // Power is capped at maxPower after each kill.
                            Bias.team.power += 100;

                            if (Bias.team.power > Team.maxPower)
                                Bias.team.power = Team.maxPower;
                        }
                        // The warrior stops and goes back to searching on the next frame.
                        target = null;
                        speed = new Vector2(0.0f, 0.0f);
                    }
                }
                else if (mineTarget != null)
                {
                    int xGrid = (int)(position.X / Map.tileSize);
                    int yGrid = (int)(position.Y / Map.tileSize);
                    int xGridTarget = (int)(target.position.X / Map.tileSize);
                    int yGridTarget = (int)(target.position.Y / Map.tileSize);

                    // Mining starts once the warrior enters the mine's tile, where it stops.
                    if (xGrid == xGridTarget && yGrid == yGridTarget)
                    {
                        speed = new Vector2(0.0f, 0.0f);

                        // At 10 units per second a deltaTime of 0.02 mines 0.2. If only 0.05
                        // remains, minedAmount becomes 0.05, the mine is emptied and queued for
                        // deletion, and the warrior loses its target.
                        float minedAmount = 10.0f * deltaTime;
                        if (minedAmount > mineTarget.resourcesRemaining)
                        {
                            minedAmount = mineTarget.resourcesRemaining;
                            mineTarget.resourcesRemaining = 0.0f;
                            Bias.objectManager.objectsToDelete.Add(target);
                            target = null;
                        }
                        else
                            mineTarget.resourcesRemaining -= minedAmount;

                        // A running total of everything mined, shared through Bias.
                        Bias.totalMinedResources += minedAmount;

                        // One XP for every ten units mined, so mining 0.2 units gives 0.02 XP.
                        Bias.team.XP += minedAmount * 0.1f;

                    }
                }

                // An idle wander has already moved above, so only a warrior with a target moves
                // here.
                position += (speed*deltaTime);
            }
        }

        public override void draw()
        {
            Texture2D texture = null;
            // type was rolled 50/50 at construction.
            if (type == WarriorType.type1)
            {
                texture = Bias.warriorTexture1;
            }
            else
            {
                texture = Bias.warriorTexture2;
            }
            Vector2 posOnScreen = Bias.camera.offset(position);
            Bias.spriteBatch.Draw(texture, posOnScreen, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom, SpriteEffects.None, 0);
        }
    }
}
