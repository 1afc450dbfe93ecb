using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    public class AppServiceTests
    {
        [Fact]
        public void App_version_has_four_parts_and_the_version_code_is_the_fourth()
        {
            var parts = AppService.Instance.GetAppVersion().Split('.');

            Assert.Equal(4, parts.Length);
            Assert.Equal(typeof(AppService).Assembly.GetName().Version!.ToString(), string.Join('.', parts));
            Assert.Equal(parts[3], AppService.Instance.GetVersionCode().ToString());
        }
    }
}
