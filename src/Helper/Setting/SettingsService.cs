using System;
using System.IO;
using ValvaTo.Model;

namespace ValvaTo.Helper.Setting
{
    /// <summary>
    /// Loads and saves the user's settings as JSON under the app's data folder. Each read comes
    /// from the file, so a model saved elsewhere is seen by the next read.
    /// </summary>
    public class SettingsService
    {
        public static SettingsService Instance { get; } = new SettingsService();

        /// <summary>
        /// In the Json folder ServiceJson uses.
        /// </summary>
        private static string SettingsPath => Path.Combine(ServiceSystem.AppFolder, "Json", "Settings.json");

        /// <summary>
        /// With no file, or one that cannot be read, gives the defaults: files are saved to the
        /// user's Downloads folder and update prompts are on.
        /// </summary>
        public SettingsModel GetUserSettings()
        {
            try
            {
                if (File.Exists(SettingsPath))
                {
                    var settings = File.ReadAllText(SettingsPath).FromJson<SettingsModel>();
                    if (settings != null)
                        return settings;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("读取设置失败" + ex.Message);
            }
            return new SettingsModel() { FilesTransferPath = GetDownloadsFolder() };
        }

        public void SaveSettings(SettingsModel settings)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath)!);
                File.WriteAllText(SettingsPath, settings.ToJson());
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存设置失败" + ex.Message);
            }
        }

        /// <summary>
        /// The shell's Downloads folder; where the shell has none (shell32 exists only on Windows)
        /// the Downloads folder in the user's profile.
        /// </summary>
        private static string GetDownloadsFolder()
        {
            try
            {
                if (KnownFolder.SHGetKnownFolderPath(KnownFolder.Downloads, 0, IntPtr.Zero, out string path) == 0)
                    return path;
            }
            catch (DllNotFoundException)
            {
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }
    }
}
