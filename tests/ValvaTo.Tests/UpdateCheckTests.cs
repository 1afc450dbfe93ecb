/*
 * Checks VersionUpdateService.CheckUpdate against the local web API server from StandIns, which
 * reports None at first, then Update with the version name in its message once the server holds a
 * higher version code.
 */
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class UpdateCheckTests
    {
        [Fact]
        public async Task The_update_check_finds_a_newer_version_and_else_says_up_to_date()
        {
            // Reading Api starts the server and points AppService at it before the first check.
            var api = StandIns.Api;

            var upToDate = await VersionUpdateService.Instance.CheckUpdate();
            Assert.False(upToDate.isUpdate);
            Assert.Equal(UpdateCheckState.None, upToDate.UpdateCheckState);

            // One above the app's own code, for example 42 gives 43, so the held version is newer.
            api.HoldNewestVersion(new JsonObject
            {
                ["versionCode"] = AppService.Instance.GetVersionCode() + 1,
                ["versionName"] = "9.0.0.1",
                ["downloadUrl"] = "",
                ["updateText"] = "",
            });
            var update = await VersionUpdateService.Instance.CheckUpdate();
            Assert.True(update.isUpdate);
            Assert.Equal(UpdateCheckState.Update, update.UpdateCheckState);
            Assert.Contains("9.0.0.1", update.Msg);
        }
    }
}
