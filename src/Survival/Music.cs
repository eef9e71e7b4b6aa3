/*
 * Plays random songs one after another, with a pause of at least MusicPlayDelayBetweenSongs once
 * playback stops. Pressing M stops the current song, and the pause then starts counting again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Survival
{
    static class Music
    {
        static List<int> played = new List<int>();
        static int index = 0;
        static int LastStopElapsed = 0;

        public static void Start(GameTime gameTime)
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                LastStopElapsed += gameTime.ElapsedGameTime.Milliseconds;
                if (LastStopElapsed > Options.MusicPlayDelayBetweenSongs)
                {
                    // Picks a song index at random each time, so the same song can play twice in a
                    // row.
                    index = Helpers.Rand.GetInteger(ContentContainer.Songs.Count);

                    MediaPlayer.Play(ContentContainer.Songs[index]);
                    MediaPlayer.Volume = Options.MusicVolume;
                    played.Add(index);
                    LastStopElapsed = 0;
                }
            }

            if (Input.keyboardState.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.M))
               MediaPlayer.Stop();
        }

        public static void ChangeVolume()
        {
            MediaPlayer.Volume = Options.MusicVolume;
        }
    }
}
