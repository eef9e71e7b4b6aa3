/*
 * Static holder of the current GameState, readable and settable from anywhere.
 */
namespace Survival
{
    static class ScreenState
    {
        public static GameState ScrState;
    }
}
