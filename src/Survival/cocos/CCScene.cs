using System;

namespace Survival.cocos
{
    class CCScene : CCNode
    {
        public CCScene()
        {
            SizeF sf = CCDirector.sharedDirector.WinSize;
            ContentSize = sf;
            
        }

        /// <summary>
        /// Scene sized to the window, holding one node; null throws.
        /// </summary>
        public CCScene(CCNode singleChild)
            : this()
        {
            if (singleChild == null)
            {
                throw new ArgumentNullException("singleChild");
            }
            AddChild(singleChild);
        }
    }
}
