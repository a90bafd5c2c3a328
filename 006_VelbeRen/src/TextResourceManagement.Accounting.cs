namespace WeltaTix
{
    /// <summary>
    /// The accounting interface texts that LanguageTranslatManagment (021) loads per language, each with
    /// the brand tokens filled in the same way as the time-attendance texts.
    /// </summary>
    public static partial class TextResourceManagement
    {
        public static string TextLanguagePersianAccounting => Brand(Properties.Resources.LanguagePersianAccounting);
        public static string TextLanguageEnglishNewAccounting => Brand(Properties.Resources.LanguageEnglishNewAccounting);
        public static string TextLanguageRussianAccounting => Brand(Properties.Resources.LanguageRussianAccounting);
        public static string TextLanguageGeorgianAccounting => Brand(Properties.Resources.LanguageGeorgianAccounting);

        private static string Brand(string text)
            => text.Replace("[CompanyName]", TextResource.CompanyName).Replace("[Address]", TextResource.Address);
    }
}
