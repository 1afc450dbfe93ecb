using System.Threading.Tasks;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class UpdateCheckTests
    {
        [Fact]
        public async Task The_update_check_finds_this_version_up_to_date()
        {
            _ = StandIns.Api;

            var update = await VersionUpdateService.Instance.CheckUpdate();

            Assert.False(update.isUpdate);
            Assert.Equal(UpdateCheckState.None, update.UpdateCheckState);
        }
    }
}
