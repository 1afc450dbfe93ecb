/*
 * Checks that SettingsService writes a SettingsModel to Settings.json in the app folder's Json
 * directory and reads a new copy back, and that a missing or malformed file yields defaults: the
 * Downloads folder, update prompts on, not a member. The class is in the "App state" collection
 * because it rewrites the shared settings file.
 */
using System.IO;
using ValvaTo.Helper.Setting;
using ValvaTo.Model;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class SettingsServiceTests
    {
        /// <summary>
        /// The second test deletes and corrupts this file directly, so it relies on SettingsService
        /// reading this same path.
        /// </summary>
        private static readonly string SettingsPath = Path.Combine(ServiceSystem.AppFolder, "Json", "Settings.json");

        [Fact]
        public void Saved_settings_are_read_back_from_the_file()
        {
            var saved = new SettingsModel { IsMember = 1, FilesTransferPath = "/tmp/received", LastUpdateTime = "2024-03-05", IsUpdateTip = 0 };
            SettingsService.Instance.SaveSettings(saved);

            var read = SettingsService.Instance.GetUserSettings();

            // A different instance shows the values were read back rather than the saved object
            // returned.
            Assert.NotSame(saved, read);
            Assert.Equal(1, read.IsMember);
            Assert.Equal("/tmp/received", read.FilesTransferPath);
            Assert.Equal("2024-03-05", read.LastUpdateTime);
            Assert.Equal(0, read.IsUpdateTip);
        }

        [Fact]
        public void A_missing_or_unreadable_file_gives_the_Downloads_folder_and_update_prompts_on()
        {
            File.Delete(SettingsPath);
            var fresh = SettingsService.Instance.GetUserSettings();
            // After the delete the Json directory may not exist, so it is created before writing
            // malformed text.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath)!);
            File.WriteAllText(SettingsPath, "{not json");
            var broken = SettingsService.Instance.GetUserSettings();

            foreach (var settings in new[] { fresh, broken })
            {
                Assert.Equal("Downloads", Path.GetFileName(settings.FilesTransferPath));
                Assert.Equal(1, settings.IsUpdateTip);
                Assert.Equal(0, settings.IsMember);
            }
        }
    }
}
