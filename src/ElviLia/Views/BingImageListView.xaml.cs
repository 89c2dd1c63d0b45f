/*
 * Code-behind for a page that runs an image search on the text in the key box and shows the
 * results in a list. The search reports back through a callback, and the list is updated inside
 * UIThread.Invoke.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Phone.Framework.Data;
using Phone.Framework.Threads;

namespace ElviLia.Views
{
    public partial class BingImageListView : PhoneApplicationPage
    {
        public BingImageListView()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BingImageSearch.Search(key.Text, 12, (obj) =>
            {
                // The result arrives in a callback, so the ItemsSource assignment is routed
                // through UIThread.Invoke rather than made directly.
                UIThread.Invoke(() =>
                {
                    // If Total is zero, the list is cleared rather than keeping results from an
                    // earlier search.
                    if (obj.SearchResponse.Image.Total > 0)
                    {
                        images_Element.ItemsSource = obj.SearchResponse.Image.Results;
                    }
                    else
                    {
                        images_Element.ItemsSource = null;
                    }
                });

            });
        }
    }
}
