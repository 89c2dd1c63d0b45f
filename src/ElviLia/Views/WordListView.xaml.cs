/*
 * A user control whose code-behind only loads its markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElviLia.Views
{
    public partial class WordListView : UserControl
    {
        public WordListView()
        {
            InitializeComponent();
        }
    }
}
