using Xunit;

namespace ValvaTo.Tests
{
    public class AppConfigHelperTests
    {
        [Fact]
        public void Missing_keys_fall_back_to_their_defaults()
        {
            Assert.False(AppConfigHelper.IsRC);
            Assert.False(AppConfigHelper.ShowTestView);
            Assert.Equal(15, AppConfigHelper.DeviceHeartbeat);
        }
    }
}
