/*
 * Scales its target linearly from the scale it had when the action started to a given scale over a
 * set number of seconds, advancing by one fixed frame length per Update.
 */
namespace Survival.cocos
{
    class CCScaleTo : CCAction
    {
        public float scale;
        public float duration;
        public float orgScale;
        public static CCScaleTo actionWithDuration(float time, float scale)
        {
            CCScaleTo action = new CCScaleTo();
            action.duration = time;
            action.scale = scale;
            return action;
        }

        public override void Init()
        {
            base.Init();

            // Read here, after runAction has set target, so the start scale is the one at launch
            // time.
            orgScale = target.Scale;
        }

        public override void End()
        {
            target.Scale = scale;
            active = false;
        }

        public override void Update()
        {
            if (!active)
                return;
            time += (float)(CCDirector.sharedDirector.TimeSpan * 1d / 10000000);
            if (time >= duration)
            {
                End();
                return;
            }
            // time/duration runs from 0 to 1; e.g. 0.6 to 0.7 over 1 s reaches about 0.65 after 15
            // frames, and End snaps to exactly 0.7 once time reaches duration.
            target.Scale = orgScale*(1-(time / duration))+scale*(time/duration);
        }
    }
}
