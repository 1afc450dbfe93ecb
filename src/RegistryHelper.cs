/*
 * Persists application settings as named values under one subkey of the current user's registry
 * hive, using the 64-bit view. Four private helpers do all registry work. The two readers return a
 * caller-supplied default when the subkey or value is absent, or when parsing or reading fails.
 * The two writers store a DWord or a string, create the subkey first if it is absent, and report
 * success as a bool. The public Get/Set pairs bind each setting name to those helpers, mostly
 * mapping a bool to 1 or 0. No state is kept between calls, and each call opens the subkey afresh
 * inside a using block.
 */
using Microsoft.Win32;
using System;
using System.Linq;

namespace ValvaTo
{
    public class RegistryHelper
    {
        /// <summary>
        /// Subkey that holds every value this class touches; every public accessor passes it, so
        /// nothing here reads or writes another path.
        /// </summary>
        private const string configsPath = "SOFTWARE\\Evritra\\Unity\\Configs";
        /// <summary>
        /// Value names exposed to other code, unlike the private constants below, which only this
        /// class's typed accessors can reach.
        /// </summary>
        public static string receivedFilesPath = "received_files_path";
        public static string IsAudioEnabled = "IsAudioEnabled";
        public static string Scaling = "Scaling";
        private const string fsFirstStart = "fs_first_start";
        private const string fsClipBoardStatus = "fs_cb_status";
        private const string fsUCAgment = "fs_uc_agment";
        private const string fsAutoStart = "fs_auto_start";
        private const string fsRunBackground = "fs_run_background";
        private const string fsThemes = "fs_themes_type";
        private const string fsLangrage = "fs_language_type";

