/*
 * A root node sized to the window that holds one layer; it also declares the CallFuncNoArgs
 * delegate type that CCCallFunc invokes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace Survival.cocos
{
    public delegate void CallFuncNoArgs();

    class CCScene : CCNode
    {
        public CCScene()
        {
            // WinSize is read at construction, so the director must be set up before any scene is
            // built.
            SizeF sf = CCDirector.sharedDirector.WinSize;
            ContentSize = sf;
            
        }

        public CCScene(CCNode singleChild)
            : this()
        {
            // Null is rejected so scene children are never null during dispatch and drawing.
            if (singleChild == null)
            {
                throw new ArgumentNullException("singleChild");
            }
            AddChild(singleChild);
        }
    }
}
