namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYesOrNo.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYesOrNo : WindowShade
    {
        /// <summary>
        /// True when the user chose Yes; false when they chose No or the window closed unanswered.
        /// </summary>
        public bool RequestCloseResult { get; private set; }

        public WindowDialogYesOrNo(string title, string message, string yesText, string noText)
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