        /// <summary>
        /// get registry by keyProperty 
        /// </summary>
        /// <param name="regPath">regPath</param>
        /// <param name="keyProperty">keyProperty</param>
        /// <param name="defaultValue">defaultValue</param>
        /// <param name="registry_hive">registry_hive</param>
        /// <param name="registry_view">registry_view</param>
        /// <returns></returns>
        private static int getRegistryByInt(string regPath, string keyProperty, int defaultValue = 1
            , Microsoft.Win32.RegistryHive registry_hive = Microsoft.Win32.RegistryHive.CurrentUser
            , Microsoft.Win32.RegistryView registry_view = Microsoft.Win32.RegistryView.Registry64)
        {
            // Starting from the default means every path that finds nothing, a missing subkey
            // included, returns defaultValue.
            int value = defaultValue;
            // Opened read-only; OpenSubKey returns null for a subkey that does not exist, and the
            // null check below turns that into the default.
            using (var lmRegKey = Microsoft.Win32.RegistryKey.OpenBaseKey(registry_hive, registry_view).OpenSubKey(regPath, false))
            {
                try
                {
                    if (lmRegKey is not null)
                    {
                        // Any stored kind is turned into text first, so a DWord 5 and a string "5"
                        // both parse to 5; a missing value becomes empty text.
                        var text = lmRegKey.GetValue(keyProperty)?.ToString() ?? "";
                        LogHelper.Info($"get regedit keyProperty: {keyProperty}, value = {text};");
                        // TryParse sets value to 0 when it fails, so the default has to be
                        // restored here; a stored "abc" or empty text ends up as defaultValue, not
                        // 0.
                        if (!int.TryParse(text, out value))
                        {
                            value = defaultValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Info($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},error={ex.Message}");
                    // Errors raised inside the try reach callers only as the default value.
                    value = defaultValue;
                }
            }
            return value;
        }

        /// <summary>
        /// set registry by keyProperty 
        /// </summary>
        /// <param name="regPath">regPath</param>
        /// <param name="keyProperty">keyProperty</param>
        /// <param name="value">value</param>
        /// <param name="registry_hive">registry_hive</param>
        /// <param name="registry_view">registry_view</param>
        /// <returns></returns>
        private static bool setRegistryByInt(string regPath, string keyProperty, int value = 1
            , Microsoft.Win32.RegistryHive registry_hive = Microsoft.Win32.RegistryHive.CurrentUser
            , Microsoft.Win32.RegistryView registry_view = Microsoft.Win32.RegistryView.Registry64)
        {
            try
            {
                // The base key stays open for the whole write so it can create the subkey if the
                // writable open below finds none.
                var parentKey = Microsoft.Win32.RegistryKey.OpenBaseKey(registry_hive, registry_view);
                using (var lmRegKey = parentKey.OpenSubKey(regPath, true))
                {
                    if (lmRegKey is not null)
                    {
                        // Stored as a DWord, which getRegistryByInt reads back through ToString
                        // and int.TryParse unchanged.
                        lmRegKey.SetValue(keyProperty, value, RegistryValueKind.DWord);
                    }
                    else
                    {
                        // CreateSubKey builds the whole path, intermediate keys included, and its
                        // handle is disposed at once; the key is then reopened writable to store
                        // the value.
                        parentKey.CreateSubKey(regPath).Dispose();
                        using var lmRegKey2 = parentKey.OpenSubKey(regPath, true);
                        lmRegKey2.SetValue(keyProperty, value, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},error={ex.Message}");
                // Any failure, such as lacking write access, is logged and reported as false
                // rather than thrown.
                return false;
            }
            LogHelper.Info($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},value={value}");
            // True means SetValue completed without an exception.
            return true;
        }

        /// <summary>
        /// get registry by keyProperty 
        /// </summary>
        /// <param name="regPath">regPath</param>
        /// <param name="keyProperty">keyProperty</param>
        /// <param name="defaultValue">defaultValue</param>
        /// <param name="registry_hive">registry_hive</param>
        /// <param name="registry_view">registry_view</param>
        /// <returns></returns>
        private static string getRegistryByString(string regPath, string keyProperty, string defaultValue = ""
            , Microsoft.Win32.RegistryHive registry_hive = Microsoft.Win32.RegistryHive.CurrentUser
            , Microsoft.Win32.RegistryView registry_view = Microsoft.Win32.RegistryView.Registry64)
        {
            string value = defaultValue;
            using (RegistryKey lmRegKey = Microsoft.Win32.RegistryKey.OpenBaseKey(registry_hive, registry_view).OpenSubKey(regPath, false))
            {
                try
                {
                    if (lmRegKey is not null)
                    {
                        // A present value of any kind is returned as text, so a DWord 7 comes back
                        // as "7"; only an absent value falls back to defaultValue, so a stored
                        // empty string is returned as empty.
                        value = lmRegKey.GetValue(keyProperty)?.ToString() ?? defaultValue;
                        LogHelper.Info($"get regedit = " + value + ";");
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},error={ex.Message}");
                    value = defaultValue;
                }
            }
            return value;
        }

        /// <summary>
        /// set registry by keyProperty 
        /// </summary>
        /// <param name="regPath">regPath</param>
        /// <param name="keyProperty">keyProperty</param>
        /// <param name="value">value</param>
        /// <param name="registry_hive">registry_hive</param>
        /// <param name="registry_view">registry_view</param>
        /// <returns></returns>
        private static bool setRegistryByString(string regPath, string keyProperty, string value = ""
            , Microsoft.Win32.RegistryHive registry_hive = Microsoft.Win32.RegistryHive.CurrentUser
            , Microsoft.Win32.RegistryView registry_view = Microsoft.Win32.RegistryView.Registry64)
        {
            try
            {
                var parentKey = Microsoft.Win32.RegistryKey.OpenBaseKey(registry_hive, registry_view);
                using (RegistryKey lmRegKey = parentKey.OpenSubKey(regPath, true))
                {
                    if (lmRegKey is not null)
                    {
                        // Written as a String value, so reading it with getRegistryByInt succeeds
                        // only when the text parses as an integer.
                        lmRegKey.SetValue(keyProperty, value, RegistryValueKind.String);
                    }
                    else
                    {
                        // A missing subkey is handled as in setRegistryByInt: create it, dispose
                        // the handle, then reopen it writable.
                        parentKey.CreateSubKey(regPath).Dispose();
                        using var lmRegKey2 = parentKey.OpenSubKey(regPath, true);
                        lmRegKey2.SetValue(keyProperty, value, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},error={ex.Message}");
                return false;
            }
            LogHelper.Info($"get_registry_int ：regPath={regPath},keyProperty={keyProperty},value={value}");
            return true;
        }

        /// <summary>
        ///  Is the first enter 0 is first 1 is not first
        /// </summary>
        /// <returns></returns>
        public static bool GetFirstStart()
        {
            // The default here is 0. With no stored value res is 0 and the method reports a first
            // start; any value other than 1, such as 2 or unparseable text, also counts as first.
            var res = getRegistryByInt(configsPath, fsFirstStart, 0);
            return res!=1;
        }

        /// <summary>
        ///  mark the first enter as done (1)
        /// </summary>
        /// <returns>true is success</returns>
        public static bool SetFirstStart()
        {
            // Once written, GetFirstStart returns false on later runs; if the write fails this
            // returns false and the next launch is treated as a first start again.
            return setRegistryByInt(configsPath, fsFirstStart, 1);
        }


        /// <summary>
        /// Get ClipBoardStatus 1 is open
        /// </summary>
        /// <returns></returns>
        public static bool GetClipBoardStatus()
        {
            // No default is passed, so the helper's default of 1 applies. With no stored value the
            // clipboard status reads as enabled; a stored 0 reads as disabled, and so does any
            // other number such as 2.
            var res = getRegistryByInt(configsPath, fsClipBoardStatus);
            return res == 1;
        }

        /// <summary>
        /// Set ClipBoardStatus true is open 1
        /// </summary>
        /// <param name="isEnableClipBoard">true is 1</param>
        /// <returns>true is success</returns>
        public static bool SetClipBoardStatus(bool isEnableClipBoard)
        {
            return setRegistryByInt(configsPath, fsClipBoardStatus, isEnableClipBoard ? 1 : 0);
        }

        /// <summary>
        /// Get UCAgment
        /// </summary>
        /// <returns></returns>
        public static int GetUCAgment()
        {
            // Returned without mapping; with no stored value or unparseable text the result is 0.
            return getRegistryByInt(configsPath, fsUCAgment, 0);
        }

        /// <summary>
        /// Set UCAgment
        /// </summary>
        /// <param name="ucAgment">ucAgment</param>
        /// <returns></returns>
        public static bool SetUCAgment(int ucAgment)
        {
            return setRegistryByInt(configsPath, fsUCAgment, ucAgment);
        }


        /// <summary>
        /// Get AutoStart 1 is open 
        /// </summary>
        /// <returns></returns>
        public static bool GetAutoStart()
        {
            // Like GetClipBoardStatus, this relies on the default of 1, so auto start reads as on
            // until a 0 is written.
            var res = getRegistryByInt(configsPath, fsAutoStart);
            return res == 1;
        }

        /// <summary>
        /// Set AutoStart true is open
        /// </summary>
        /// <param name="isAutoStart">true is open</param>
        /// <returns></returns>
        public static bool SetAutoStart(bool isAutoStart)
        {
            return setRegistryByInt(configsPath, fsAutoStart, isAutoStart ? 1 : 0);
        }


        /// <summary>
        /// Get BackRun 1 is open
        /// </summary>
        /// <returns></returns>
        public static bool GetBackRun()
        {
            // Also defaults to 1: running in the background reads as on until SetBackRun(false)
            // stores 0.
            var res = getRegistryByInt(configsPath, fsRunBackground);
            return res == 1;
        }

        /// <summary>
        /// Set BackRun true is open
        /// </summary>
        /// <param name="isBackRun">true is open 1</param>
        /// <returns></returns>
        public static bool SetBackRun(bool isBackRun)
        {
            return setRegistryByInt(configsPath, fsRunBackground, isBackRun ? 1 : 0);
        }


        /// <summary>
        /// Get ThemesType
        /// </summary>
        /// <returns></returns>
        public static int GetThemesType()
        {
            // Returns the raw number, defaulting to 0. SetThemesType writes 1 when isDrak is true
            // and 0 otherwise, but any other stored integer is passed through as it is.
            return getRegistryByInt(configsPath, fsThemes, 0);
        }

        /// <summary>
        /// Set ThemesType
        /// </summary>
        /// <param name="isDrak">true is dark 1</param>
        /// <returns></returns>
        public static bool SetThemesType(bool isDrak)
        {
            return setRegistryByInt(configsPath, fsThemes, isDrak ? 1 : 0);
        }


        /// <summary>
        /// Get LanguageType
        /// </summary>
        /// <returns></returns>
        public static int GetLanguageType()
        {
            // Raw number, defaulting to 0. SetLanguageType stores 1 when isCN is true and 0
            // otherwise, so with no stored value the result matches a false isCN.
            return getRegistryByInt(configsPath, fsLangrage, 0);
        }

        /// <summary>
        /// Set LanguageType
        /// </summary>
        /// <param name="isCN">true is 1</param>
        /// <returns></returns>
        public static bool SetLanguageType(bool isCN)
        {
            return setRegistryByInt(configsPath, fsLangrage, isCN ? 1 : 0);
        }


        /// <summary>
        /// Get a string value from the configs registry path
        /// </summary>
        /// <returns>string</returns>
        public static string GetRegistryForString(string key,string defaultValue = "")
        {
            // The name is looked up under configsPath only, and the caller chooses the fallback.
            return getRegistryByString(configsPath, key, defaultValue);
        }

        /// <summary>
        /// Set registry
        /// </summary>
        /// <param name="key">value name</param>
        /// <param name="value">string value</param>
        public static  bool SetRegistryForString(string key,string value)
        {
            return setRegistryByString(configsPath, key, value);
        }

        /// <summary>
        /// Get GetRegistryForInt to get int
        /// </summary>
        /// <returns>int</returns>
        public static int GetRegistryForInt(string key, int defaultValue = 0)
        {
            // Parsed like the other integer reads, but the default here is 0 rather than the
            // helper's 1 unless the caller passes one.
            return getRegistryByInt(configsPath, key, defaultValue);
        }

        /// <summary>
        /// 设置注册表 int
        /// </summary>
        /// <param name="key">value name</param>
        /// <param name="value">int value</param>
        public static bool SetRegistryForInt(string key,int value)
        {
            // Always stored as a DWord under configsPath, creating the subkey if needed.
            return setRegistryByInt(configsPath, key, value);
        }
    }
}
