/*
 * Models one zombie: its health, attack cooldown, movement toward the player and sprite animation.
 * Update runs once per frame. While the zombie is alive, Update advances the attack cooldown,
 * cycles a movement timer through stop, direct and indirect phases, aims at the player, moves,
 * clamps to the map and then checks health. Once the zombie is Dead, Update only counts time
 * toward decay. Every Update ends by choosing a frame from a 48-slot texture array: 0–15 healthy,
 * 16–31 injured, 32–47 dead. Callers are expected to call SetProperties and LoadContent before
 * Update or Draw.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Survival.Helpers;

namespace Survival.Game.NPCs
{  
    enum ZombieHealthState
    { 
        Healthy,
        Injured,
        Dead,
        Decayed
    }

    enum ZombieMovementState
    { 
        Stopping,
        DirectMoving,
        IndirectMoving
    }

    enum ZombieAttackState
    { 
        ReadyToAttack,
        WaitingAttackDelay
    }


    class Zombie
    {
        // Properties
        public float Attack;
        /// <summary>
        /// Cooldown in milliseconds; UpdateAttackState returns AttackState to ReadyToAttack only
        /// once the accumulated time exceeds it.
        /// </summary>
        public int AttackDelay;
        /// <summary>
        /// Health is the starting maximum and CurrentHealth the remaining amount; falling below 40%
        /// of Health turns a Healthy zombie Injured.
        /// </summary>
        public float CurrentHealth;
        public float Health;
        public ZombieHealthState HealthState;
        /// <summary>
        /// Milliseconds since death; once it reaches Options.ZombieDecayTimeMs the state becomes
        /// Decayed.
        /// </summary>
        public int DeadElapsed;

        public Vector2 Position;
        /// <summary>
        /// Draw rotates the sprite around this point.
        /// </summary>
        public Vector2 Origin;
        private Vector2 Direction;
        public float Speed;
        /// <summary>
        /// Radians, set from Atan2 toward the player plus an optional per-zombie offset.
        /// </summary>
        private float Angle;
        private ZombieMovementState MovementState;
        /// <summary>
        /// Per-phase timers in milliseconds, each reset to zero when its phase ends.
        /// </summary>
        private int LastStopElapsed;
        private int LastDirectMoveElapsed;
        private int LastIndirectMoveElapsed;

        public ZombieAttackState AttackState;
        private int LastAttackElapsed;
            
        public Texture2D[] Texture;
        /// <summary>
        /// Current index into Texture; while alive it loops over [TextureMin, TextureMax), with
        /// TextureMax excluded.
        /// </summary>
        private int TextureOrder;
        private int TextureMax;
        private int TextureMin;


        // Initialization
        public Zombie()
        {
            HealthState = ZombieHealthState.Healthy;
            DeadElapsed = 0;
            Origin = new Vector2(32, 32);

            MovementState = ZombieMovementState.Stopping;
            LastStopElapsed = 0;
            LastDirectMoveElapsed = 0;
            LastIndirectMoveElapsed = 0;

            AttackState = ZombieAttackState.ReadyToAttack;
            LastAttackElapsed = 0;

            // 48 slots in three blocks of 16 (healthy, injured, dead), filled by LoadContent.
            Texture = new Texture2D[32 + 16];
            TextureOrder = 0;
            TextureMax = 16;
            TextureMin = 0;
        }

        /// <summary>
        /// Copies the state fields and shares the same Texture array reference. Attack,
        /// AttackDelay, the health values, Speed, Position, Angle and Direction are not copied, so
        /// SetProperties has to set them.
        /// </summary>
        public Zombie(Zombie zombieRef)
        {
            HealthState = zombieRef.HealthState;
            DeadElapsed = zombieRef.DeadElapsed;
            Origin = zombieRef.Origin;

            MovementState = zombieRef.MovementState;
            LastStopElapsed = zombieRef.LastStopElapsed;
            LastDirectMoveElapsed = zombieRef.LastDirectMoveElapsed;
            LastIndirectMoveElapsed = zombieRef.LastIndirectMoveElapsed;

            AttackState = zombieRef.AttackState;
            LastAttackElapsed = zombieRef.LastAttackElapsed;

            Texture = zombieRef.Texture;
            TextureOrder = zombieRef.TextureOrder;
            TextureMax = zombieRef.TextureMax;
            TextureMin = zombieRef.TextureMin;
        }

        public void SetProperties(float attack, int attackDelay, float health,
            float speed, Vector2 position)
        {
            this.Attack = attack;
            this.AttackDelay = attackDelay;
            // The zombie starts at full health, with CurrentHealth equal to Health.
            this.CurrentHealth = health;
            this.Health = health;
            this.Speed = speed;
            this.Position = position;
        }

        /// <summary>
        /// Fills the three 16-frame blocks in order from ContentContainer's healthy, injured and
        /// dead texture lists.
        /// </summary>
        public void LoadContent(ContentManager contentManager)
        {
            for (int i = 0; i < 16; ++i)
                Texture[i] = ContentContainer.ZombieHealthyTextures[i];

            for (int i = 16; i < 32; ++i)
                Texture[i] = ContentContainer.ZombieInjuredTextures[i - 16];

            for (int i = 32; i < 48; ++i)
                Texture[i] = ContentContainer.ZombieDeadTextures[i - 32];
        }


        // Main functions
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draws with no source rectangle, rotated by Angle about Origin, at scale 1.
            spriteBatch.Draw(Texture[TextureOrder], Position,
                null, Color.White, Angle, Origin, 1, SpriteEffects.None, 0);
        }

        public void Update(Vector2 playerPosition, GameTime gameTime)
        {
            if (HealthState != ZombieHealthState.Dead)
            {
                // Order matters: the angle is set before the move so this frame's step follows
                // this frame's aim, and health is checked after the move so a death's frame 32 is
                // in place before UpdateTextures.
                UpdateAttackState(gameTime);
                UpdateMovementState(gameTime);
                UpdateAngle(playerPosition);
                UpdatePosition(playerPosition);
                UpdateHealthState();
            }
            else
            {
                // Adds this frame's elapsed milliseconds; a Dead zombie neither moves nor changes
                // its attack state.
                DeadElapsed += gameTime.ElapsedGameTime.Milliseconds;
                if (DeadElapsed >= Options.ZombieDecayTimeMs)
                    HealthState = ZombieHealthState.Decayed;
            }

            UpdateTextures();
        }


        // Auxiliary functions
        private void UpdateAttackState(GameTime gameTime)
        {
            switch (AttackState)
            {
                case ZombieAttackState.ReadyToAttack:
                    break;

                case ZombieAttackState.WaitingAttackDelay:
                    LastAttackElapsed += gameTime.ElapsedGameTime.Milliseconds;
                    // Example: with AttackDelay 500 and 16 ms frames, 31 frames give 496 and 32
                    // frames give 512, so the zombie is ready on the 32nd frame.
                    if (LastAttackElapsed > AttackDelay)
                    {
                        LastAttackElapsed = 0;
                        AttackState = ZombieAttackState.ReadyToAttack;
                    }
                    break;
            }
        }

        private void UpdateHealthState()
        {
            // Example: with Health 100 the switch happens once CurrentHealth drops below 40. It
            // fires only from Healthy, so the jump to frame 16 happens at most once.
            if (CurrentHealth < Health * 0.4f && HealthState == ZombieHealthState.Healthy)
            {
                HealthState = ZombieHealthState.Injured;
                // Jumps to the first injured frame when it becomes injured; the death check below
                // overrides it on the same call.
                TextureOrder = 16;
            }
            // Runs after the injury check, so a zombie taking lethal damage while Healthy ends
            // Dead on frame 32 in the same call.
            if (CurrentHealth <= 0)
            {
                HealthState = ZombieHealthState.Dead;
                TextureOrder = 32;
            }
        }

        private void UpdateMovementState(GameTime gameTime)
        {
            // Cycles Stopping (over 1 s), then DirectMoving (over 3 s), then IndirectMoving, then
            // back to Stopping.
            switch (MovementState)
            {
                case ZombieMovementState.Stopping:
                    LastStopElapsed += gameTime.ElapsedGameTime.Milliseconds;
                    if (LastStopElapsed > 1000)
                    {
                        MovementState = ZombieMovementState.DirectMoving;
                        LastStopElapsed = 0;
                    }
                    break;

                case ZombieMovementState.DirectMoving:
                    LastDirectMoveElapsed += gameTime.ElapsedGameTime.Milliseconds;
                    if (LastDirectMoveElapsed > 3000)
                    {
                        MovementState = ZombieMovementState.IndirectMoving;
                        LastDirectMoveElapsed = 0;
                    }
                    break;

                case ZombieMovementState.IndirectMoving:
                    LastIndirectMoveElapsed += gameTime.ElapsedGameTime.Milliseconds;
                    // A fresh random bound from 5000 to 9999 ms is drawn on every frame, so the
                    // phase ends at the first frame where elapsed time beats that frame's draw.
                    if (LastIndirectMoveElapsed > 5000 + Rand.GetInteger(5000))
                    {
                        MovementState = ZombieMovementState.Stopping;
                        LastIndirectMoveElapsed = 0;
                    }
                    break;

                default:
                    break;
            }
        }

        private void UpdateAngle(Vector2 playerPosition)
        {
            double dx = (playerPosition.X - this.Position.X);
            double dy = (playerPosition.Y - this.Position.Y);

            // Atan2 gives the bearing to the player in radians, between -π and π; 0 points along
            // +X.
            Angle = (float)Math.Atan2(dy, dx);

            if (MovementState == ZombieMovementState.IndirectMoving)
            {
                // The hash code stays the same for the object, so each zombie veers by its own
                // fixed offset while moving indirectly. A negative remainder matches no case and
                // leaves the direct bearing.
                switch (this.GetHashCode() % 7)
                {
                    case 0:
                        Angle -= 1.2f;
                        break;
                    case 1:
                        Angle -= 0.9f;
                        break;
                    case 2:
                        Angle -= 0.1f;
                        break;
                    case 3:
                        Angle += 0.3f;
                        break;
                    case 4:
                        Angle += 0.5f;
                        break;
                    case 5:
                        Angle += 0.6f;
                        break;
                    case 6:
                        Angle += 0.8f;
                        break;
                }
            }
        }

        private void UpdatePosition(Vector2 playerPosition)
        {
            // Direction is a unit vector, and Speed is added once per Update call rather than
            // scaled by elapsed time. Example: Speed 2 at Angle 0 moves 2 pixels toward +X each
            // frame.
            Direction = new Vector2((float)Math.Cos(Angle), (float)Math.Sin(Angle));
            if (MovementState != ZombieMovementState.Stopping)
                Position += Direction * Speed;

            // Clamps using half the current frame's size (integer division), so the sprite stays
            // inside the map. Example: a 64-wide frame keeps X between 32 and MapWidth − 32.
            if (Position.X < Texture[TextureOrder].Width / 2)
                Position.X = Texture[TextureOrder].Width / 2;
            if (Position.X > (Options.MapWidth - Texture[TextureOrder].Width / 2))
                Position.X = Options.MapWidth - Texture[TextureOrder].Width / 2;
            if (Position.Y < Texture[TextureOrder].Height / 2)
                Position.Y = Texture[TextureOrder].Height / 2;
            if (Position.Y > (Options.MapHeight - Texture[TextureOrder].Height / 2))
                Position.Y = Options.MapHeight - Texture[TextureOrder].Height / 2;
        }

        private void UpdateTextures()
        {
            // Healthy and Injured set the loop range; Dead picks a frame from 32 onward using the
            // hash code, so each corpse shows its own fixed frame.
            switch (HealthState)
            {
                case ZombieHealthState.Healthy:
                    TextureMax = 16;
                    TextureMin = 0;
                    break;

                case ZombieHealthState.Injured:
                    TextureMax = 32;
                    TextureMin = 16;
                    break;

                case ZombieHealthState.Dead:
                    TextureOrder = 32 + this.GetHashCode() % 15;
                    break;
            }

            // Relies on enum order: the condition is true only for Healthy and Injured. A stopped
            // zombie keeps its frame. Example: injured at frame 31 steps to 32, which equals
            // TextureMax, so it wraps to 16.
            if ((HealthState < ZombieHealthState.Dead) && (MovementState != ZombieMovementState.Stopping))
            {
                TextureOrder += 1;
                if (TextureOrder == TextureMax)
                    TextureOrder = TextureMin;
            }
        }
    }
}
