/*
 * Runs a truck that ferries wood from Industry ground back to where it started. While not
 * returning, it heads for the nearest untaken wood resource on an Industry-influence tile, takes
 * it on arrival and turns back. Reaching initPosition again clears returning and adds
 * industryXPperWood to the team's XP. The position update runs first, so a speed chosen this frame
 * moves the truck on the next frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public enum TruckMode {CollectWood, CollectOre};

    public class Truck: Object2D
    {
        public static float truckSpeed = 20.0f;
        Resource closestWood;
        TruckMode mode;
        public bool returning;
        public Vector2 initPosition;

        public Truck(Vector2 position)
        {
            this.position = position;
            speed = new Vector2(0.0f, 0.0f);
            mode = TruckMode.CollectWood;
            returning = false;
            initPosition = position;
        }

        public override void DoLogic(float deltaTime)
        {
            // Moves with the speed set on the previous frame, before this frame's target is
            // chosen.
            position += (speed * deltaTime);

            Map.Influence influence = Map.Influence.Num;

            // Only CollectWood has behaviour; in CollectOre the truck keeps its last speed.
            if (mode == TruckMode.CollectWood)
            {
                if (returning == false)
                {
                    double closestDistance = Math.Pow(10, 6);
                    closestWood = null;
                    foreach (Resource r in MapManager.woodResource.resources.Values)
                    {
                        // Each wood position maps to its tile row-major, column plus row times
                        // mapWidth, to read that tile's influence.
                        int xGrid = (int)(r.position.X / Map.tileSize);
                        int yGrid = (int)(r.position.Y / Map.tileSize);
                        influence = Bias.map.influenceMap[xGrid + yGrid * Map.mapWidth];

                        double distance = Vector2.Distance(position, r.position);

                        if (distance < closestDistance && r.taken == false && influence == Map.Influence.Industry)
                        {
                            closestDistance = distance;
                            closestWood = r;
                        }
                    }

                    if (closestWood != null)
                    {
                        setMoveTo(closestWood.position, truckSpeed);
                        // Within 10 units it takes the wood: marking it taken and removing it
                        // keeps other trucks and seekers off it, and returning switches to the
                        // trip back.
                        if (closestDistance < 10)
                        {
                            closestWood.taken = true;
                            MapManager.woodResource.removeResource(closestWood);
                            returning = true;
                        }
                    }
                    else
                    {
                        // No wood left on Industry ground: the truck stops where it is.
                        speed = Vector2.Zero;
                    }
                }
                else
                {
                    setMoveTo(initPosition, truckSpeed);

                    float distanceToInit = Vector2.Distance(position, initPosition);
                    // Within 10 units of home the load counts as delivered, and the truck seeks
                    // wood again on the next frame.
                    if (distanceToInit < 10)
                    {
                        returning = false;
                        Bias.team.XP += Team.industryXPperWood;
                    }
                }
            }
        }

        public override void draw()
        {
            Vector2 posOnScreen = Bias.camera.offset(position);

            Bias.spriteBatch.Draw(Bias.truckTexture, posOnScreen, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom * 0.5f, SpriteEffects.None, 0);
        }
    }
}
