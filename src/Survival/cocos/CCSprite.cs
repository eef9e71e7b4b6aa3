/*
 * Textured node that can run one action at a time and test whether a touch falls inside its scaled
 * bounds. Sprites come from a content name or from a texture plus a source rectangle, and setting
 * the texture also sets the node's content size. Each Update lets the base node update and then
 * advances the current action.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Survival.cocos
{
    class CCSprite : CCNode
    {
        /// <summary>
        /// 纹理指针
        /// </summary>
        private Texture2D _texture;
        /// <summary>
        /// 要绘制的矩形
        /// </summary>
        public Rectangle? rect;

        public Color Color;

        public CCSprite()
        {
            Color = Color.White;
        }

        public Texture2D Texture
        {
            get { return _texture; }
            set
            { 
                _texture = value;
                // Content size comes from the whole texture even when rect selects only part of
                // it.
                ContentSize = new SizeF(_texture.Width,_texture.Height);
            }
        }

        CCAction _action;

        public static CCSprite SpriteWithFile(String fileName)
        {
            CCSprite sprite = new CCSprite();
            sprite.Texture = CCDirector.sharedDirector.Content.Load<Texture2D>(fileName);
            sprite.rect = null;
            return sprite;
        }

        public static CCSprite SpriteWithTexture(Texture2D tex, Rectangle rect)
        {
            CCSprite sprite = new CCSprite();
            sprite.Texture = tex;
            sprite.rect = rect;
            return sprite;
        }


        public Vector2 GetPosition()
        {
            PointF point = GetPositionF();
            return new Vector2(point.X, point.Y);
        }

        /// <summary>
        /// One action per sprite: a still active previous action is ended first, so for example a
        /// CCScaleTo jumps to its end scale. The new one is then bound to this sprite, and Init
        /// runs last so it can read the target.
        /// </summary>
        public void runAction(CCAction action)
        {
            if (_action != null && _action.active)
            {
                _action.End();
            }
            _action = action;
            _action.time = 0;
            _action.active = true;
            _action.target = this;
            _action.Init();
        }

        /// <summary>
        /// Box centred on the position, using the whole texture or the rect size times Scale, with
        /// exclusive edges. E.g. a 64-wide texture at Scale 0.5 and x 100 accepts 84 &lt; x &lt;
        /// 116.
        /// </summary>
        public bool Contains(TouchLocation loc)
        {
            PointF point = GetPositionF();
            if (!rect.HasValue)
            {
                if (loc.Position.X > point.X- Texture.Width*Scale/2
                    && loc.Position.X < point.X + Texture.Width*Scale/2
                    && loc.Position.Y > point.Y - Texture.Height*Scale/2
                    && loc.Position.Y < point.Y + Texture.Height*Scale/2)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {

                if (loc.Position.X > point.X - rect.Value.Width*Scale/2
                    && loc.Position.X < point.X + rect.Value.Width*Scale/2
                    && loc.Position.Y > point.Y - rect.Value.Height*Scale/2
                    && loc.Position.Y < point.Y + rect.Value.Height*Scale/2)
                {
                    return true;
                }
                else
                    return false;
            }

        }

        public override void Update()
        {
            base.Update();
            if (_action != null)
                _action.Update();
        }
    }
}
