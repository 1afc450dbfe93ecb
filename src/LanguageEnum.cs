namespace ValvaTo
{
    /// <summary>
    /// Languages LanguageT can switch to.
    /// </summary>
    public enum LanguageEnum
    {
        zh_cn,
        en_us
    }
}
