using System;

namespace ValvaTo.ViewModel
{
    /// <summary>
    /// A dialog's view model, which asks its window to close with a result and a message.
    /// </summary>
    public interface IDialog
    {
        event Action<bool?, string> RequestClose;
    }
}
