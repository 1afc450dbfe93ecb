namespace ValvaTo
{
    /// <summary>
    /// WindowDialogYes.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogYes : WindowShade
    {
        /// <summary>
        /// True when the user pressed the button; false when the window closed otherwise.
        /// </summary>
        public bool RequestCloseResult { get; private set; }

        /// <summary>
        /// A message with one button; cancelText is kept in the view model but has no button.
        /// </summary>
        public WindowDialogYes(string title, string message, string okText, string? cancelText)
        {
            InitializeComponent();
            var viewModel = new WindowDialogYesOrNoViewModel(title, message, okText, cancelText);
            viewModel.RequestClose += r => RequestCloseResult = r == ButtonResult.Yes;
            DataContext = viewModel;
        }
    }
}
