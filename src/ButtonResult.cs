namespace ValvaTo
{
    /// <summary>
    /// The button that closed a Yes / No dialog.
    /// </summary>
    public enum ButtonResult
    {
        Yes,
        No
    }
}
