namespace ValvaTo.Enums
{
    /// <summary>
    /// Values follow the Win32 activation codes carried in the low word of the WM_ACTIVATE wParam.
    /// </summary>
    public enum WindowActive
    {
        /// <summary>
        ///     Do not activate.
        /// </summary>
        Deactivated = 0,

        /// <summary>
        ///     Activate by any means.
        /// </summary>
        WA_ACTIVE = 1,

        /// <summary>
        ///     Activate only if the activation was due to a mouse click.
        /// </summary>
        WA_CLICKACTIVE = 2,
    }
}
