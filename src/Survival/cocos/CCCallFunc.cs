/*
 * A one-shot action that calls a parameterless delegate on its first active Update and then
 * deactivates, which lets CCSequence run a callback as a step.
 */
namespace Survival.cocos
{
    class CCCallFunc : CCAction
    {

        public static CCAction actionWithTarget(CallFuncNoArgs method)
        {
            CCCallFunc action = new CCCallFunc();
            action._method = method;
            return action;
        }

        private CallFuncNoArgs _method;
        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Nothing to restore when it ends, so End is empty.
        /// </summary>
        public override void End()
        {
            
        }

        public override void Update()
        {
            if (!active)
                return;
            base.Update();
            _method();
            // Clearing active after the call lets a surrounding sequence move on; if the delegate
            // throws, active stays set.
            active = false;
        }
    }
}
