/*
 * Moves its target in a straight line from wherever it is when Init runs to a fixed point over
 * duration seconds, snapping exactly onto the point at the end; Reverse gives null.
 */
using System;

namespace Survival.cocos
{
    class CCMoveTo : CCAction
    {
        public static CCMoveTo actionWithDuration(float time,PointF point)
        {
            CCMoveTo action = new CCMoveTo();
            action.duration = time;
            action.point = point;
            return action;
        }

        public PointF point;
        public float duration;
        public PointF orgPoint;

        public override CCAction Reverse()
        {
            return null;
        }

        public override void Init()
        {
            base.Init();
            // The start is taken at Init, not at creation, so inside a sequence the move begins
            // from where the earlier steps left the target.
            orgPoint = target.GetPositionF();
        }

        public override void End()
        {
            target.SetPosition(point.X,point.Y);
            active = false;
        }

        public override void Update()
        {
            if (!active)
                return;
            time += CCDirector.sharedDirector.TimeSpan / 10000000.0f;
            // A zero duration ends on the first update, jumping straight to the point.
            if (time >= duration)
            {
                End();
            }
            else
            {
                // Linear blend of end and start by elapsed fraction; from (0,0) to (100,50) over 2
                // s, at 0.5 s the target is at (25,12.5).
                target.SetPosition(point.X * (time / duration) + orgPoint.X * (1 - time / duration),
                    point.Y * (time / duration) + orgPoint.Y * (1 - time / duration));
            }
            
        }

    }
}
