/*
 * Builds the title screen out of enemy sprites. Set cells in four TextMap bitmaps are counted, one
 * randomly placed enemy is made per cell, and each is sent flying to its cell's spot, so the maps
 * assemble into a title and three menu rows at staggered times. The counting loops and placement
 * loops must pick the same cells, since index walks the enemies array in that order. A touch picks
 * a row by height; the "me" sprite's action sequence then calls handleTouch, which pushes the
 * chosen scene.
 */
using System;
using System.Linq;
using Survival.cocos;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Survival.classes
{
    class MainMenu :CCLayer
    {
        private Enemy[] enemies;
        private SizeF size;
        private CCSprite me;
        /// <summary>
        /// The chosen row: 0 none, 1 play, 2 high scores, 3 help; TouchBegan sets it and
        /// handleTouch reads it.
        /// </summary>
        private int state;

        /// <summary>
        /// Arrival times in seconds for the title, start row, high scores row and help row, so the
        /// rows finish one after another.
        /// </summary>
        private float flyTime = 2.0f;
        private float flyTime1 = 4.5f;
        private float flyTime2 = 6.0f;
        private float flyTime3 = 7.0f;

        public static CCScene Scene
        {
            
            get
            {
                MainMenu layer = new MainMenu();
                layer.init();
                CCScene scene = new CCScene(layer);
                return scene;
            }
        }

        public void init()
        {
            // calculate number of enemy
            int count = 0;
            // Counting uses == 1 while placement below tests != 0, so the maps must hold only 0
            // and 1 for the counts to match.
            for (int i = 0; i < TextMap.SurvivalMap.Length; i++)
            {
                if (TextMap.SurvivalMap[i] == 1)
                    count++;
            }
            for (int i = 0; i < TextMap.StartMap.Length; i++)
            {
                // Only even indices count for the three menu maps, so every other column of those
                // maps gets an enemy.
                if (TextMap.StartMap[i] == 1 && i % 2 == 0)
                    count++;
            }
            for (int i = 0; i < TextMap.HelpMap.Length; i++)
            {
                if (TextMap.HelpMap[i] == 1 && i % 2 == 0)
                    count++;
            }
            for (int i = 0; i < TextMap.HighScoresMap.Length; i++)
            {
                if (TextMap.HighScoresMap[i] == 1 && i % 2 == 0)
                    count++;
            }
            enemies = new Enemy[count];
            Random r = new Random();
            size = CCDirector.sharedDirector.WinSize;
            for(int i=0;i<count;i++)
            {
                Enemy enm = Enemy.EnemyWithFile("enemy");
                enm.Scale = 0.7f;
                // Random.Next(max) excludes max, so each enemy starts inside the window.
                enm.SetPosition(r.Next((int)size.x),r.Next((int)size.y));
                enm.SetSpeed(0, 0);
                enemies[i] = enm;
                AddChild(enm);
            }

            float orgX = size.x * 0.01f; // start from x 
            float orgY = size.y * 0.1f; // start from y
            // dx and dy are the pixel spacing between neighbouring cells.
            float dx = 3.6f;  // for each enemy
            float dy = 8.0f;

            int index = 0;
            for(int i=0;i<TextMap.SurvivalMap.Length;i++)
            {
                if (TextMap.SurvivalMap[i] != 0)
                {
                    // A map is read as 16x16 blocks of 256 cells set side by side: i/256 picks the
                    // block and shifts it 16 columns, i%16 is the column, i/16%16 the row. For
                    // i=300 that is block 1, column 12, row 2, giving x = orgX + 28*3.6 =
                    // orgX+100.8 and y = orgY+16.
                    float x = orgX + ((i / 256) * 16) * dx + (i % 16) * dx;
                    float y = orgY + (i / 16 % 16) * dy;
                    CCAction action = CCMoveTo.actionWithDuration(flyTime, new PointF(x, y));
                    enemies[index++].runAction(action);
                }
            }

            orgX = size.x * 0.08f;
            orgY = size.y * 0.4f;
            for (int i = 0; i < TextMap.StartMap.Length; i++)
            {
                if (TextMap.StartMap[i] != 0 && i % 2 == 0)
                {
                    float x = orgX + ((i / 256) * 16) * dx + (i % 16) * dx;
                    float y = orgY + (i / 16 % 16) * dy;
                    CCAction action = CCMoveTo.actionWithDuration(flyTime1, new PointF(x, y));
                    enemies[index++].runAction(action);
                }
            }

            orgX = size.x * -0.015f;
            orgY = size.y * 0.6f;
            // The high scores row uses closer spacing and starts just left of the window edge.
            dx = 2.38f;
            for (int i = 0; i < TextMap.HighScoresMap.Length; i++)
            {
                if (TextMap.HighScoresMap[i] != 0 && i % 2 == 0)
                {
                    float x = orgX + ((i / 256) * 16) * dx + (i % 16) * dx;
                    float y = orgY + (i / 16 % 16) * dy;
                    CCAction action = CCMoveTo.actionWithDuration(flyTime2, new PointF(x, y));
                    enemies[index++].runAction(action);
                }
            }


            orgX = size.x * 0.145f;
            orgY = size.y * 0.8f;
            // dx is reset because the high scores row changed it; dy stays 8.
            dx = 3.6f;
            for (int i = 0; i < TextMap.HelpMap.Length; i++)
            {
                if (TextMap.HelpMap[i] != 0 && i % 2 == 0)
                {
                    float x = orgX + ((i / 256) * 16) * dx + (i % 16) * dx;
                    float y = orgY + (i / 16 % 16) * dy;
                    CCAction action = CCMoveTo.actionWithDuration(flyTime3, new PointF(x, y));
                    enemies[index++].runAction(action);
                }
            }

            me = CCSprite.SpriteWithFile("me");
            me.SetPosition(size.x*0.5f,size.y*0.32f);
            me.Scale = 0.6f;
            AddChild(me);  
        }

        public override void BackKeyPress()
        {
            CCDirector.sharedDirector.gameExit();
        }

        public override bool TouchBegan(TouchCollection locations)
        {
            TouchLocation tl = locations[0];
            float x = tl.Position.X;
            float y = tl.Position.Y;
            // Each band is 128 pixels tall from 40%, 60% and 80% of the window height, matching
            // the row origins; on an 800 pixel window the play band is 320 to 448.
            if (y > 0.4f * size.y && y < 0.4f * size.y + 128)
            {
                state = 1;
            }
            else if (y > 0.6f * size.y && y < 0.6f * size.y + 128)
            {
                state = 2;
            }
            else if (y > 0.8f * size.y && y < 0.8f * size.y + 128)
            {
                state = 3;
            }
            else
            {
                state = 0;
            }
            // The zero-duration scale and the callback run through the sprite's action updates, so
            // the scene push happens there rather than inside TouchBegan.
            CCAction firstAction = CCScaleTo.actionWithDuration(0,0.7f);
            CCAction secondAction = CCCallFunc.actionWithTarget(handleTouch);
            me.runAction(CCSequence.actions(firstAction, secondAction));
            return false;
        }


        /// <summary>
        /// State 0, a touch outside all bands, pushes nothing.
        /// </summary>
        private void handleTouch()
        {
            if (state == 1)
                CCDirector.sharedDirector.pushScene(PlayGround.Scene);
            else if (state == 2)
            {
                CCDirector.sharedDirector.pushScene(HighScores.Scene);
            }
            else if (state == 3)
            {

                CCDirector.sharedDirector.pushScene(Help.Scene);
            }
        }
    }
}
