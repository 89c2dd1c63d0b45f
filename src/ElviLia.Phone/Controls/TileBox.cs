/*
 * A Grid-based control that lays out button tiles two per row, each row holding one TileBoxItem
 * built from a pair of tiles and spanning both columns. Tiles collects the tiles, including
 * children written inside the element in XAML. The first Loaded event lays them out once. Reset
 * replaces the tiles with new text tiles and lays them out again immediately.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Windows.Markup;

namespace ElviLia.Phone.Controls
{
    public class TileItem : Button
    {
        public TileItem()
        {
            // Keying the default style on TileItem lets a theme style for this type apply instead
            // of the plain Button style.
            base.DefaultStyleKey = typeof(TileItem);
        }
    }

    [ContentProperty("Tiles")]
    public class TileBox : Grid
    {
        public TileBox()
        {
            Tiles = new ObservableCollection<TileItem>();

            Tiles.CollectionChanged += Tiles_CollectionChanged;

            // Two columns: the first sizes to its content and the second keeps the default star
            // width, taking the remaining space.
            for (int i = 0; i < 2; i++)
            {
                ColumnDefinition cd = new ColumnDefinition();
                if (i == 0)
                {
                    cd.Width = new GridLength(0.0, GridUnitType.Auto);
                }

                ColumnDefinitions.Add(cd);
            }

            // Four auto-height rows are created up front, and UpdateElementPosition adds more when
            // there are more than eight tiles.
            for (int r = 0; r < 4; r++)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = new GridLength(0.0, GridUnitType.Auto);
                RowDefinitions.Add(rd);
            }

            this.Loaded += TileBox_Loaded;
        }

        void TileBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateElementPosition();
            // The handler removes itself so that later Loaded events, such as on re-entering the
            // visual tree, do not add the tiles a second time.
            this.Loaded -= TileBox_Loaded;
        }

        private void UpdateElementPosition()
        {
            // Stepping by two pairs up neighbouring tiles: with 5 tiles, i is 0, 2 and 4, giving
            // rows 0, 1 and 2, and the last row gets a null partner.
            for (int i = 0; i < Tiles.Count; i += 2)
            {
                TileBoxItem tileBoxItem = null;
                if (i + 1 == Tiles.Count)
                {
                    tileBoxItem = new TileBoxItem(Tiles[i], null);
                }
                else
                {
                    tileBoxItem = new TileBoxItem(Tiles[i], Tiles[i + 1]);
                }

                if (RowDefinitions.Count <= i / 2)
                {
                    RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.0, GridUnitType.Auto) });
                }

                SetRow(tileBoxItem, i / 2);
                SetColumnSpan(tileBoxItem, 2);
                // Children is not cleared here, so callers must clear it first, as Reset does, or
                // old rows remain.
                Children.Add(tileBoxItem);
            }
        }


        void Tiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        public void Reset(IList<string> list)
        {
            // Unsubscribing stops a later first Loaded event from laying out the tiles again after
            // this method has already done so.
            this.Loaded -= TileBox_Loaded;
            Tiles.Clear();
            Children.Clear();
            if (list != null)
            {
                foreach (var item in list)
                {
                    Tiles.Add(new TileItem() { Content = item });
                }
            }

            UpdateElementPosition();
        }

        public ObservableCollection<TileItem> Tiles
        {
            get;
            set;
        }
    }
}
