/*
 * Code-behind for the log page, which only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace ElviLia.Views
{
    public partial class LogView : PhoneApplicationPage
    {
        public LogView()
        {
            InitializeComponent();
        }
    }
}
