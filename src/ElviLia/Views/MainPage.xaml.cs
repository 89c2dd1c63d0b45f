/*
 * Code-behind for the main page. It loads the XAML and subscribes a Loaded handler.
 */
using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Phone.Framework;
using Phone.Framework.Data;
using Caliburn.Micro;

namespace ElviLia.Views
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
            // The handler runs each time the page enters the visual tree, but its body is empty.
            Loaded += MainPage_Loaded;
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
