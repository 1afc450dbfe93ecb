namespace ValvaTo.Helper
{
    /// <summary>
    /// Defines the known values for the nIndex parameter of the GetWindowLong function
    /// </summary>
    public static class GetWindowLongFields
    {
        /// <summary>
        /// Retrieves the extended window styles.
        /// </summary>
        public const int GWL_EXSTYLE = -20;
    }
}
