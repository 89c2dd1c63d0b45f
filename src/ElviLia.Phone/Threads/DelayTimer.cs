/*
 * Debounces objects. Each AddObj restarts a DispatcherTimer; once the interval passes with no
 * further add, the action runs once on the last object added and the list is cleared. InitInvoke
 * must run first, because ReStart uses the timer without a null check.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace ElviLia.Phone.Threads
{
    public class DelayTimer
    {
        private ObservableCollection<object> _listenList { get; set; }
        private DispatcherTimer gapValidateTimer;
        public DelayTimer()
        {
            _listenList = new ObservableCollection<object>();
            _listenList.CollectionChanged += new NotifyCollectionChangedEventHandler(_listenList_CollectionChanged);
        }

        /// <summary>
        /// Only Add events restart the timer, so the Clear in the tick handler, which raises Reset,
        /// does not start a new cycle.
        /// </summary>
        void _listenList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    ReStart();
                    break;
            }
        }
        void ReStart()
        {
            gapValidateTimer.Stop();
            gapValidateTimer.Start();
        }

        /// <summary>
        /// With a 1-second interval and adds at 0, 0.5 and 0.8 seconds, the action runs near 1.8
        /// seconds, and only with the third object.
        /// </summary>
        public void AddObj(object obj)
        {
            _listenList.Add(obj);
        }

        public void InitInvoke(double second,Action<object> action)
        {
            // Only the first call with a positive interval creates the timer; later calls, and any
            // call with second <= 0, change nothing.
            if (gapValidateTimer == null && second > 0)
            {
                gapValidateTimer = new DispatcherTimer();
                gapValidateTimer.Interval = TimeSpan.FromSeconds(second);
                gapValidateTimer.Tick += (e, v) =>
                {
                    if (_listenList.Count == 0) gapValidateTimer.Stop();
                    action.Invoke(_listenList.ElementAt(_listenList.Count - 1));
                    // Stopping here makes each burst of adds produce a single callback.
                    gapValidateTimer.Stop();
                    _listenList.Clear();
                };
            }
        }

    }
}
