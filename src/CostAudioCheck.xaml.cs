/*
 * A small window, placed to the left of its owner, offers two mutually exclusive audio choices.
 * When the user picks one, the choice is written to the shared MainViewModel.Instance and passed
 * to FreelinkService.Instance.SdkAudioSwitchToPc, and then the window closes. It follows the owner
 * while the owner moves, and it closes itself when the owner is maximized. IsLoad stays false
 * while the constructor copies the current choice from the view model, so that copy does not write
 * back or close the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// Interaction logic for CostAudioCheck.xaml
    /// </summary>
    public partial class CostAudioCheck : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Owner must be assigned before the LocationChanged subscription and the 154-pixel offset
        /// below, because both read it.
        /// </summary>
        public CostAudioCheck(Window owner)
        {

            this.Owner = owner;
            InitializeComponent();
            this.DataContext = this;
            this.Owner.LocationChanged += Owner_LocationChanged;
            // Unsubscribing on Closed stops the owner from calling SyncPosition on a window that
            // has already closed.
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            this.Left = this.Owner.Left - 154;
            this.Top = this.Owner.Top;

            // While IsLoad is false, the setters only store the value and raise PropertyChanged.
            this.IsLoad = false;


            this.IsPCAudioCheck = MainViewModel.Instance.IsPCAudioCheck;

            this.IsAndroidAudioCheck = MainViewModel.Instance.IsAndroidAudioCheck;

            this.IsLoad = true;
        }

        public bool IsLoad { get; set; }

        private void Owner_LocationChanged(object sender, System.EventArgs e)
        {
            SyncPosition();
        }
        public void SyncPosition()
        {

            // The window repositions only when the owner's ActualWidth exceeds 76. If the owner is
            // maximized, this window closes instead of moving.
            if (this.Owner.ActualWidth > 76)
            {
                if (this.Owner.WindowState == WindowState.Maximized)
                {
                    this.Close();
                }
                else
                {
                    this.Left = this.Owner.Left - 154;
                    this.Top = this.Owner.Top;
                }
            }

        }
        bool isPCAudioCheck = true;
        public bool IsPCAudioCheck
        {
            get
            {
                return isPCAudioCheck;
            }
            set
            {
                isPCAudioCheck = value;
                RaisePropertyChanged("IsPCAudioCheck");
                // Only a user check after load acts: the model flags become PC true and Android
                // false, the cost page toggle is cleared, the SDK gets true, and the window
                // closes. Unchecking only stores false.
                if (value && IsLoad)
                {
                    MainViewModel.Instance.IsPCAudioCheck = true;
                    MainViewModel.Instance.IsAndroidAudioCheck = false;

                    MainViewModel.Instance.IsCheckToggleButtonCostPage = false;

                    FreelinkService.Instance.SdkAudioSwitchToPc(true);
                    this.Close();
                }

            }


        }

        bool isAndroidAudioCheck = false;
        public bool IsAndroidAudioCheck
        {
            get
            {
                return isAndroidAudioCheck;
            }
            set
            {
                isAndroidAudioCheck = value;

                RaisePropertyChanged("IsAndroidAudioCheck");
                // This mirrors the PC setter with the flags reversed, and the SDK receives false.
                if (value && IsLoad)
                {
                    MainViewModel.Instance.IsAndroidAudioCheck = true;
                    MainViewModel.Instance.IsPCAudioCheck = false;
                    MainViewModel.Instance.IsCheckToggleButtonCostPage = false;
                    FreelinkService.Instance.SdkAudioSwitchToPc(false);
                    this.Close();
                }

            }
        }


    }
}
