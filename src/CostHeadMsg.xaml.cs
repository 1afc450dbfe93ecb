using System;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostHeadMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostHeadMsg : Window
    {
        /// <summary>
        /// The notice shown on the first cast; it follows its owner like CostMsg.
        /// </summary>
        public CostHeadMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            owner.LocationChanged += Owner_LocationChanged;
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            Loaded += CostHeadMsg_Loaded;
            Width = owner.ActualWidth;
        }

        private void CostHeadMsg_Loaded(object sender, RoutedEventArgs e)
        {
            SyncPosition();
        }

        /// <summary>
        /// Sits at the top of the owner, just below its 38-pixel top bar.
        /// </summary>
        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + (Owner.ActualWidth - Width) / 2;
                Top = Owner.Top + 38 + 8;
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
