/*
 * Switches the WPF application's UI language by swapping one merged ResourceDictionary loaded from
 * a per-culture LanguageToUI.xaml, and looks strings up in it. One shared instance is created
 * lazily. Its constructor first adopts a localization dictionary already merged in the
 * application, then picks zh-CN when the UI culture is exactly zh-CN and en-US otherwise. The
 * loaded dictionary sits in a static field while the language name lives on the instance, so
 * switching and lookup go through that single instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using XLanguage = ValvaTo.XLanguage;

namespace ValvaTo
{
    public class LanguageT
    {
        /// <summary>
        /// Only the first call creates the instance with projectName. Later calls return that
        /// instance and ignore the argument, and Instance does the same once either path has run.
        /// </summary>
        public static LanguageT? GetInstance(string projectName)
        {
            if (mInstance == null)
            {
                mInstance = new LanguageT(projectName);
            }
            return mInstance;
        }

        public static LanguageT Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LanguageT();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// An empty projectName falls back to the entry assembly's name, or to "" when there is
        /// none. CurrentProjectName is written only while it is still empty.
        /// </summary>
        private LanguageT(string projectName = "")
        {
            if (string.IsNullOrEmpty(projectName))
            {
                projectName = Assembly.GetEntryAssembly()?.GetName().Name??"";
            }
            if (string.IsNullOrEmpty(CurrentProjectName) && !string.IsNullOrEmpty(projectName))
            {
                CurrentProjectName = projectName;
            }
            GetCurrentLanguageResource();
            string sysLanguage = CultureInfo.CurrentUICulture.Name;
            if (sysLanguage.Equals(XLanguage.ZH_CN))
            {
                SetCurrentLanguageResource(LanguageEnum.zh_cn);
            }
            else
            {
                SetCurrentLanguageResource(LanguageEnum.en_us);
            }
            // If no dictionary was recorded by the steps above, zh-CN gets a second try.
            if (CurrentLanguageResourceDictionary == null)
            {
                SetCurrentLanguageResource(LanguageEnum.zh_cn);
            }
        }

        private string mCurrentLanguage = XLanguage.ZH_CN;
        public string CurrentLanguage
        {
            get { return mCurrentLanguage; }
            set { mCurrentLanguage = value; }
        }
        private string mCurrentProjectName = "";
        public string CurrentProjectName
        {
            get { return mCurrentProjectName; }
            set { mCurrentProjectName = value; }
        }
        private static ResourceDictionary? CurrentLanguageResourceDictionary;
        private static LanguageT? mInstance;
        /// <summary>
        /// Records the first merged dictionary whose Source contains "Localization". If it already
        /// matches the chosen language, the constructor's switch then returns early instead of
        /// merging a duplicate.
        /// </summary>
        private void GetCurrentLanguageResource()
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            if (Application.Current?.Resources?.MergedDictionaries?.Count > 0)
            {
                foreach (ResourceDictionary dictionary in Application.Current?.Resources?.MergedDictionaries)
                {
                    dictionaryList.Add(dictionary);
                }
            }

            string requestedCulture = $"Localization";
            ResourceDictionary? resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Contains(requestedCulture));
            if (resourceDictionary != null)
            {
                CurrentLanguageResourceDictionary = resourceDictionary;
                var path = resourceDictionary.Source.OriginalString;
                var paths = path.Split("/");
                // The language is the second-to-last path segment, e.g.
                // "/ValvaTo;component/Localization/en-US/LanguageToUI.xaml" gives "en-US"; two
                // or fewer segments give "".
                CurrentLanguage = paths.Length > 2 ? paths[paths.Length-2] : "";
            }
        }

        /// <summary>
        /// Maps the enum to a culture name. A value with no case becomes "", which the string
        /// overload rejects by returning false.
        /// </summary>
        public bool SetCurrentLanguageResource(LanguageEnum toLanguage)
        {
            string toLanguageString = "";
            switch (toLanguage)
            {
                case LanguageEnum.zh_cn:
                    toLanguageString = XLanguage.ZH_CN;
                    break;
                case LanguageEnum.en_us:
                    toLanguageString = XLanguage.EN_US;
                    break;
                default:
                    break;
            }
            return SetCurrentLanguageResource(toLanguageString);
        }

        private bool SetCurrentLanguageResource(string toLanguage)
        {
            if (string.IsNullOrEmpty(toLanguage))
                return false;
            if (!XLanguage.SupportLanguage.Contains(toLanguage))
                return false;
            // This language is already showing with a dictionary loaded, so there is nothing to
            // swap and the call reports success.
            if (CurrentLanguage.Equals(toLanguage) && CurrentLanguageResourceDictionary != null)
                return true;

            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            if (Application.Current?.Resources?.MergedDictionaries?.Count > 0)
            {
                foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
                {
                    dictionaryList.Add(dictionary);
                }
            }

            // Removes the current language's dictionary before the new one is added, so the old
            // strings stop applying. The match is on the exact pack path; for example, switching
            // away from en-US looks for "/ValvaTo;component/Localization/en-US/LanguageToUI.xaml".
            if (!string.IsNullOrEmpty(CurrentLanguage))
            {
                string requestedCulture_old = $"/ValvaTo;component/Localization/{CurrentLanguage}/LanguageToUI.xaml";
                ResourceDictionary? resourceDictionary_old = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture_old));
                if (resourceDictionary_old != null)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary_old);
                }
            }

            // It is added at the end of MergedDictionaries, so in WPF resource lookups its keys
            // win over dictionaries merged earlier. CurrentLanguage is set last so that the next
            // switch removes this dictionary.
            ResourceDictionary languageDictionary = new ResourceDictionary();
            languageDictionary.Source = new System.Uri($"/ValvaTo;component/Localization/" + toLanguage + "/LanguageToUI.xaml", System.UriKind.Relative);
            Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
            CurrentLanguageResourceDictionary = languageDictionary;
            CurrentLanguage = toLanguage;
            return true;
        }

        /// <summary>
        /// An empty key gives "". With no dictionary loaded, or the key absent, the key itself
        /// comes back, so a missing translation shows its key instead of failing.
        /// </summary>
        public string GetString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }
            if (CurrentLanguageResourceDictionary == null)
            {
                return key;
            }
            if (!CurrentLanguageResourceDictionary.Contains(key))
            {
                return key;
            }
            return CurrentLanguageResourceDictionary[key].ToString();
        }

        
    }
}
