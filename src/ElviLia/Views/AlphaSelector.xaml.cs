/*
 * A tappable selector for a single letter. A tap opens a prompt holding a fresh AlphaListView, and
 * choosing an item shows it in selectedAlpha_Element. It also stores the item in lower case in the
 * SelectedAlpha dependency property, which bindings can read, and then closes the prompt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Phone.Framework.Controls;

namespace ElviLia.Views
{
    public partial class AlphaSelector : UserControl
    {
        public AlphaSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the most recent prompt only, so the selection handler can close it; each tap
        /// replaces it.
        /// </summary>
        private Coding4Fun.Phone.Controls.MessagePrompt prompt;
        private void Border_Tap(object sender, GestureEventArgs e)
        {
            var c = new AlphaListView();
            c.itemsControl.SelectionChanged += new SelectionChangedEventHandler(itemsControl_SelectionChanged);
            prompt = Prompt.Show("", c);
        }

        void itemsControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used; the displayed text keeps its case, while
            // SelectedAlpha receives the lower-case form.
            selectedAlpha_Element.Text = e.AddedItems[0].ToString();
            SelectedAlpha = selectedAlpha_Element.Text.ToLower();
            prompt.Hide();
        }

        public static readonly DependencyProperty SelectedAlphaProperty =
            DependencyProperty.Register("SelectedAlpha", typeof(string), typeof(AlphaSelector), new PropertyMetadata(string.Empty));

        public string SelectedAlpha
        {
            get { return (string)GetValue(SelectedAlphaProperty); }
            set { SetValue(SelectedAlphaProperty, value); }
        }
    }
}
