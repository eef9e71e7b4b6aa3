/*
 * Takes one input snapshot per frame and keeps the previous mouse state, so changes such as
 * scroll-wheel movement can be detected. It must run before any code reads these fields.
 */
using Microsoft.Xna.Framework.Input;

namespace Survival
{
    static class Input
    {
        public static MouseState mouseStateCurrent, mouseStatePrevious;
        public static KeyboardState keyboardState;

        public static void Update()
        {
            mouseStatePrevious = mouseStateCurrent;
            mouseStateCurrent = Mouse.GetState();

            keyboardState = Keyboard.GetState();
        }
    }
}
