// Stand-in for the Windows Phone host (Silverlight's System.Windows): elements; no XAML is loaded here.
namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }
    }
}
