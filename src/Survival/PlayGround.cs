/*
 * Runs one round of a dodge game on a single layer: the player drags a sprite while rings of
 * enemies fly in from all four screen edges, and the round ends when any enemy comes within
 * hitRadius of it. init either starts play at once or first shows a prompt whose callback starts
 * it. Update then counts frames, releases a new ring each second from the third second on, and
 * runs the collision test. The isPlaying flag is the shared switch: touches move the sprite only
 * while it is true, and once EndGame clears it the same touches hit the Retry and Back areas laid
 * out by showMenu, whose letters are formed by the stopped enemies.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Survival.cocos;
using Microsoft.Xna.Framework.Input.Touch;
using Survival.classes;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Phone.Tasks;

namespace Survival
{
    class PlayGround : CCLayer
    {
        /// <summary>
        /// Every enemy released in this round, kept so the collision loop, EndGame and showMenu can
        /// reach them; this class only ever adds to it, so the list grows with each ring.
        /// </summary>
        LinkedList<Enemy> enemies = new LinkedList<Enemy>();
        CCSprite me;
        /// <summary>
        /// Collision distance in screen units between the centres of the player sprite and an
        /// enemy; it is also the half-width of the pre-check box in Update.
        /// </summary>
        int hitRadius = 15;

        SizeF size;
        /// <summary>
        /// Keeps the sprite's centre at least this far from each edge while dragging; with the
        /// 480x800 WinSize it ranges over x 16..464 and y 16..784.
        /// </summary>
        float xMargin = 16f;
        float yMargin = 16f;
        CCLabelTTF timeLabel;

        /// <summary>
        /// Builds a brand new layer on every read, so Retry gets a fresh round with tick at 0 and
        /// an empty enemy list instead of reusing this one.
        /// </summary>
        public static CCScene Scene
        {
            get
            {
                PlayGround layer = new PlayGround();
                layer.init();
                return new CCScene(layer);
            }
        }

        private void init()
        {
            // WinSize is a fixed 480x800 from CCDirector, and all spawn, clamp and menu positions
            // below are fractions of it.
            size = CCDirector.sharedDirector.WinSize;


            me = CCSprite.SpriteWithFile("me");
            me.SetPosition(size.x / 2, size.y / 2);
            me.Scale = 0.6f;
            AddChild(me);

            timeLabel = CCLabelTTF.labelWithString("0.0s", "Telrora", Color.Bisque);
            timeLabel.SetPosition(size.x / 2, size.y * 0.1f);
            timeLabel.ZOrder = 1000;
            AddChild(timeLabel);

            Random rand = new Random();
            int roll = rand.Next();
            // Each of these three branches fires for about 1 start in 100 while no other box is
            // showing. Play then waits for the box's callback instead of starting here.
            if (roll % 100 == 0 && !Guide.IsVisible)
            {
                List<String> buttons = new List<string>();
                buttons.Add("Go Now");
                buttons.Add("Later");
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowMessageBox("Rate Us?", "Support us by giving us a rating and review please!", buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(RespCallback), null);
                }
                // Recorded here and read later by goMarketPlace when the callback runs, to choose
                // which page to open.
                marketPlaceIndex = 0;
            }
            else if (roll % 100 == 1 && !Guide.IsVisible)
            {
                List<String> buttons = new List<string>();
                buttons.Add("Go Now");
                buttons.Add("Later");
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowMessageBox("Try another game?", "We have another interesting game *Peg Solitaire* Do you want to try it?", buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(RespCallback), null);
                }
                marketPlaceIndex = 1;
            }
            else if (roll % 100 == 2 && !Guide.IsVisible)
            {
                List<String> buttons = new List<string>();
                buttons.Add("Go Now");
                buttons.Add("Later");
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowMessageBox("Try another game?", "We have another interesting game *Lianliankan* Do you want to try it?", buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(RespCallback), null);
                }
                marketPlaceIndex = 2;
            }
            else
            {
                // Normal start: a first ring of 80 enemies at speed 1 (wave 1), then play begins.
                emitEnemy(1);
                isPlaying = true;
            }
        }
        void RespCallback(IAsyncResult asynchronousResult)
        {
            // Button 0 is Go Now. Any other result (Later, or no button when Back closes the box)
            // starts the game directly.
            if (Guide.EndShowMessageBox(asynchronousResult) != 0)
            {
                emitEnemy(1);
                isPlaying = true;
            }
            else
            {
                goMarketPlace();
            }
        }

        /// <summary>
        /// Opens the marketplace page picked by marketPlaceIndex and then starts the round straight
        /// away, as the Later answer does.
        /// </summary>
        private void goMarketPlace()
        {
            if (marketPlaceIndex == 0)
            {
                MarketplaceDetailTask siteTask = new MarketplaceDetailTask();
                siteTask.ContentIdentifier = null;
                siteTask.ContentType = MarketplaceContentType.Applications;
                siteTask.Show();
            }
            else if (marketPlaceIndex == 1)
            {
                MarketplaceDetailTask siteTask = new MarketplaceDetailTask();
                siteTask.ContentIdentifier = "00000000-0000-0000-0000-000000000001";
                siteTask.ContentType = MarketplaceContentType.Applications;
                siteTask.Show();
            }else if (marketPlaceIndex == 2)
            {
                MarketplaceDetailTask siteTask = new MarketplaceDetailTask();
                siteTask.ContentIdentifier = "00000000-0000-0000-0000-000000000002";
                siteTask.ContentType = MarketplaceContentType.Applications;
                siteTask.Show();
            }
            emitEnemy(1);
            isPlaying = true;
        }

        float basePointx = -1;
        float basePointy = -1;
        float myBasePointx = -1;
        float myBasePointy = -1;
        float pi = (float)Math.PI;

        /// <summary>
        /// Only the first touch is read. While the round is over, it is tested against two
        /// rectangles whose corners showMenu set: Retry spans 896 by 128 units from (retryBaseX,
        /// retryBaseY), Back 768 by 128 from (backBaseX, backBaseY), and a touch outside both does
        /// nothing. During play it stores where the finger and the sprite were, so TouchMoved can
        /// move the sprite by the finger's offset from here.
        /// </summary>
        public override bool TouchBegan(TouchCollection locations)
        {

            if (!isPlaying)
            {
                //retry menu key
                if (locations[0].Position.X > retryBaseX
                    && locations[0].Position.X < retryBaseX + 896 * 1
                    && locations[0].Position.Y > retryBaseY
                    && locations[0].Position.Y < retryBaseY + 128 * 1)
                {
                    Retry();
                }
                else if (locations[0].Position.X > backBaseX
                    && locations[0].Position.X < backBaseX + 768 * 1
                    && locations[0].Position.Y > backBaseY
                    && locations[0].Position.Y < backBaseY + 128 * 1)
                {
                    BackToMain();
                }
            }
            else
            {
                basePointx = locations[0].Position.X;
                basePointy = locations[0].Position.Y;

                myBasePointx = me.GetPosition().X;
                myBasePointy = me.GetPosition().Y;
            }

            return true;
        }

        public override void TouchMoved(TouchCollection locations)
        {

            if (!isPlaying)
            {
                return;
            }

            // Still -1 means no touch has begun during play yet, so there is no base point to move
            // from.
            if (basePointx == -1)
            {
                return;
            }
            float x, y;
            float tx, ty;

            x = locations[0].Position.X;
            y = locations[0].Position.Y;

            // Relative drag: the sprite moves by the same offset the finger has moved since
            // TouchBegan, so the finger need not be on the sprite. E.g. a touch that began at
            // (100,100) with the sprite at (240,400) and is now at (130,90) gives (270,390).
            tx = x - basePointx + myBasePointx;
            ty = y - basePointy + myBasePointy;

            float finalX = 0, finalY = 0;

            // Each axis is clamped on its own, so a drag past an edge still slides the sprite
            // along that edge.
            if (tx < xMargin)
            {
                finalX = xMargin;
            }
            else if (tx > size.x - xMargin)
            {
                finalX = size.x - xMargin;
            }
            else
            {
                finalX = tx;
            }
            if (ty < yMargin)
            {
                finalY = yMargin;
            }
            else if (ty > size.y - yMargin)
            {
                finalY = size.y - yMargin;
            }
            else
            {
                finalY = ty;
            }

            me.SetPosition(finalX, finalY);
        }

        /// <summary>
        /// Maps a wave number to ring size and speed. Waves 1 to 5 use the table; any other value
        /// uses 100 + 50*wave at speed 2, e.g. wave 6 gives 400 enemies, and a wave of -2 or lower
        /// gives a count of 0 or less, so nothing spawns.
        /// </summary>
        public void emitEnemy(int wave)
        {

            int totalNum = 0;
            float speed = 0;
            if (wave == 1)
            {
                totalNum = 80;
                speed = 1f;
            }
            else if (wave == 2)
            {

                totalNum = 90;
                speed = 1.1f;
            }
            else if (wave == 3)
            {
                totalNum = 100;
                speed = 1.3f;
            }
            else if (wave == 4)
            {
                totalNum = 120;
                speed = 1.6f;
            }
            else if (wave == 5)
            {
                totalNum = 150;
                speed = 1.9f;
            }
            else
            {
                totalNum = 100 + wave * 50;
                speed = 2.0f;
            }
            emitEnemy(totalNum, speed);
        }

        /// <summary>
        /// Spawns totalNumber enemies spread evenly by angle around the screen centre. The angle's
        /// sector picks an edge, the enemy is placed 10 units past that edge, and its velocity
        /// points back toward the centre at about baseSpeed.
        /// </summary>
        private void emitEnemy(int totalNumber, float baseSpeed)
        {

            float centerX = size.x / 2f;
            float centerY = size.y / 2f;

            float x;
            float y;
            float tx;
            float ty;

            //I 
            float a = (float)Math.Atan((size.y - centerY * 1d) / (1d * size.x - centerX));
            //II
            float b = pi + (float)Math.Atan((size.y - centerY * 1d) / (0d - centerX));
            //III
            float c = -pi + (float)Math.Atan((0d - centerY * 1d) / (0d - centerX));
            //IV
            float d = (float)Math.Atan((0d - centerY * 1d) / (1d * size.x - centerX));

            // a, b, c and d are the angles from the centre to the top-right, top-left, bottom-left
            // and bottom-right corners; at 480x800 they are about 1.03, 2.11, -2.11 and -1.03
            // radians, and they bound the four edge sectors tested below.
            Random rand = new Random();
            for (int i = 0; i < totalNumber; i++)
            {

                // Even spacing of 2π/totalNumber plus a random 0..0.99 rad shift, then wrapped
                // into -π..π to match the corner angles; e.g. with 80 enemies, i=40 gives π, and
                // π+0.5 wraps to about -2.64, which falls in the left sector.
                float angle = i * 2 * pi / totalNumber;
                angle += rand.Next(100) / 100.0f;
                if (angle > pi)
                {
                    angle -= 2 * pi;
                }
                if (angle < -pi)
                {
                    angle += 2 * pi;
                }

                //right
                if (angle > d && angle < a)
                {
                    // Right edge: tan(angle) times half the width gives the height, and the
                    // velocity has x = -baseSpeed with y in the same ratio. E.g. angle 0.5 spawns
                    // near (490, 531) moving (-1, -0.55), which heads toward the centre.
                    x = size.x + 10;
                    y = centerY + (float)(Math.Tan(angle) * (size.x - centerX));
                    tx = -baseSpeed;
                    ty = tx * (float)Math.Tan(angle);
                }
                //top
                else if (angle >= a && angle <= b)
                {
                    // Top edge: x comes from the cotangent, and the vertical speed is baseSpeed
                    // scaled by size.y/size.x (about 1.67 at 480x800), with x in proportion.
                    x = centerX + (float)(1 / Math.Tan(angle) * (size.y - centerY));
                    y = size.y + 10;
                    ty = -baseSpeed * size.y / size.x;
                    tx = ty / (float)Math.Tan(angle);
                }
                //left
                else if (angle >= b || angle <= c)
                {
                    // Left edge: spawns at x = -10 and moves right; the sign flip on ty keeps the
                    // direction pointing at the centre.
                    x = -10;
                    y = centerY + (float)(Math.Tan(angle) * centerX);
                    tx = baseSpeed;
                    ty = -tx * (float)Math.Tan(angle);
                }
                //down
                else
                {
                    x = centerX + (float)(1 / Math.Tan(angle) * centerY);
                    y = -10;
                    ty = baseSpeed * size.y / size.x;
                    tx = -ty / (float)Math.Tan(angle);
                }
                // Scatter after aiming: position shifts by 0..9.9 in x and 0..19.8 in y, and each
                // velocity component by about ±baseSpeed, so a ring arrives ragged and not every
                // enemy passes through the centre.
                x += rand.Next(100) / 10f;
                y += rand.Next(100) / 5f;
                tx += (rand.Next(100) - 50) / 50f * baseSpeed;
                ty += (rand.Next(100) - 50) / 50f * baseSpeed;

                Enemy enemy = Enemy.EnemyWithFile("enemy");
                enemy.SetPosition(x, y);
                enemy.SetSpeed(tx, ty);
                AddChild(enemy);
                enemies.AddLast(enemy);
            }
        }

        /// <summary>
        /// Frames since the round started; at the 30 frames per second that CCDirector.TimeSpan
        /// assumes, tick/30 is seconds.
        /// </summary>
        int tick = 0;
        public override void Update()
        {
            base.Update();

            if (!isPlaying)
            {
                return;
            }
            tick++;
            // Once per 30 ticks: no extra rings in the first 2 seconds, then bigger and faster
            // rings in steps; from 25 s on, 50 enemies at speed sec/15, e.g. 2 at 30 s and 4 at 60
            // s.
            if (tick % 30 == 0)
            {
                int sec = tick / 30;

                if (sec >= 3 && sec < 10)
                {
                    emitEnemy(20, 1.2f);
                }
                else if (sec >= 10 && sec < 15)
                {
                    emitEnemy(25, 1.4f);
                }
                else if (sec >= 15 && sec < 20)
                {
                    emitEnemy(30, 1.6f);
                }
                else if (sec >= 20 && sec < 25)
                {
                    emitEnemy(40, 1.8f);
                }
                else if (sec >= 25)
                {
                    emitEnemy(50, sec / 15f);
                }
            }

            // Fixed-point format, e.g. tick 45 shows 1.50 sec.
            timeLabel.setString(String.Format("{0:f} sec", tick / 30.0));

            float myX = me.GetPosition().X;
            float myY = me.GetPosition().Y;

            // A cheap box test comes first. Only enemies inside the 30x30 square get the
            // squared-distance check against hitRadius² = 225.
            float regionSizeX1 = myX - hitRadius;
            float regionSizeX2 = myX + hitRadius;
            float regionSizeY1 = myY - hitRadius;
            float regionSizeY2 = myY + hitRadius;
            float hitRadiusSquared = hitRadius*hitRadius;
            for (int i = 0; i < enemies.Count; i++)
            {
                Enemy e = enemies.ElementAt(i);
                // EndGame clears isPlaying, so the loop stops after the first hit; without this, a
                // second nearby enemy could call EndGame again in the same frame.
                if (!isPlaying)
                {
                    return;
                }
                if (e.X < regionSizeX1 || e.X > regionSizeX2
                    || e.Y < regionSizeY1 || e.Y > regionSizeY2)
                {
                    continue;
                }
                else
                {
                    float distanceSquared = (e.X - myX) * (e.X - myX) + (e.Y - myY) * (e.Y - myY);
                    if (distanceSquared < hitRadiusSquared)
                    {
                        luckyEnemy = e;
                        EndGame();
                    }
                }
            }
        }

        /// <summary>
        /// Enemy that touched the player, set just before EndGame so it can mark the spot.
        /// </summary>
        Enemy luckyEnemy;

        /// <summary>
        /// Freezes every enemy, puts one extra enemy sprite at the hit point (not added to enemies,
        /// so showMenu leaves it there), stops play, pulses the player sprite from 0.6 up to 0.7
        /// and back, and offers a name entry when the score beats the last record. showMenu runs at
        /// once, so the menu forms while the keyboard box is still open.
        /// </summary>
        public void EndGame()
        {
            foreach (Enemy e in enemies)
            {
                e.SetSpeed(0, 0);
            }
            Enemy enemy = Enemy.EnemyWithFile("enemy");
            enemy.SetPosition(luckyEnemy.GetPositionF().X, luckyEnemy.GetPositionF().Y);
            AddChild(enemy);

            isPlaying = false;

            CCAction a1 = CCScaleTo.actionWithDuration(1, 0.7f);
            CCAction a2 = CCScaleTo.actionWithDuration(0.5f, 0.6f);
            me.runAction(CCSequence.actions(a1, a2));
            // Score in hundredths of a second: e.g. 450 ticks is 15 s and is compared as 1500 with
            // Config's last record.
            if (tick / 30.0f * 100.0f > Config.sharedConfig.GetLastRecord())
            {
                Guide.BeginShowKeyboardInput(PlayerIndex.One, "New Record!!", "Please input your name here", Config.sharedConfig.defaultPlayer,saveRecord, null);
            }
            showMenu();
        }

        /// <summary>
        /// Keyboard callback. tick stops advancing once isPlaying is false, so the saved score
        /// matches the one tested in EndGame. A null text saves nothing.
        /// </summary>
        private void saveRecord(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                String text = Guide.EndShowKeyboardInput(ar);
                if (text != null)
                {
                    Config.sharedConfig.AddRecord((int)(tick / 30.0f * 100.0f), text);
                }
            }
        }

        /// <summary>
        /// Top-left corners of the two menu hit rectangles; showMenu sets them and TouchBegan reads
        /// them once play has stopped.
        /// </summary>
        float retryBaseX;
        float retryBaseY;
        float backBaseX;
        float backBaseY;

        bool isPlaying = false;

        /// <summary>
        /// Which prompt init showed (0, 1 or 2).
        /// </summary>
        int marketPlaceIndex;
        /// <summary>
        /// Draws the Retry and Back labels with the stopped enemies: each 1 in TextMap.RetryMap or
        /// BackMap is one pixel, and each enemy gets a move action to a pixel. Retry pixels are
        /// listed first in maps, so an index below retryV belongs to Retry.
        /// </summary>
        public void showMenu()
        {
            retryBaseX = size.x * 0.05f;
            retryBaseY = size.y * 0.6f;
            backBaseX = size.x * 0.13f;
            backBaseY = size.y * 0.8f;

            // Each text pixel spans 4 by 6 screen units.
            float pixelWidth = 4;
            float pixelHeight = 6;
            Random rand = new Random();

            int totalNeeds = 0;
            int retryV = 0;
            for (int i = 0; i < TextMap.RetryMap.Length; i++)
            {
                if (TextMap.RetryMap[i] == 1)
                {
                    totalNeeds++;
                }
            }
            retryV = totalNeeds;
            for (int i = 0; i < TextMap.BackMap.Length; i++)
            {
                if (TextMap.BackMap[i] == 1)
                {
                    totalNeeds++;
                }
            }

            // Tops up with 80-enemy rings until there is at least one enemy per pixel, freezing
            // all of them each time so new ones stay put until they are moved.
            while (enemies.Count < totalNeeds)
            {
                emitEnemy(1);
                foreach (Enemy e in enemies)
                {
                    e.SetSpeed(0, 0);
                }
            }

            int[] maps = new int[totalNeeds];

            int k = 0;
            for (int i = 0; i < TextMap.RetryMap.Length; i++)
            {
                if (TextMap.RetryMap[i] == 1)
                {
                    maps[k++] = i;
                }
            }
            for (int i = 0; i < TextMap.BackMap.Length; i++)
            {
                if (TextMap.BackMap[i] == 1)
                {
                    maps[k++] = i;
                }
            }

            // The first totalNeeds enemies fill each pixel once, in order; any extra enemy picks a
            // random pixel, so no enemy is left idle.
            k = 0;
            for (int i = 0; i < enemies.Count; i++)
            {
                if (i >= totalNeeds)
                {
                    k = rand.Next(totalNeeds);
                }
                else
                {
                    k = i;
                }
                if (k < retryV)
                {
                    // maps[k] is read as 16x16 cell blocks laid side by side: %16 gives the
                    // column, /16%16 the row, and each 256 steps one block 16 columns right. E.g.
                    // 273 gives column 1+16 = 17 and row 1, so x = base + 68 and y = base + 6.
                    float x = retryBaseX + pixelWidth * (maps[k] % 16 + 16 * (maps[k] / 256));
                    float y = retryBaseY + pixelHeight * (maps[k] / 16 % 16);
                    CCAction action = CCMoveTo.actionWithDuration(2, new PointF(x, y));
                    enemies.ElementAt(i).runAction(action);
                }
                else
                {
                    float x = backBaseX + pixelWidth * (maps[k] % 16 + 16 * (maps[k] / 256));
                    float y = backBaseY + pixelHeight * (maps[k] / 16 % 16);
                    // Back pixels take 4 seconds instead of 2, so Retry forms first.
                    CCAction action = CCMoveTo.actionWithDuration(4, new PointF(x, y));
                    enemies.ElementAt(i).runAction(action);
                }
            }
        }

        /// <summary>
        /// Pops this scene and makes the one beneath current, so the play scene must have been
        /// pushed over another scene.
        /// </summary>
        public void BackToMain()
        {
            CCDirector.sharedDirector.popScene();
        }

        /// <summary>
        /// Swaps this scene for a fresh one from Scene, so the stack depth stays the same and
        /// BackToMain still returns to the scene underneath.
        /// </summary>
        public void Retry()
        {
            CCDirector.sharedDirector.replaceScene(PlayGround.Scene);
        }

        /// <summary>
        /// The Back key leaves the round at any time, during play or on the menu.
        /// </summary>
        public override void BackKeyPress()
        {
            BackToMain();
        }
    }
}
