/*
 * Base class for timed effects on a node: Init resets the clock and activates it, Update advances
 * it each frame, and End finishes it.
 */
namespace Survival.cocos
{
    class CCAction
    {
        public float time;
        public bool active;
        public CCNode target;
        public virtual CCAction Reverse()
        {

            return null;
        }

        public virtual void Init()
        {

            active = true;
            time = 0;
        }

        public virtual void Update()
        {
        }

        public virtual void End()
        {
        }


    }
}
