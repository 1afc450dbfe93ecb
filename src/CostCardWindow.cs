using System;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// A card over the cast window that follows its owner as CostMsg does: as wide as the owner,
    /// centred, below its 38-pixel top bar or above its 38-pixel bottom bar.
    /// </summary>
    public class CostCardWindow : Window
    {
        private readonly bool atTop;

        protected CostCardWindow(Window owner, bool atTop)
        {
            this.atTop = atTop;
            Owner = owner;
            owner.LocationChanged += Owner_LocationChanged;
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            Loaded += CostCardWindow_Loaded;
        }

        private void CostCardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Like CostMsg, the width is copied once from the owner.
            Width = Owner.ActualWidth;
            SyncPosition();
        }

        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + (Owner.ActualWidth - Width) / 2;
                Top = atTop ? Owner.Top + 38 + 8 : Owner.Top + Owner.Height - 38 - 8 - Height;
            }
        }

        private void Owner_LocationChanged(object? sender, EventArgs e)
        {
            SyncPosition();
        }

        protected void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
