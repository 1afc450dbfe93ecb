using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// The program's start. Named ValvaToApp because ValvaTo.App is the ad request model.
    /// </summary>
    public partial class ValvaToApp : Application
    {
    }
}
