/*
 * Holds one message: its text, colour, lifetime in seconds and the wall-clock time it was created,
 * which MessageManager uses to expire it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Bias
{
    public class Message
    {
        public string text;
        public Color colour;
        public float spawnLength;
        public DateTime time;

        public Message(string text, Color colour, float spawnLength)
        {
            this.text = text;
            this.colour = colour;
            this.spawnLength = spawnLength;
            this.time = DateTime.Now;
        }
    }
}
