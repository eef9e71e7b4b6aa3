/*
 * Mouse states of a menu button: away, hovering, or clicked.
 */
namespace Survival.Menu
{
    enum GameButtonState
    { 
        MouseOut,
        MouseOn,
        MouseClicked
    }
}
