// Stand-in for the phone's system dialogs (Microsoft.Xna.Framework.GamerServices), which
// MonoGame does not have. No one can tap a box here: each callback runs at once on the caller's
// thread, the message box answers its last button and the keyboard answers the default text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public static class Guide
    {
        /// <summary>Never true: the stand-in's dialogs close as soon as they open.</summary>
        public static bool IsVisible { get; private set; }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Answer(buttons.Count() - 1, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Result)result).Answer;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            return Answer(defaultText, callback, state);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((Result)result).Answer;
        }

        static IAsyncResult Answer(object answer, AsyncCallback callback, object state)
        {
            Result result = new Result { Answer = answer, AsyncState = state };
            if (callback != null)
                callback(result);
            return result;
        }

        class Result : IAsyncResult
        {
            public object Answer;
            public object AsyncState { get; set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
