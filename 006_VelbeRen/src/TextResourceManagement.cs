/*
 * Parses brand text from an embedded JSON resource on first use and keeps it. Its CompanyName and
 * Address fill placeholders in the Farsi and Arabic language texts.
 */
using PacketParser;
using System;

namespace WeltaTix
{
    public static partial class TextResourceManagement
    {
        /// <summary>
        /// Null until TextResource is first read, then holds the parsed object for later reads.
        /// </summary>
        private static TextBrandResourceManagement _textResource;
        public static TextBrandResourceManagement TextResource
        {
            get
            {
                if (_textResource == null)
                    _textResource = Properties.Resources.TextBrandResourceManagement.FromJson<TextBrandResourceManagement>();
                return _textResource;
            }
        }

        public static string TextLanguageFarsiTimeAttendance
        {
            // Replace swaps every occurrence of each placeholder.
            get => Properties.Resources.LanguageFarsi.Replace("[CompanyName]", TextResource.CompanyName).Replace("[Address]", TextResource.Address);
        }


        public static string TextLanguageArabicTimeAttendance
        {
            get => Properties.Resources.LanguageArabic.Replace("[CompanyName]", TextResource.CompanyName).Replace("[Address]", TextResource.Address);
        }
    }
}
