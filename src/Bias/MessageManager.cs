/*
 * Keeps the list of live messages and drops each one once its spawnLength in seconds has passed
 * since creation. size and the indexer let callers walk the remaining messages.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Bias
{
    public class MessageManager
    {
        List<Message> messages;

        public MessageManager()
        {
            messages = new List<Message>();
        }

        public void addMessage(string text, Color colour, float spawnLength)
        {
            Message newMessage = new Message(text, colour, spawnLength);
            messages.Add(newMessage);
        }

        public void update()
        {
            for (int i = 0; i < messages.Count; i++)
            {
                Message currMessage = messages[i];
                // Age is measured on the wall clock rather than from frame deltas.
                DateTime time = DateTime.Now;
                double elapsedTime = (time - currMessage.time).TotalSeconds;
                if (elapsedTime > currMessage.spawnLength)
                {
                    messages.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that slid into slot i from
                    // being skipped.
                    i--;
                }
            }
        }

        public int size()
        {
            return messages.Count;
        }

        public Message this[int index]
        {
            get { return messages[index]; }
            set { messages[index] = value; }
        }
    }
}
