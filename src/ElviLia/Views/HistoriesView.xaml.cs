/*
 * Code-behind for a page whose items carry context menus. When a menu loads, its Caliburn.Micro
 * action target is set to the Tag of the element that owns it. A menu item click walks up to the
 * enclosing menu and shows the owner's Tag in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using ElviLia.Models;
using Phone.Framework;
using Caliburn.Micro;

namespace ElviLia.Views
{
    public partial class HistoriesView : PhoneApplicationPage
    {
        public HistoriesView()
        {
            InitializeComponent();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            // The clicked item sits inside the ContextMenu, so FindAncestor walks up the visual
            // tree to reach it.
            ContextMenu m = fe.FindAncestor<ContextMenu>();
            if (m != null)
            {
                if (m.Owner != null)
                {
                    FrameworkElement m_owner = m.Owner as FrameworkElement;
                    MessageBox.Show(m_owner.Tag.ToString());
                }
            }
        }

        private void menu_Element_Loaded(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                if (menu.Owner != null)
                {
                    FrameworkElement elem = menu.Owner as FrameworkElement;
                    // This points the menu's Caliburn actions at the owning element's Tag without
                    // replacing its DataContext, so each menu item acts on its own list entry.
                    Caliburn.Micro.Action.SetTargetWithoutContext(menu, elem.Tag);
                }
            }
        }
    }
}
