/*
 * Indexes the resources of one type in two ways: a Hashtable from id to object, and a coarse grid
 * where each cell lists the ids inside it. addResource trusts the cell index the caller passes in,
 * while removeResource recomputes the cell from the object's current position. An object that
 * changed cell in between stays listed in its old cell.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections;

namespace Bias
{
    public class ResourceManager
    {
        public static int resourceTypeCount = 3;
        public static int resourceTileSize = 10;

        public List<int>[] resourceIdsMap;
        public ResourceType resourceType;
        public Hashtable resources;

        public Color tileColour;

        public ResourceManager(ResourceType resourceType, Color tileColour)
        {
            this.resourceType = resourceType;

            this.tileColour = tileColour;

            resourceIdsMap = new List<int>[(Map.mapWidth / resourceTileSize) * Map.mapHeight / resourceTileSize];

            for (int y = 0; y < Map.mapHeight / resourceTileSize; y++)
            {
                for (int x = 0; x < Map.mapWidth / resourceTileSize; x++)
                {
                    resourceIdsMap[x + y * Map.mapWidth / resourceTileSize] = new List<int>();
                }
            }

            resources = new Hashtable();
        }

        public void addResource(int index, Object2D resource)
        {
            // Hashtable.Add throws on a duplicate id before the grid is touched.
            resources.Add(resource.id, resource);
            resourceIdsMap[index].Add(resource.id);
        }

        public void removeResource(Object2D resource)
        {
            int index = getResourceIdsIndex(resource.position);
            resourceIdsMap[index].Remove(resource.id);
            resources.Remove(resource.id);
        }

        public static int getResourceIdsIndex(Vector2 position)
        {
            // Converts a pixel position to a grid cell by dividing by Map.tileSize and then by
            // resourceTileSize, truncating the result. For example, with a tileSize of 16, (400,
            // 170) gives column 2 and row 1.
            int x = (int)(position.X / Map.tileSize / ResourceManager.resourceTileSize);
            int y = (int)(position.Y / Map.tileSize / ResourceManager.resourceTileSize);
            return x + y * Map.mapWidth / ResourceManager.resourceTileSize;
        }
    }
}
