/*
 * A full-screen help image layer; Back or any touch pops it off the director's stack, returning to
 * the scene that pushed it, which MainMenu does.
 */
using Survival.cocos;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;


namespace Survival.classes
{
    class Help:CCLayer
    {
        public static CCScene Scene
        {
            get
            {
                Help layer = new Help();
                layer.init();
                CCScene scene = new CCScene(layer);
                return scene;
            }
        }

        public void init()
        {
            CCSprite sp = CCSprite.SpriteWithFile("Help");
            SizeF size = CCDirector.sharedDirector.WinSize;
            // WinSize is the window size, so the image is centred on screen.
            sp.SetPosition(size.x/2, size.y/2);
            AddChild(sp);
        }

        public override void BackKeyPress()
        {
            CCDirector.sharedDirector.popScene();
        }
        public override bool TouchBegan(TouchCollection locations)
        {
            CCDirector.sharedDirector.popScene();
            return false;
        }

    }
}
