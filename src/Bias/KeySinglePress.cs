/*
 * Pairs a keyboard key with its current and previous down flags.
 */
using Microsoft.Xna.Framework.Input;

namespace Bias
{
    public class KeySinglePress
    {
        public Keys key;
        public bool prevDown;
        public bool isDown;

        public KeySinglePress(Keys key)
        {
            this.key = key;
        }
    }
}
