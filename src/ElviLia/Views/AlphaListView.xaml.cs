/*
 * Fills the list control with the 26 capital letters as one-character strings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ElviLia.Views
{
    public partial class AlphaListView : UserControl
    {
        string[] chars;
        public AlphaListView()
        {
            InitializeComponent();

            chars = new string[26];

            for (int i = 0; i <= 25; i++)
			{
			    // Adding i to 'A' gives the i-th letter, so i = 2 yields "C" and i = 25 yields
			    // "Z".
			    chars[i]=((char)('A' + i)).ToString();
			}
            itemsControl.ItemsSource = chars;
        }
    }
}
