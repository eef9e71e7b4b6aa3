/*
 * Runs the player: movement from WASD, facing toward the aim cursor, a 32-frame walk animation,
 * step sounds, and weapon switching with the scroll wheel. Update sets speed, sound and texture
 * before HandleInput, so those steps react to the State left by the previous frame. It then passes
 * the new position and angle to the current weapon. Weapons are shared objects taken from
 * ItemContainer.Weapons, so ammo and timers carry over when the player switches away and back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Survival.Game.NPCs
{
    class Player
    {
        // Public
        public float Health;
        public Items.Weapon weapon;
        public Vector2 Position;

        // Private
        PlayerState State;
        int CurrentWeaponOrder;
        /// <summary>
        /// Stays full of nulls until LoadContent runs, so LoadContent must come before Draw or
        /// Update.
        /// </summary>
        Texture2D[] Texture;
        int TextureOrder;
        SoundEffect SoundStep;
        int SoundStepElapsed;
        Vector2 Origin;
        float Angle;
        Vector2 Direction;
        float Speed;

        // Constructor
        public Player()
        {
            Health = Options.PlayerHealth;
            State = PlayerState.Wait;
            CurrentWeaponOrder = 0;
            weapon = Items.ItemContainer.Weapons[CurrentWeaponOrder];

            Position = new Vector2(1024, 1024);
            // Rotates the sprite around a point 32 pixels in on each axis.
            Origin = new Vector2(32);
            Speed = Options.PlayerSpeed;
            Texture = new Texture2D[32];
            TextureOrder = 0;
        }

        // Load Content
        public void LoadContent()
        {
            for (int i = 0; i < 32; i++)
            {
                Texture[i] = ContentContainer.PlayerTextures[i];
            }

            SoundStep = ContentContainer.PlayerSounds[0];
        }

        // Draw
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture[TextureOrder], Position, null, Color.White, Angle, Origin, 1.0f, SpriteEffects.None, 0);
            weapon.Draw(spriteBatch);
        }

        // Update
        public void Update(GameTime gameTime, Vector2 aimCursorPosition)
        {
            UpdateSpeed();
            UpdateSound(gameTime);
            UpdateTextures();
            UpdateAngle(gameTime, aimCursorPosition);
            HandleInput();

            weapon.Update(gameTime, Position, Angle);
        }

        // Update Functions
        void UpdateSpeed()
        {
            // A heavier weapon slows the player by half its weight; for example, weight 4 gives
            // PlayerSpeed minus 2.
            Speed = Options.PlayerSpeed - weapon.Weight * 0.5f;
        }
        void UpdateSound(GameTime gameTime)
        {
            // The counter keeps growing while the player stands still, so the first step after
            // stopping can play at once. The counter is not advanced on the frame the sound plays.
            if (State == PlayerState.Walk && SoundStepElapsed > Options.PlayerSoundStepFrequency)
            {
                SoundStep.Play(Options.EffectVolume, 0, 0);
                SoundStepElapsed = 0;
            }
            else
            {
                SoundStepElapsed += gameTime.ElapsedGameTime.Milliseconds;
            }
        }
        void UpdateTextures()
        {
            switch (State)
            {
                case PlayerState.Walk:
                    // Advances one animation frame per update and wraps after index 31; standing
                    // still shows frame 0.
                    TextureOrder++;
                    if (TextureOrder == 32)
                        TextureOrder = 0;
                    break;
                case PlayerState.Wait:
                    TextureOrder = 0;
                    break;
            }
        }
        void UpdateAngle(GameTime gameTime, Vector2 aimCursorPosition)
        {
            double deltaX = aimCursorPosition.X - Position.X;
            double deltaY = aimCursorPosition.Y - Position.Y;
            // Returns radians, where 0 points along +X and, with screen Y pointing down, positive
            // angles turn clockwise. The cursor must be in the same world coordinates as Position.
            Angle = (float) Math.Atan2(deltaY, deltaX);
        }
        void HandleInput()
        {
            // Check for movement based on key presses

            Keys[] pressed = Input.keyboardState.GetPressedKeys();
            // Direction and State are rebuilt from scratch each frame, so releasing all keys stops
            // the player at once.
            Direction = Vector2.Zero;
            State = PlayerState.Wait;
            if (pressed.Length > 0)
            {
                foreach (Keys key in pressed)
                {
                    switch (key)
                    {
                        // Keyboard
                        case Keys.W:
                            // When opposite keys are held together, the one later in the
                            // pressed-keys array overwrites the axis value.
                            Direction.Y = -1;
                            State = PlayerState.Walk;
                            break;
                        case Keys.S:
                            Direction.Y = 1;
                            State = PlayerState.Walk;
                            break;
                        case Keys.A:
                            Direction.X = -1;
                            State = PlayerState.Walk;
                            break;
                        case Keys.D:
                            Direction.X = 1;
                            State = PlayerState.Walk;
                            break;
                    }
                }
            }

            // Scales a diagonal (1, 1) to about (0.7071, 0.7071), so diagonal movement has the
            // same length per frame as straight movement.
            if (Direction.X != 0 && Direction.Y != 0) // if moving diagonally
                Direction *= (float) Math.Sin(Math.PI / 4); // multiply by the sin of 45

            Position += Speed * Direction;

            // keep inside game bounds
            if (Position.X < Texture[TextureOrder].Width / 2)
                Position.X = Texture[TextureOrder].Width / 2;
            if (Position.X > Options.MapWidth - Texture[TextureOrder].Width / 2)
                Position.X = Options.MapWidth - Texture[TextureOrder].Width / 2;
            if (Position.Y < Texture[TextureOrder].Height / 2)
                Position.Y = Texture[TextureOrder].Height / 2;
            if (Position.Y > Options.MapHeight - Texture[TextureOrder].Height / 2)
                Position.Y = Options.MapHeight - Texture[TextureOrder].Height / 2;

            //Check if we switching weapons
            if (Input.mouseStateCurrent.ScrollWheelValue != Input.mouseStatePrevious.ScrollWheelValue)
            {
                if (Input.mouseStateCurrent.ScrollWheelValue < Input.mouseStatePrevious.ScrollWheelValue)
                {
                    CurrentWeaponOrder--;
                }
                else if (Input.mouseStateCurrent.ScrollWheelValue > Input.mouseStatePrevious.ScrollWheelValue)
                {
                    CurrentWeaponOrder++;
                }

                // Weapons unlock one per level, capped at index 13. At level 3 only indices 0 to 2
                // can be chosen: scrolling up from 2 wraps to 0, and scrolling down from 0 wraps
                // to 2.
                int weaponLimitIndex = Options.CurrentLevel - 1;
                
                if (weaponLimitIndex > 13)
                {
                    weaponLimitIndex = 13;
                }

                if (CurrentWeaponOrder < 0)
                {
                    CurrentWeaponOrder = weaponLimitIndex;
                }
                if (CurrentWeaponOrder > weaponLimitIndex)
                {
                    CurrentWeaponOrder = 0;
                }
                weapon = Items.ItemContainer.Weapons[CurrentWeaponOrder];
            }
        }
    }
}
