/*
 * Every member is a one-line pass-through with the same parameter list, so parsing rules, results
 * and exceptions are those of PacketParser.Utilities.
 */
using System;
using PacketParser.Attendance.Access;

namespace FormCustom
{
    /// <summary>
    /// Inside the FormCustom namespace this class hides PacketParser.Utilities, yet the forms here call
    /// the PacketParser helpers through the name Utilities: these hand each such call on unchanged.
    /// </summary>
    public static partial class Utilities
    {
        public static string GetTranslate(string keyStr) => PacketParser.Utilities.GetTranslate(keyStr);

        public static DateTime GotoEndYear(DateTime dateM) => PacketParser.Utilities.GotoEndYear(dateM);

        /// <summary>
        /// Default values are bound where this wrapper is called: a caller that omits an argument
        /// passes the value written here, not the one PacketParser.Utilities declares.
        /// </summary>
        public static int ParseToInt(string text, int defaultValue = 0) => PacketParser.Utilities.ParseToInt(text, defaultValue);

        public static long ParseToLong(string text, long defaultValue = 0) => PacketParser.Utilities.ParseToLong(text, defaultValue);

        /// <summary>
        /// The default is an int here although the result is a short.
        /// </summary>
        public static short ParseToShort(string text, int defaultValue = 0) => PacketParser.Utilities.ParseToShort(text, defaultValue);

        public static decimal ParseToDecimal(string text, decimal handleError = 0, int digitAfterPoint = -1, bool safeMode = true)
            => PacketParser.Utilities.ParseToDecimal(text, handleError, digitAfterPoint, safeMode);

        public static bool ParsIP(string ip) => PacketParser.Utilities.ParsIP(ip);

        public static string RemoveCharactersForLinkSearch(string text, string allowed = null)
            => PacketParser.Utilities.RemoveCharactersForLinkSearch(text, allowed);

        public static string GetDisplay(Enum value) => PacketParser.Utilities.GetDisplay(value);

        /// <summary>
        /// T is inferred from the access argument and passed on unchanged.
        /// </summary>
        public static AttHelpURLAttribute GetExtentionHelpURLAttr<T>(T access, string propertyName) where T : class
            => PacketParser.Utilities.GetExtentionHelpURLAttr(access, propertyName);
    }
}
