/*
 * Asks Windows, through wininet's InternetGetConnectedState, whether the machine currently has a
 * network connection.
 */
using System.Net.NetworkInformation;

namespace ValvaTo.Helper.Utils
{
    public class NetworkUtils
    {
        [System.Runtime.InteropServices.DllImport("winInet.dll ")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        public static bool IsConnectedInternet()
        {
            int Desc = 0;

            // The connection flags written into Desc are discarded; only the boolean result is
            // returned.
            return InternetGetConnectedState(ref Desc, 0);
        }
    }

    
}
