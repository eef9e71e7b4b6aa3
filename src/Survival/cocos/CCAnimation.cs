/*
 * A frame-by-frame texture animation for a sprite. Each added frame loads a texture and stretches
 * the total duration by TimeInterval. Update adds each frame's elapsed seconds and shows frame
 * floor(time / TimeInterval); once time reaches the duration, End puts back the first frame and
 * deactivates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Survival.cocos
{
    class CCAnimation : CCAction
    {
        public static CCAnimation actionWithDuration(float time)
        {
            CCAnimation action = new CCAnimation();
            action.TimeInterval = time;
            return action;
        }

        public float duration;
        public LinkedList<Texture2D> textures = new LinkedList<Texture2D>();
        public float TimeInterval;

        public void addFrameWithFilename(String fileName)
        {
            Texture2D texture = CCDirector.sharedDirector.Content.Load<Texture2D>(fileName);
            textures.AddLast(texture);
            // Duration is recomputed per frame added; 4 frames at 0.1 s gives 0.4 s.
            duration = textures.Count * TimeInterval;
        }

        public override void Init()
        {
            base.Init();
            if (target is CCSprite)
            {
                CCSprite sp = target as CCSprite;
                // At least one frame must be added before Init, since ElementAt(0) throws on an
                // empty list.
                sp.Texture = textures.ElementAt(0);
            }
        }

        public override void End()
        {
            CCSprite sp = target as CCSprite;
            // The animation ends on its first frame, not its last.
            sp.Texture = textures.ElementAt(0);
            active = false;
        }

        public override void Update()
        {
            if (!active) return;
            if (target is CCSprite)
            {
                CCSprite sp = target as CCSprite;
                // Ticks divided by 10,000,000 gives seconds; 333333 ticks adds about 0.0333 s.
                time += CCDirector.sharedDirector.TimeSpan / 10000000.0f;
                if (time >= duration)
                {
                    End();
                }
                else
                {
                    // At time 0.25 with a 0.1 interval this shows frame 2; because time is below
                    // duration here, the index stays below the frame count.
                    int index = (int)Math.Floor(time / TimeInterval);
                    sp.Texture = textures.ElementAt(index);
                }
            }
        }
    }
}
