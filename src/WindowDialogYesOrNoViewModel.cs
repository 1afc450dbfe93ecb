using System;
using System.Windows;
using ValvaTo.ViewModel;

namespace ValvaTo
{
    /// <summary>
    /// View model of the Yes / No dialogs: their texts and the two buttons. A button only raises
    /// RequestClose; the caller's handler closes the window.
    /// </summary>
    public class WindowDialogYesOrNoViewModel : ViewModelBase
    {
        public event Action<ButtonResult>? RequestClose;

        public WindowDialogYesOrNoViewModel(string title, string text, string yesText, string? noText)
        {
            Title = title;
            Text = text;
            YesText = yesText;
            NoText = noText;
            YesCommand = new Command(o => RequestClose?.Invoke(ButtonResult.Yes));
            NoCommand = new Command(o => RequestClose?.Invoke(ButtonResult.No));
        }

        public string Title { get; }
        public string Text { get; }
        public string YesText { get; }
        public string? NoText { get; }
        public Command YesCommand { get; }
        public Command NoCommand { get; }

        private TextAlignment contentAlign = TextAlignment.Left;
        public TextAlignment ContentAlign
        {
            get => contentAlign;
            set
            {
                contentAlign = value;
                RaisePropertyChanged(nameof(ContentAlign));
            }
        }
    }
}
