// Stand-in for the Windows Phone host (Silverlight's System.Windows.Threading): a timer that ticks on the UI thread.
namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private readonly Dispatcher _dispatcher = Deployment.Current.Dispatcher;

        public TimeSpan Interval { get; set; }

        internal TimeSpan Due { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            _dispatcher.Start(this);
        }

        public void Stop()
        {
            _dispatcher.Stop(this);
        }

        internal void OnTick()
        {
            if (_dispatcher.IsEnabled(this) && Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }
    }
}
