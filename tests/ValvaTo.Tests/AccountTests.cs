using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Setting;
using ValvaTo.Model;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    /// <summary>
    /// Puts these tests in the same xUnit collection as the others that touch the app's singletons,
    /// so xUnit runs them one at a time and not in parallel.
    /// </summary>
    [Collection("App state")]
    public class AccountTests
    {
        [Fact]
        public async Task Sign_in_registers_the_account_with_the_backend_and_sign_out_clears_it()
        {
            _ = StandIns.Api;
            var settings = SettingsService.Instance.GetUserSettings();
            // Seeds the saved membership with -1 ahead of sign-in; the assertion inside the try
            // then compares the saved value against the server's record.
            settings.IsMember = -1;
            SettingsService.Instance.SaveSettings(settings);

            var account = await LoginService.Instance.Login();
            try
            {
                Assert.True(LoginService.Instance.IsLogin);
                Assert.Same(account, AppService.Instance.Account);
                // Asks the backend directly for the signed-in user's id, so the check covers the
                // account being registered there and not only held in AppService.
                var registered = await WebApiHelper.Instance.QueryMemberInfo(new AccountDto { evritraUserId = account!.evritraUserId });
                Assert.Equal(account.evritraUserId, registered?.evritraUserId);
                // the saved membership is the server's, whatever was saved before
                Assert.Equal(registered!.isMember, SettingsService.Instance.GetUserSettings().IsMember);
            }
            finally
            {
                // Logout sits in finally so a failed assertion does not leave the shared
                // singletons signed in for the next test.
                LoginService.Instance.Logout();
            }

            Assert.False(LoginService.Instance.IsLogin);
            Assert.Null(AppService.Instance.Account);
        }

        [Fact]
        public async Task An_unknown_account_is_answered_with_no_account()
        {
            _ = StandIns.Api;

            // An id with no record is expected to give null, not an empty account.
            Assert.Null(await WebApiHelper.Instance.QueryMemberInfo(new AccountDto { evritraUserId = "nobody" }));
        }

        [Fact]
        public async Task Analytics_events_carry_their_name_values_and_the_signed_in_user()
        {
            _ = StandIns.Api;
            // LogHelper is set up before the analytics calls, whose entries the test reads back
            // from LogsFolderPath afterwards.
            LogHelper.Init(true);
            var account = await LoginService.Instance.Login();
            try
            {
                string info = LudpService.Instance.EvritraInfoJsonData();
                Assert.Contains($"\"{account!.evritraUserId}\"", info);
                Assert.Contains($"\"{account.userName}\"", info);
                // The info JSON carries membership as the string "yes" or "no", picked from
                // isMember == 1.
                Assert.Contains(account.isMember == 1 ? "\"yes\"" : "\"no\"", info);

                LudpService.Instance.ActionA1000("2", "1");
                LudpService.Instance.ActionL1001("6", "1");
            }
            finally
            {
                LoginService.Instance.Logout();
            }

            // The newest file by write time is taken as the current log; FileShare.ReadWrite lets
            // it be read while the logger may still hold it open.
            var logFile = new DirectoryInfo(LogHelper.LogsFolderPath).GetFiles().OrderBy(f => f.LastWriteTime).Last();
            string log;
            using (var reader = new StreamReader(new FileStream(logFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                log = reader.ReadToEnd();
            Assert.Contains("sAction:A1000result:0", log);
            // Parameters appear as serialized tuples, Item1 the name and Item2 the value, in the
            // order passed: ActionA1000("2", "1") gives from=2 then type=1.
            Assert.Contains("{\"Item1\":\"from\",\"Item2\":\"2\"},{\"Item1\":\"type\",\"Item2\":\"1\"}]", log);
            // L1001 lists evritra_id_info first, before the type and status from ActionL1001("6",
            // "1").
            Assert.Contains("sAction:L1001result:0listParams:[{\"Item1\":\"evritra_id_info\"", log);
            Assert.Contains("{\"Item1\":\"type\",\"Item2\":\"6\"},{\"Item1\":\"status\",\"Item2\":\"1\"}]", log);
        }
    }
}
