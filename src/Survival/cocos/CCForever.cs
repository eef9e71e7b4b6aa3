/*
 * Repeats a wrapped action endlessly: whenever the inner action goes inactive it is initialised
 * again, and the forever action never deactivates itself.
 */
using System;

namespace Survival.cocos
{
    class CCForever : CCAction
    {
        public CCAction Action;

        public static CCForever actionWithDuration(CCAction action)
        {
            CCForever forever = new CCForever();
            forever.Action = action;
            return forever;
        }

        public override void Init()
        {
            base.Init();
            if (Action != null)
            {
                // The target is copied before Init because inner actions read target in their own
                // Init.
                Action.target = target;
                Action.Init();
            }
        }

        public override void Update()
        {
            if (!active)
                return;
            Action.Update();
            if (!Action.active)
            {
                // Re-initialising captures the target's current state again, so a repeated
                // CCScaleBy compounds from the latest scale.
                Action.Init();
            }
        }
    }
}
