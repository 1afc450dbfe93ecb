using System;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostHidMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostHidMsg : Window
    {
        public CostHidMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            Loaded += CostHidMsg_Loaded;
            // Like CostMsg, the width is copied once from the owner.
            Width = owner.ActualWidth;
        }

        private void CostHidMsg_Loaded(object sender, RoutedEventArgs e)
        {
            SyncPosition();
        }

        /// <summary>
        /// Sits at the bottom of the owner, above its 38-pixel bottom bar, as CostMsg does.
        /// </summary>
        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + (Owner.ActualWidth - Width) / 2;
                Top = Owner.Top + Owner.Height - 38 - 8 - Height;
            }
        }

        private void Owner_LocationChanged(object? sender, EventArgs e)
        {
            SyncPosition();
        }

        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
