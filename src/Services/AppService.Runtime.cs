namespace ValvaTo.Services
{
    /// <summary>
    /// The members that ask the program's running services: the sign-in SDK and the phone-link SDK.
    /// </summary>
    public partial class AppService
    {
        /// <summary>
        /// At start: brings in the signed-in user's account through LoginService, which sets
        /// Account; signed out, Account stays empty.
        /// </summary>
        public void CheckAccount()
        {
            if (!LoginService.Instance.IsLogin)
            {
                Account = null;
                return;
            }
            _ = LoginService.Instance.VerifyMember();
        }

        /// <summary>
        /// The phone-link SDK's version, as the SDK reported it to MainViewModel.
        /// </summary>
        public string GetSDKVersion()
        {
            return MainViewModel.Instance.SdkVersion;
        }
    }
}
