/*
 * Runs and draws a wandering animal that walks to the nearest free food and eats it. Each frame
 * DoLogic does one of two things. It heads for the closest untaken food resource within
 * maxFoodDistance and removes it from MapManager.foodResource on arrival. Otherwise it wanders on
 * random headings that keep it on the map and off water. initPosition anchors the wander: straying
 * more than 15 tiles from it turns the animal back, and it moves to each food spot the animal
 * heads for. draw picks one of four textures from the type rolled at construction.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public enum AnimalType
    {
        Horse, Cow, Wolf, Sheep
    }

    public class Animal: Object2D
    {
        /// <summary>
        /// Food farther than this from the animal is ignored and the animal wanders instead.
        /// </summary>
        public static float maxFoodDistance = 500;

        /// <summary>
        /// Seconds left on the current wander heading; the starting -1 makes the first wander frame
        /// roll a new heading. It counts down every frame, also while chasing food.
        /// </summary>
        float movementTime;
        Vector2 initPosition;
        AnimalType type;

        Resource closestFood;

        public Animal()
            : base()
        {

        }

        public Animal(Vector2 position)
        {
            this.position = position;
            speed = new Vector2(0.0f, 0.0f);
            movementTime = -1;
            initPosition = position;
            // Next(4) returns 0 to 3, matching the four AnimalType values in order.
            type = (AnimalType)Bias.random.Next(4);
        }

        public override void DoLogic(float deltaTime)
        {
            movementTime -= deltaTime;

            // A sentinel of one million, so any food resource closer than that can become the
            // candidate.
            double closestDistance = Math.Pow(10,6);
            closestFood = null;
            foreach (Resource r in MapManager.foodResource.resources.Values)
            {
                double distance = Vector2.Distance(position, r.position);
                if (distance < closestDistance && r.taken == false)
                {
                    closestDistance = distance;
                    closestFood = r;
                }
            }

            if (closestFood != null && closestDistance < maxFoodDistance)
            {
                // Moves at its current speed, or at 5 to 10 if it is standing still.
                float foodSpeed = speed.Length();
                if (foodSpeed == 0)
                    foodSpeed = 5 + (float)(Bias.random.NextDouble() * 5);
                setMoveTo(closestFood.position, foodSpeed);
                // The chosen food's spot becomes the new home that later wandering is pulled back
                // to.
                initPosition = closestFood.position;
                // Within 10 units the food is eaten: marking it taken keeps other seekers from
                // choosing it, and removal takes it off the map.
                if (closestDistance < 10)
                {
                    closestFood.taken = true;
                    MapManager.foodResource.removeResource(closestFood);
                }
                position += (speed * deltaTime);
            }
            else
            {
                if (movementTime < 0)
                {
                    // Each component falls in [-10, 10), and the heading is held for up to 5
                    // seconds.
                    speed.X = (float)(Bias.random.NextDouble() * 20 - 10);
                    speed.Y = (float)(Bias.random.NextDouble() * 20 - 10);
                    movementTime = (float)(Bias.random.NextDouble() * 5);
                }
                
                Vector2 newPosition = position + speed * deltaTime;
                Vector2 distanceToInit = position - initPosition;
                // Beyond 15 tiles from home the animal turns back at 5 to 10 units per second,
                // with movementTime set to about the travel time so no new random heading
                // interrupts the return.
                if (distanceToInit.Length() > 15 * Map.tileSize)
                {
                    float returnSpeed = 5 + (float)(Bias.random.NextDouble() * 5);
                    setMoveTo(initPosition, returnSpeed);
                    movementTime = distanceToInit.Length() / returnSpeed;
                    newPosition = position + speed * deltaTime;
                }

                // Tries up to 100 new headings until the next tile is on the map and not water,
                // meaning blue above 249 or teal; if none is found it stays where it is.
                int tries = 0;
                // The bounds checks come first so that || short-circuits before the tiles array is
                // indexed with an off-map position; tiles are row-major, column plus row times
                // mapWidth.
                while ((newPosition.X < 0 || newPosition.Y < 0 || newPosition.X >= Map.mapWidth * Map.tileSize || newPosition.Y >= Map.mapHeight * Map.tileSize
                    || Bias.map.tiles[(int)(newPosition.X / Map.tileSize) + (int)(newPosition.Y / Map.tileSize) * Map.mapWidth].B > 249 || Bias.map.tiles[(int)(newPosition.X / Map.tileSize) + (int)(newPosition.Y / Map.tileSize) * Map.mapWidth] == Color.Teal) && tries < 100)
                {
                    speed.X = (float)(Bias.random.NextDouble() * 20 - 10);
                    speed.Y = (float)(Bias.random.NextDouble() * 20 - 10);
                    movementTime = (float)(Bias.random.NextDouble() * 5);

                    newPosition = position + speed * deltaTime;
                    tries++;
                }

                if (tries < 100)
                    position = newPosition;
            }
        }

        public override void draw()
        {
            Texture2D texture = null;
            if(type == AnimalType.Horse)
                texture = Bias.horseTexture;
            else if (type == AnimalType.Wolf)
                texture = Bias.wolfTexture;
            else if (type == AnimalType.Cow)
                texture = Bias.cowTexture;
            else if (type == AnimalType.Sheep)
                texture = Bias.sheepTexture;
            
            Vector2 posOnScreen = Bias.camera.offset(position);
            Bias.spriteBatch.Draw(texture, posOnScreen, null, Color.White, 0.0f, Vector2.Zero, Bias.camera.zoom, SpriteEffects.None, 0);
        }
    }
}
