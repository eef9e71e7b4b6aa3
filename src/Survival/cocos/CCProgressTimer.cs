/*
 * A sprite whose drawn width is cut to a fraction of its texture on every update when type is 0,
 * making a horizontal bar; percentage runs from 0 to 1 and starts full.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Survival.cocos
{
    class CCProgressTimer :CCSprite
    {
        public static CCProgressTimer SpriteWithFile(String fileName)
        {
            CCProgressTimer sprite = new CCProgressTimer();
            sprite.Texture = CCDirector.sharedDirector.Content.Load<Texture2D>(fileName);
            sprite.rect = null;
            sprite.type = 0;
            sprite.percentage = 1;
            return sprite;
        }
        public float percentage;
        public int type;

        public override void Update()
        {
            base.Update();
            if (type == 0)
            {
                PointF pf = GetPositionF();
                // A 200 pixel texture at 0.25 draws 50 pixels; since GameMain centres on the full
                // texture, the left edge stays put and the bar shrinks from the right.
                rect = new Rectangle(0,0,(int)(Texture.Width*percentage),Texture.Height);
            }
        }
    }
}
