/*
 * Runs actions one after another on one target. Init hands every step the target but only
 * initialises the first; each later step is initialised only when the one before finishes, so it
 * captures the target's state at that moment.
 */
namespace Survival.cocos
{
    class CCSequence : CCAction
    {
        public int index;
        public CCAction[] _actions;
        public static CCAction actions(params CCAction[] actions)
        {
            CCSequence sequence = new CCSequence();
            // The array is copied so later changes to the caller's array do not affect the
            // sequence; at least one action is required, since Init starts at index 0.
            sequence._actions = new CCAction[actions.Length];
            for (int i = 0; i < actions.Length; i++)
                sequence._actions[i] = actions[i];
            sequence.index = 0;
            return sequence;
        }

        public override void Init()
        {
            for (int i = 0; i < _actions.Length; i++)
            {
                _actions[i].target = target;
            }
            _actions[0].Init();
        }

        public override void Update()
        {
            // A step that finishes is followed by Init of the next in the same call, but that next
            // step first updates on the following frame.
            _actions[index].Update();
            if (!_actions[index].active) // set index to new action
            {
                if (index < _actions.Length - 1)
                {
                    index++;
                    _actions[index].Init();
                }
                else
                    active = false;
            }
        }

    }
}
