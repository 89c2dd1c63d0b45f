// Stand-in for the Windows Phone host (Silverlight's System.Windows): the deployment that owns the UI thread.
using System.Windows.Threading;

namespace System.Windows
{
    public class Deployment
    {
        private static readonly Deployment _current = new Deployment();

        private Deployment()
        {
            Dispatcher = new Dispatcher();
        }

        public static Deployment Current
        {
            get { return _current; }
        }

        public Dispatcher Dispatcher { get; private set; }
    }
}
