/*
 * A user control that searches images for the Word in its DataContext through BingImageSearch once
 * it has loaded, and shows the results in images_Element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Phone.Framework.Data;
using ElviLia.Phone.Entity;
using Phone.Framework.Threads;

namespace ElviLia.Views
{
    public partial class WordDetail : UserControl
    {
        public WordDetail()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(WordDetail_Loaded);
        }

        void WordDetail_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a Word when Loaded fires, because model.Name is read
            // with no null check.
            var model = this.DataContext as Word;
            BingImageSearch.Search(model.Name, 4, obj =>{
                UIThread.Invoke(()=>{
                    // Runs on the UI thread before touching images_Element. A Total of zero sets
                    // ItemsSource to null, so no earlier results stay bound.
                    if (obj.SearchResponse.Image.Total > 0)
                    {
                        this.images_Element.ItemsSource = obj.SearchResponse.Image.Results;
                    }
                    else
                    {
                        this.images_Element.ItemsSource = null;
                    }
                
                });
            
            
            });




        }
    }
}
