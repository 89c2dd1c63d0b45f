// Stand-in for the Windows Phone host (Silverlight's System.Windows.Threading): the one UI thread,
// running posted work in order and ticking the enabled timers.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<DispatcherTimer> _timers = new List<DispatcherTimer>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly Thread _thread;
        private bool _running;

        internal Dispatcher()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        // True while work is posted or running, or a timer is enabled: the host waits for this to end.
        public bool IsBusy
        {
            get
            {
                lock (_queue)
                {
                    return _running || _queue.Count > 0 || _timers.Count > 0;
                }
            }
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == _thread;
        }

        /// <summary>
        /// Returns nothing, unlike Silverlight, whose BeginInvoke gives back a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.Pulse(_queue);
            }
        }

        internal void Start(DispatcherTimer timer)
        {
            lock (_queue)
            {
                timer.Due = _clock.Elapsed + timer.Interval;
                if (!_timers.Contains(timer))
                {
                    _timers.Add(timer);
                }
                Monitor.Pulse(_queue);
            }
        }

        internal void Stop(DispatcherTimer timer)
        {
            lock (_queue)
            {
                _timers.Remove(timer);
            }
        }

        internal bool IsEnabled(DispatcherTimer timer)
        {
            lock (_queue)
            {
                return _timers.Contains(timer);
            }
        }

        private void Run()
        {
            while (true)
            {
                var work = Next();
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    if (Application.Current == null || !Application.Current.OnUnhandledException(e))
                    {
                        throw;
                    }
                }
                finally
                {
                    lock (_queue)
                    {
                        _running = false;
                    }
                }
            }
        }

        private Action Next()
        {
            lock (_queue)
            {
                while (true)
                {
                    if (_queue.Count > 0)
                    {
                        _running = true;
                        return _queue.Dequeue();
                    }
                    var timer = _timers.OrderBy(e => e.Due).FirstOrDefault();
                    if (timer != null && timer.Due <= _clock.Elapsed)
                    {
                        _running = true;
                        timer.Due = _clock.Elapsed + timer.Interval;
                        return timer.OnTick;
                    }
                    var wait = timer == null ? Timeout.InfiniteTimeSpan : timer.Due - _clock.Elapsed;
                    Monitor.Wait(_queue, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
                }
            }
        }
    }
}
