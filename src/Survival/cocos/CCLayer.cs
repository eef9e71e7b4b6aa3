/*
 * Base layer with empty input hooks: touches default to not handled (false), and the Back and
 * Search keys do nothing unless a subclass overrides them.
 */
using Microsoft.Xna.Framework.Input.Touch;
namespace Survival.cocos
{
    class CCLayer : CCNode
    {

        public virtual bool TouchBegan(TouchCollection locations)
        {
            return false;
        }

        public virtual void TouchMoved(TouchCollection locations)
        {
        }

        public virtual void BackKeyPress()
        {
        }

        public virtual void SearchKeyPress()
        {
        }
    }
}
