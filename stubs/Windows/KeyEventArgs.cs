// Stand-in for the Windows Phone host (Silverlight's System.Windows.Input): a key that was pressed.
namespace System.Windows.Input
{
    public enum Key
    {
        None,
        Enter
    }

    public class KeyEventArgs : EventArgs
    {
        public Key Key { get; set; }
    }
}
