/*
 * Models one gun as a small state machine. Firing moves it from ReadyToFire to WaitingFireDelay,
 * then back to ready, or into WaitingReloadDelay when the clip is empty, and reloading returns it
 * to ready. Each Update first copies the player's position and angle, then advances the state.
 * Each shot clones the template bullet and adds the copy to ItemContainer.BulletsTravelling, where
 * other code moves it. Timers add up the milliseconds part of each frame's elapsed time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Survival.Game.Items
{
    class Weapon
    {

        // Public ===========================================
        public string Name;
        public string Type;
        /// <summary>
        /// Starts at ClipSize, drops by one per shot, and is refilled only when a reload finishes.
        /// </summary>
        public int Ammunation; // How much bullets left in current clip
        public int ClipSize; // max Bullet count
        public float Deviation; // deviation of bullet path
        public float Weight; // weight of weapon
        // =================================================


        // Private ==========================================
        int Id;
        WeaponState State;
        int DelayFire; // delay for fire after firing a bullet
        int DelayReload; // delay for reload after empty clip
        int LastFiredElapsedTime;
        int LastReloadedElapsedTime;
        /// <summary>
        /// Adds up time only on frames that fire, so deviation comes in once enough firing time has
        /// passed rather than on every shot.
        /// </summary>
        int LastDeviationElapsed;

        Vector2 Position;
        Vector2 Origin;
        float Angle;

        Texture2D Texture;
        SoundEffect SoundFire;
        SoundEffect SoundReload;
        Bullet bullet;
        // =================================================

        // Constructor ======================================
        public Weapon(int id, string name, string type, int clipSize, int delayFire, int delayReload, float deviation, float weight, Bullet bullet)
        {
            Id = id;
            Name = name;
            Type = type;
            ClipSize = clipSize;
            DelayFire = delayFire;
            DelayReload = delayReload;
            Deviation = deviation;
            Weight = weight;

            State = WeaponState.ReadyToFire;
            LastFiredElapsedTime = 0;
            LastReloadedElapsedTime = 0;
            Ammunation = clipSize;
            LastDeviationElapsed = 0;

            // Looks up textures and sounds by id, so ContentContainer must be loaded before any
            // weapon is built.
            Texture = ContentContainer.WeaponTextures[Id];
            SoundFire = ContentContainer.WeaponFireSounds[Id];
            SoundReload = ContentContainer.WeaponReloadSounds[Id];

            this.bullet = bullet;
        }
        // =================================================

        // Draw =============================================
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White, Angle, Origin, 1.0f, SpriteEffects.None, 0);
        }
        // =================================================

        // Update ===========================================
        public void Update(GameTime gameTime, Vector2 playerPosition, float playerAngle)
        {
            // The angle is set before UpdateFiringState, so a deviation added while firing affects
            // only this frame's bullet; the next frame resets the angle to the player's.
            UpdateAngle(gameTime, playerAngle);
            UpdateOrigin();
            UpdatePosition(playerPosition);
            UpdateFiringState(gameTime);
        }
        #region UpdateFiringState()
        void UpdateFiringState(GameTime gameTime)
        {
            switch (State)
            {
                case WeaponState.ReadyToFire:
                    // Fires only on a frame where the button is held and the state is ready, so
                    // holding the button gives automatic fire at the pace of DelayFire.
                    if (Input.mouseStateCurrent.LeftButton == ButtonState.Pressed)
                    {
                        Fire(gameTime);
                    }
                    break;
                case WeaponState.WaitingFireDelay:
                    WaitFireDelay(gameTime);
                    break;
                case WeaponState.WaitingReloadDelay:
                    Reload(gameTime);
                    break;
                default:
                    break;
            }
        }
        void Fire(GameTime gameTime)
        {
            SoundFire.Play(Options.EffectVolume, 0, 0);
            LastDeviationElapsed += gameTime.ElapsedGameTime.Milliseconds;

            if (LastDeviationElapsed > Options.WeaponDeviationFrequency)
            {
                Angle += Helpers.Rand.GetFloat * Deviation;
                LastDeviationElapsed = 0;
            }

            // Copies the template so each bullet in flight has its own position and energy,
            // separate from the shared template.
            Bullet bul = new Bullet(bullet);

            bul.Fire(Position, Angle);
            ItemContainer.BulletsTravelling.Add(bul);
            Ammunation--;
            State = WeaponState.WaitingFireDelay;
        }
        void WaitFireDelay(GameTime gameTime)
        {
            // An empty clip goes straight to reloading without waiting out the fire delay, and
            // LastFiredElapsedTime keeps whatever it had built up.
            if (Ammunation == 0)
            {
                State = WeaponState.WaitingReloadDelay;
                return;
            }

            LastFiredElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            // Uses a strict comparison: with DelayFire 100 and 16 ms frames, the weapon is ready
            // again after the seventh frame, since 112 > 100.
            if (LastFiredElapsedTime > DelayFire)
            {
                State = WeaponState.ReadyToFire;
                LastFiredElapsedTime = 0;
            }
        }
        void Reload(GameTime gameTime)
        {
            // The counter is 0 only on the first reload frame, so the sound plays once per reload.
            if (LastReloadedElapsedTime == 0)
            {
                SoundReload.Play(Options.EffectVolume, 0, 0);
            }

            LastReloadedElapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            if (LastReloadedElapsedTime > DelayReload)
            {
                Ammunation = ClipSize;
                State = WeaponState.ReadyToFire;
                LastReloadedElapsedTime = 0;
            }
        }
        #endregion
        void UpdateAngle(GameTime gameTime, float playerAngle)
        {
            Angle = playerAngle;
        }
        void UpdateOrigin()
        {
            // Puts the pivot a quarter of the texture's width before its left edge and at half its
            // height, so the sprite is drawn in front of the player along the aim angle rather
            // than centred on the player.
            Origin = new Vector2(-Texture.Width / 4, Texture.Height / 2);
        }
        void UpdatePosition(Vector2 playerPosition)
        {
            Position = playerPosition;
        }
        // =================================================
    }
}
