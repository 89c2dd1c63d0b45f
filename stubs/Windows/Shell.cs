// Stand-in for the Windows Phone host (Microsoft.Phone.Shell): the application bar that a page's XAML
// declares, and the system tray's progress indicator.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }
    }

    public interface IApplicationBarIconButton
    {
        bool IsEnabled { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        private readonly List<object> _buttons = new List<object>();

        public IList Buttons
        {
            get { return _buttons; }
        }
    }

    public class ApplicationBarIconButton : IApplicationBarIconButton
    {
        public ApplicationBarIconButton()
        {
            IsEnabled = true;
        }

        public bool IsEnabled { get; set; }
    }

    public static class SystemTray
    {
        public static ProgressIndicator ProgressIndicator { get; set; }
    }

    public class ProgressIndicator
    {
        public bool IsIndeterminate { get; set; }

        public bool IsVisible { get; set; }

        public string Text { get; set; }
    }
}
