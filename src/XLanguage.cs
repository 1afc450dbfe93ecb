/*
 * Culture names that LanguageT accepts. SetCurrentLanguageResource rejects any name not in
 * SupportLanguage, and DEFAULT equals ZH_CN.
 */
using System.Collections.Generic;

namespace ValvaTo
{
    public class XLanguage
    {
        public XLanguage() { }
        public const string DEFAULT = ZH_CN;
        public const string ZH_CN = "zh-CN";
        public const string EN_US = "en-US";
        public static readonly List<string> SupportLanguage = new List<string>()
        { 
            ZH_CN,
            EN_US 
        };
    }
}
