/*
 * Single shared director that holds the scene stack, the current scene, the graphics device, the
 * content loader and the fixed frame length that timed actions use. Scenes are pushed, popped or
 * swapped, and currentScene follows the top of the stack after each of these calls. End only
 * forwards to the gameExit delegate if one is set.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Survival.cocos
{
    class CCDirector
    {
        public static CCDirector sharedDirector = new CCDirector();

        /// <summary>
        /// 场景栈
        /// </summary>
        Stack<CCScene> _sceneStack;

        /// <summary>
        /// 当前场景指针
        /// </summary>
        CCScene currentScene = null;

        /// <summary>
        /// 图形设备，让画家来画画
        /// </summary>
        public GraphicsDevice GD;

        public ContentManager Content;

        public GameExit gameExit;

        public delegate void GameExit();

        /// <summary>
        /// Length of one frame in TimeSpan ticks of 100 ns: 10,000,000 / 30 = 333,333, about 1/30
        /// s; CCScaleTo adds this to its clock on each Update.
        /// </summary>
        public long TimeSpan = 10000000L / 30;
        private CCDirector()
        {
            _sceneStack = new Stack<CCScene>(10);
            currentScene = null;
        }
        /// <summary>
        /// 入栈
        //  和CCNode不同，这里放入栈的是CCScene指针
        /// </summary>
        /// <param name="scene"></param>
        public void pushScene(CCScene scene)
        {
            _sceneStack.Push(scene);
            currentScene = scene;
        }

        /// <summary>
        /// 弹出栈顶对象
        /// </summary>
        public void popScene()
        {
            // Peek after Pop needs a scene left underneath; popping the last scene makes
            // Stack<T>.Peek throw.
            _sceneStack.Pop();
            currentScene = _sceneStack.Peek();
        }

        public void replaceScene(CCScene scene)
        {
            // Swaps the top scene so the stack does not grow on each replacement; it needs a scene
            // already on the stack.
            _sceneStack.Pop();
            _sceneStack.Push(scene);
            currentScene = scene;
        }

        /// <summary>
        /// 运行场景
        /// </summary>
        /// <param name="scene"></param>
        public void runWithScene(CCScene scene)
        {
            _sceneStack.Push(scene);
            currentScene = scene;
        }

        /// <summary>
        /// 获取当前场景
        /// </summary>
        /// <returns></returns>
        public CCScene GetScene()
        {
            return currentScene;
        }


        /// <summary>
        /// 获取屏幕大小
        /// </summary>
        public SizeF WinSize
        {
            get
            {
                // The same size whatever the device's real resolution.
                SizeF size = new SizeF(480f,800f);
                return size;
            }
        }


        public void End()
        {
            if (gameExit != null)
            {
                gameExit();
            }
        }
    }
}
