/*
 * Top-level program modes: menu, game, pause, quit; ScreenState holds the current one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Survival
{
    enum GameState
    {
        Menu,
        Game,
        Quit,
        Pause
    }
}
