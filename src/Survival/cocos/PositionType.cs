/*
 * Two position modes, Free and Grouped.
 */
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;


namespace Survival.cocos
{
    public enum PositionType
    {
        Free,
        Grouped
    }
}
