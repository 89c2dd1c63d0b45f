// Stand-in for the Windows Phone host (Silverlight's System.Windows.Controls): a frame of pages with a back stack.
// A page's XAML does not load here: the frame shows a plain page for each address.
using System.Collections.Generic;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Page : FrameworkElement
    {
    }

    public abstract class Frame : FrameworkElement
    {
        private readonly Stack<KeyValuePair<Uri, object>> _backStack = new Stack<KeyValuePair<Uri, object>>();

        public object Content { get; private set; }

        public Uri CurrentSource { get; private set; }

        /// <summary>
        /// Handlers get plain NavigationEventArgs with null content and cannot cancel, unlike
        /// Silverlight, whose Navigating event passes NavigatingCancelEventArgs.
        /// </summary>
        public event EventHandler<NavigationEventArgs> Navigating;

        public event EventHandler<NavigationEventArgs> Navigated;

        /// <summary>
        /// Both events are raised and the content is swapped before this returns, whereas
        /// Silverlight navigates asynchronously.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Raise(Navigating, null, source, NavigationMode.New);
            if (Content != null)
            {
                _backStack.Push(new KeyValuePair<Uri, object>(CurrentSource, Content));
            }
            Show(source, CreatePage(), NavigationMode.New);
            return true;
        }

        public void GoBack()
        {
            var previous = _backStack.Peek();
            Raise(Navigating, null, previous.Key, NavigationMode.Back);
            _backStack.Pop();
            Show(previous.Key, previous.Value, NavigationMode.Back);
        }

        protected abstract Page CreatePage();

        private void Show(Uri source, object content, NavigationMode mode)
        {
            Content = content;
            CurrentSource = source;
            Raise(Navigated, content, source, mode);
        }

        private void Raise(EventHandler<NavigationEventArgs> handler, object content, Uri source, NavigationMode mode)
        {
            if (handler != null)
            {
                handler(this, new NavigationEventArgs(content, source, mode));
            }
        }
    }
}

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri, NavigationMode navigationMode)
        {
            Content = content;
            Uri = uri;
            NavigationMode = navigationMode;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }
    }
}
