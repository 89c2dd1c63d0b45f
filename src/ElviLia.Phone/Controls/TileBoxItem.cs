/*
 * Lays out one or two elements side by side in a two-column grid, where the first column sizes to
 * its content (Auto) and the second keeps the default star width, so it takes the remaining space.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElviLia.Phone.Controls
{
    public class TileBoxItem : Grid
    {
        public TileBoxItem(FrameworkElement element1, FrameworkElement element2)
        {
            for (int i = 0; i < 2; i++)
            {
                ColumnDefinition coldef = new ColumnDefinition();
                if (i == 0)
                {
                    coldef.Width = new GridLength(0, GridUnitType.Auto);
                }
                ColumnDefinitions.Add(coldef);
            }
            Children.Add(element1);
            // The second element is optional; when it is null, the second column is still created
            // but stays empty.
            if (element2 != null)
            {
                Grid.SetColumn(element2, 1);
                Children.Add(element2);
            }
        }
    }
}
