// Stand-in for XNA on Windows Phone (Microsoft.Xna.Framework): raises the audio events that are due.
// As on the phone, XNA's events are raised only when Update is called.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        private static readonly Queue<Action> _events = new Queue<Action>();

        public static void Update()
        {
            while (true)
            {
                Action raise;
                lock (_events)
                {
                    if (_events.Count == 0)
                    {
                        return;
                    }
                    raise = _events.Dequeue();
                }
                raise();
            }
        }

        internal static void Post(Action raise)
        {
            lock (_events)
            {
                _events.Enqueue(raise);
            }
        }
    }
}
