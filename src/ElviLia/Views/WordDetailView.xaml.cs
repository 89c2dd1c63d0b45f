/*
 * Page code-behind that only loads its XAML layout through InitializeComponent and adds no
 * behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using ElviLia.Resources;
using ElviLia.ViewModels;
using ElviLia.Phone.Entity;
using Phone.Framework.Data;

namespace ElviLia.Views
{
    public partial class WordDetailView : PhoneApplicationPage
    {
        public WordDetailView()
        {
            InitializeComponent();
        }
    }
}
