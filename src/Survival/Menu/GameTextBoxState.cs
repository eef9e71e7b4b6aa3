/*
 * Mouse states of a menu text box: away, hovering, or clicked.
 */
namespace Survival.Menu
{
    enum GameTextBoxState
    {
        MouseOut,
        MouseOn,
        MouseClicked
    }
}
