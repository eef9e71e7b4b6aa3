/*
 * A sprite that drifts by a fixed velocity added after each base update; EnemyWithFile loads its
 * texture at 0.7 scale with no source rectangle, so the whole texture is drawn.
 */
using System;
using Survival.cocos;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Survival.classes
{
    class Enemy :CCSprite
    {
        private float speedx = 0;
        private float speedy = 0;

        public static Enemy EnemyWithFile(String fileName)
        {
            Enemy enemy = new Enemy();
            enemy.Texture = CCDirector.sharedDirector.Content.Load<Texture2D>(fileName);
            enemy.rect = null;
            enemy.Scale = 0.7f;
            return enemy;
        }

        public float X
        {
            get { return _position.X; }
        }

        public float Y
        {
            get { return _position.Y; }
        }

        /// <summary>
        /// Speed is in pixels per Update call, not per second, so at about 30 updates a second a
        /// speed of 2 covers about 60 pixels a second.
        /// </summary>
        public void SetSpeed(float x, float y)
        {
            speedx = x;
            speedy = y;
        }



        public override void Update()
        {
            base.Update();
            _position.X += speedx;
            _position.Y += speedy;
        }
    }
}
