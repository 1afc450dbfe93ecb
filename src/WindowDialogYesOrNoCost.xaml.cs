using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYesOrNoCost.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYesOrNoCost : WindowShade
    {
        /// <summary>
        /// True when the user chose Yes; false when they chose No or the window closed unanswered.
        /// </summary>
        public bool RequestCloseResult { get; private set; }

        /// <summary>
        /// Asked from the cast window, so it dims that window and sits over it. It is topmost so
        /// the cast window's lock layer does not cover it.
        /// </summary>
        protected override Window? ShadeTarget => MainViewModel.Instance.costWindow;

        public WindowDialogYesOrNoCost(string title, string message, string yesText, string noText)
        {
            InitializeComponent();
            var viewModel = new WindowDialogYesOrNoViewModel(title, message, yesText, noText);
            // Subscribed before the caller's handler, which closes the window, so the answer is
            // recorded first.
            viewModel.RequestClose += r => RequestCloseResult = r == ButtonResult.Yes;
            DataContext = viewModel;
        }
    }
}
