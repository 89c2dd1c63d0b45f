/*
 * Walks up the visual tree from the element's parent and returns the nearest ancestor of type T.
 * The element itself is never returned, and the result is null when no ancestor matches.
 */
using System.Windows;
using System.Windows.Media;

namespace Phone.Framework
{
    public static class VisualTreeExtensions
    {
        public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
