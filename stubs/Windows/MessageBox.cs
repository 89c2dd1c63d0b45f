// Stand-in for the Windows Phone host (Silverlight's System.Windows): a message box, written to the console.
namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine("[MessageBox] " + messageBoxText);
        }
    }
}
