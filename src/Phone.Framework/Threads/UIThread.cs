/*
 * Runs an action on the UI dispatcher: directly when the caller is already on that thread,
 * otherwise queued with BeginInvoke, so the caller returns before the action runs.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Phone.Framework.Threads
{
    public class UIThread
    {
        public static Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        public static void Invoke(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }
    }
}
