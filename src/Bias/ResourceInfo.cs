/*
 * Groups the flags and counters for collecting and building: a new structure's position,
 * collecting, building and dropping-off flags, the collected amount, a distance and a timer. All
 * start false or zero.
 */
using Microsoft.Xna.Framework;

namespace Bias
{
    public class ResourceInfo
    {
        public Vector2 newStructurePosition;
        public bool collectingFromStructure;
        public bool buildingStructure;
        public bool droppingOff;
        public int collectedAmount;
        public float distanceToStructure;
        public int timeSinceResource;

        public ResourceInfo()
        {
            newStructurePosition = new Vector2();
            collectingFromStructure = false;
            buildingStructure = false;
            droppingOff = false;
            collectedAmount = 0;
            distanceToStructure = 0.0f;
        }
    }
}
