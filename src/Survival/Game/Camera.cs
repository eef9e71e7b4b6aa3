/*
 * Keeps a 2D camera that follows the player's position and builds the view matrix used to draw the
 * world. Each frame, Update runs three steps in a fixed order: it moves the centre toward the
 * player, applies the zoom keys, and then rebuilds viewMatrix from the new state. Init must run
 * first, because zoom starts at 0 otherwise and the scale would collapse the whole view to a
 * point. Other code reads the shared viewMatrix field, so it holds the value from the most recent
 * Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Survival.Game
{
    static class Camera
    {
        /// <summary>
        /// World point that the view centres on; it changes only inside UpdatePosition.
        /// </summary>
        static Vector2 position;
        static float rotation;
        static float zoom;

        public static Matrix viewMatrix;

        // Private
        #region Control Constants
        static float zoomMin;
        static float zoomMax;
        static float zoomSpeed;
        
        static float rotationMin;
        static float rotationMax;
        static float rotationSpeed;
        #endregion

        /// <summary>
        /// Reset restores the zoom and rotation set here, but it does not move the position.
        /// </summary>
        public static void Init()
        {
            zoom = 1;
            rotation = 0;
            position = Vector2.Zero;

            zoomMin = 0.6f;
            zoomMax = 8f;
            zoomSpeed = 0.01f;

            rotationMin = 0f;
            rotationMax = 1f;
            rotationSpeed = 0.01f;
        }
        public static void Update(GraphicsDevice graphicsDevice, Vector2 playerPosition)
        {
            UpdatePosition(playerPosition);
            // Reads the snapshot taken by Input.Update, so that must run earlier in the same
            // frame.
            UpdateController(Input.keyboardState);
            UpdateViewMatrix(graphicsDevice);
        }

        static void UpdatePosition(Vector2 playerPosition)
        {
            // Each axis follows the player only while the player is more than half a window away
            // from both map edges, so the view stops at the map border. For example, with a window
            // width of 800 and a map width of 2048, X tracks the player only between 400 and 1648
            // and otherwise keeps its last value.
            if (playerPosition.X > Options.WindowWidth / 2 && playerPosition.X < Options.MapWidth - Options.WindowWidth / 2)
                position.X = playerPosition.X;
            if (playerPosition.Y > Options.WindowHeight/ 2 && playerPosition.Y < Options.MapHeight - Options.WindowHeight / 2)
                position.Y = playerPosition.Y;
        }
        static void UpdateController(KeyboardState keyboardState)
        {
            // While a key is held, zoom changes once per frame, so going from 1 to the maximum of
            // 8 takes 700 frames.
            if (keyboardState.IsKeyDown(Keys.T))
                ZoomIn();
            if (keyboardState.IsKeyDown(Keys.G))
                ZoomOut();
            if (keyboardState.IsKeyDown(Keys.C))
                Reset();
        }
        static void UpdateViewMatrix(GraphicsDevice graphicsDevice)
        {
            // The world point at the camera position is moved to the origin, rotated and scaled
            // about it, and then shifted to the viewport centre, so the camera position appears in
            // the middle of the screen. Swapping the order of these steps would rotate and zoom
            // around the world origin instead.
            viewMatrix = Matrix.CreateTranslation(new Vector3(-position.X, -position.Y, 0)) *
                Matrix.CreateRotationZ(rotation) * Matrix.CreateScale(new Vector3(zoom, zoom, 1))*
                    Matrix.CreateTranslation(new Vector3(graphicsDevice.Viewport.Width * 0.5f, graphicsDevice.Viewport.Height * (0.5f), 0));
        }

        static void ZoomOut()
        {
            zoom -= zoomSpeed;
            if (zoom < zoomMin)
                zoom = zoomMin;
        }
        static void ZoomIn()
        {
            zoom += zoomSpeed;
            if (zoom > zoomMax)
                zoom = zoomMax;
        }
        static void RotateLeft()
        {
            rotation -= rotationSpeed;
            if (rotation < rotationMin)
                rotation = rotationMin;
        }
        static void RotateRight()
        {
            rotation += rotationSpeed;
            if (rotation > rotationMax)
                rotation = rotationMax;
        }

        static void Reset()
        {
            zoom = 1f;
            rotation = 0f;
        }
    }
}
