/*
 * A text node drawn by GameMain with a SpriteFont; its node position is the text's centre, and
 * GetPosition turns it into the top-left corner that DrawString needs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;


namespace Survival.cocos
{
    class CCLabelTTF : CCNode
    {

        public Color color;
        public string text;
        public SpriteFont font;

        public CCLabelTTF()
        {
        }

        public static CCLabelTTF labelWithString(string str, string fontStr, Color color)
        {
            CCLabelTTF label = new CCLabelTTF();
            // Needs the director's Content to be set before any label is made.
            label.font = CCDirector.sharedDirector.Content.Load<SpriteFont>(fontStr);
            label.text = str;
            label.color = color;
            return label;
        }

        public void setString(string str)
        {
            text = str;
        }

        public void  setColor(Color c)
        {
            color = c;
        }

        public Vector2 GetPosition()
        {
            PointF pf = GetPositionF();
            Vector2 vec = font.MeasureString(text);
            // Half the measured size is subtracted; text measuring 60x20 centred at (240,400) is
            // drawn from (210,390).
            Vector2 v = new Vector2(pf.X - vec.X/2, pf.Y - vec.Y/2); 
            return v;
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
