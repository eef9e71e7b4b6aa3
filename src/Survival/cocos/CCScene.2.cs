using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;


namespace Survival.cocos
{
    /// <summary>
    /// Callback that takes no arguments and returns nothing.
    /// </summary>
    public delegate void CallFuncNoArgs();
}
