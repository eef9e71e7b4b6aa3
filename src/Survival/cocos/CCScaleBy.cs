/*
 * Multiplies its target's scale by a factor over duration seconds, growing along a geometric
 * curve, and sets the exact product at the end; Reverse builds the inverse factor over the same
 * duration.
 */
using System;
using Microsoft.Xna.Framework;

namespace Survival.cocos
{
    class CCScaleBy : CCAction
    {
        public static CCScaleBy actionWithDuration(float time, float scale)
        {
            CCScaleBy action = new CCScaleBy();
            action.duration = time;
            action.scale = scale;
            return action;
        }

        public float scale;
        public float duration;
        public float orgScale;

        public override CCAction Reverse()
        {
            CCScaleBy action = new CCScaleBy();
            action.duration = duration;
            // Running the reverse after the forward action brings the scale back to where it
            // started.
            action.scale = 1 / scale;
            return action;
        }

        public override void Init()
        {
            base.Init();
            // The starting scale is taken at Init, so it builds on whatever scale the target has
            // when the action begins.
            orgScale = target.Scale;
        }

        public override void End()
        {
            target.Scale = orgScale * scale;
            active = false;
        }

        public override void Update()
        {
            if (!active) return;
            time += CCDirector.sharedDirector.TimeSpan / 10000000.0f;
            if (time >= duration)
            {
                End();
            }
            else
            {
                // The factor is raised to the elapsed fraction; from scale 1 with factor 4,
                // halfway through gives 4^0.5 = 2.
                target.Scale = orgScale * (float)Math.Pow(scale, time / duration); 
            }
        }

    }
}
