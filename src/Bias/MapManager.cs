/*
 * Scatters resource items across the map by random sampling. setupResources must run first to
 * create the wood and food managers. loadResources then makes woodAmount and foodAmount placement
 * attempts, and addResourcesToMap adds further wood attempts during play, timed by Bias.counter.
 * Each attempt picks a random tile and keeps it only if the tile's colour matches the manager's
 * tile colour. A kept item is offset within its tile, tagged with the patch that contains it, and
 * stored near its position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public class MapManager
    {
        /// <summary>
        /// woodAmount counts placement attempts, not placed items: an attempt that lands on a
        /// non-matching tile or repeats an id adds nothing, so fewer items may be placed.
        /// </summary>
        public static int woodAmount = 100000;
        public static ResourceManager woodResource;
        public static int woodAddFreq = 0;
        public static int woodAddMultiple = 0;

        public static int foodAmount = 0;
        public static ResourceManager foodResource;

        public static void setupResources()
        {
            woodResource = new ResourceManager(ResourceType.Wood, Map.forest.colour);
            foodResource = new ResourceManager(ResourceType.Food, Color.Green);
        }

        //Adds resources to map over time
        public static void addResourcesToMap()
        {
            if (woodAddFreq != 0)
            {
                // Every woodAddFreq frames, woodAddMultiple placement attempts are made. A multiple
                // of zero adds nothing.
                if (Bias.counter % woodAddFreq == 0)
                {
                    addResource(woodAddFreq, woodAddMultiple, woodResource);
                }
            }
            else
            {
                // With a zero frequency, woodAddMultiple placement attempts are made every frame.
                addResource(woodAddFreq, woodAddMultiple, woodResource);
            }
        }

        public static void loadResources()
        {
            for (int i = 0; i < woodAmount; i++)
            {
                addResource(woodResource);
            }
            for (int i = 0; i < foodAmount; i++)
            {
                addResource(foodResource);
            }
        }

        /// <summary>
        /// Returns the first patch rectangle that contains the tile coordinates, or -1 if none
        /// does. Edges are inclusive on every side, so a point on a shared border goes to the
        /// lower-indexed patch.
        /// </summary>
        public static int getPatchIndex(int x, int y)
        {
            int patchIndex = -1;
            for (int i = 0; i < Bias.map.patches.Count; i++)
            {
                Rectangle patch = Bias.map.patches[i];
                if (x >= patch.Left && x <= patch.Left + patch.Width && y >= patch.Top && y <= patch.Top + patch.Height)
                {
                    patchIndex = i;
                    break;
                }
            }
            return patchIndex;
        }

        public static void addResource(ResourceManager resourceManager)
        {
            Vector2 mapPosition = new Vector2(Bias.random.Next(Map.mapWidth), Bias.random.Next(Map.mapHeight));
            // Tiles are stored row by row: on a map 100 tiles wide, tile (3, 2) is at index 3 + 2
            // * 100 = 203.
            if (Bias.map.tiles[(int)(mapPosition.X + (mapPosition.Y * Map.mapWidth))] == resourceManager.tileColour)
            {
                int patchIndex = getPatchIndex((int)mapPosition.X, (int)mapPosition.Y);
                Vector2 position = new Vector2(mapPosition.X * Map.tileSize, mapPosition.Y * Map.tileSize);
                // The offset runs from -tileSize/2 to tileSize/2 - 1; with tileSize 8, Next(8)
                // gives 0 to 7, and subtracting 4 gives -4 to 3 pixels.
                position.X += Bias.random.Next(Map.tileSize) - (Map.tileSize / 2);
                position.Y += Bias.random.Next(Map.tileSize) - (Map.tileSize / 2);

                Resource resource = new Resource(resourceManager.resourceType, position.X, position.Y, patchIndex);

                if (!resourceManager.resources.Contains(resource.id))
                {
                    //add resource to an index close to its position
                    int resourceIdsIndex = ResourceManager.getResourceIdsIndex(position);

                    resourceManager.addResource(resourceIdsIndex, resource);
                }
            }
        }

        /// <summary>
        /// Both branches make addMultiple calls to the single-resource overload, so the frequency
        /// argument does not change what happens here.
        /// </summary>
        public static void addResource(int resourceAddFreq, int addMultiple, ResourceManager resource)
        {
            if (addMultiple != 0)
            {
                if (resourceAddFreq != 0)
                {
                    for (int i = 0; i < addMultiple; i++)
                    {
                        addResource(resource);
                    }
                }
                else
                {
                    for (int i = 0; i < addMultiple; i++)
                    {
                        addResource(resource);
                    }
                }
            }
        }
    }
}
