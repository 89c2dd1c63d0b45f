// Stand-in for the Windows Phone host (Silverlight's System.Windows.Media): the renderer's frame event.
// Nothing renders here, so no frame is ever raised.
namespace System.Windows.Media
{
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;
    }
}
