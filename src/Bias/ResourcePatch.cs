/*
 * Pairs a rectangular map area with the resource type it holds.
 */
using Microsoft.Xna.Framework;

namespace Bias
{
    public class ResourcePatch
    {
        public Rectangle patch;
        public ResourceType type;

        public ResourcePatch(Rectangle patch, ResourceType type)
        {
            this.patch = patch;
            this.type = type;
        }
    }
}
