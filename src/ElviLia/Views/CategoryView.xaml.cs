/*
 * Page for word categories. Expanding an expander asks the CategoryViewModel in DataContext to
 * show that category's words.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using ElviLia.ViewModels;

namespace ElviLia.Views
{
    public partial class CategoryView : PhoneApplicationPage
    {
        // 构造函数
        public CategoryView()
        {
            InitializeComponent();
        }

        private void ExpanderView_Expanded(object sender,RoutedEventArgs e)
        {
            // Deferred through the dispatcher; the cast throws if DataContext is not a
            // CategoryViewModel.
            Dispatcher.BeginInvoke(() => ((CategoryViewModel)DataContext).ShowCategoryWord((ExpanderView)sender));
        }
    }
}
