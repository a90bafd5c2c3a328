/*
 * Extension-method forms of the Utilities helpers. Most members pass their receiver and arguments
 * unchanged to the Utilities method of the same name; Translate goes to GetTranslate. Only
 * IsEmpty, ToDecimal, FixLength and ToMoney compute their result here. Extension calls are static
 * calls, so a null receiver, such as a null string, reaches Utilities instead of failing at the
 * call site. The default values declared in these signatures are what Utilities receives when a
 * caller leaves an argument out.
 */
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// The Utilities helpers in extension form ("text".ParseToInt(), handler.RaiseEvent(...)). They
    /// live apart from Utilities so that files importing Utilities with using static can also call
    /// them by their bare names.
    /// </summary>
    public static class UtilitiesExtensions
    {
        /// <summary>True for null or "" (a transaction name, a code), as string.IsNullOrEmpty.</summary>
        public static bool IsEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>
        /// A caller that omits defaultValue passes 0 to Utilities.ParseToInt.
        /// </summary>
        public static int ParseToInt(this string text, int defaultValue = 0)
            => Utilities.ParseToInt(text, defaultValue);

        public static long ParseToLong(this string text, long defaultValue = 0)
            => Utilities.ParseToLong(text, defaultValue);

        /// <summary>
        /// The default is declared as int even though the result is short, and it is passed as an
        /// int to Utilities.ParseToShort.
        /// </summary>
        public static short ParseToShort(this string text, int defaultValue = 0)
            => Utilities.ParseToShort(text, defaultValue);

        /// <summary>
        /// Every optional argument goes through in order: handleError 0, digitAfterPoint -1 and
        /// safeMode true when omitted.
        /// </summary>
        public static decimal ParseToDecimal(this string text, decimal handleError = 0, int digitAfterPoint = -1, bool safeMode = true)
            => Utilities.ParseToDecimal(text, handleError, digitAfterPoint, safeMode);

        /// <summary>A number, a numeric text or a grid cell's value as decimal; null and DBNull give 0.</summary>
        public static decimal ToDecimal(this object value) =>
            value == null || value is DBNull ? 0 : Convert.ToDecimal(value);

        /// <summary>
        /// digitAfterPoint defaults to -1 here, as in ParseToDecimal and ParseTofloat.
        /// </summary>
        public static double ParseToDouble(this string text, double defaultValue = 0, int digitAfterPoint = -1)
            => Utilities.ParseToDouble(text, defaultValue, digitAfterPoint);

        public static float ParseTofloat(this string text, float defaultValue = 0, int digitAfterPoint = -1)
            => Utilities.ParseTofloat(text, defaultValue, digitAfterPoint);

        public static bool ParseToBoolean(this string text, bool defaultValue = false)
            => Utilities.ParseToBoolean(text, defaultValue);

        /// <summary>
        /// An omitted default reaches Utilities.ParseToDate as null, not as DateTime.MinValue.
        /// </summary>
        public static DateTime ParseToDate(this string text, DateTime? defaultValue = null)
            => Utilities.ParseToDate(text, defaultValue);

        public static Guid ParseToGuid(this string text)
            => Utilities.ParseToGuid(text);

        /// <summary>
        /// The struct constraint matches the one Utilities.ParseToEnum requires, so T must be a
        /// value type here as well.
        /// </summary>
        public static T ParseToEnum<T>(this string text) where T : struct
            => Utilities.ParseToEnum<T>(text);

        /// <summary>
        /// There are two overloads, one for a version string and one for a System.Version, and both
        /// pass padParts (false by default) through.
        /// </summary>
        public static long VersionStringToLong(this string version, bool padParts = false)
            => Utilities.VersionStringToLong(version, padParts);

        public static long VersionStringToLong(this Version version, bool padParts = false)
            => Utilities.VersionStringToLong(version, padParts);

        /// <summary>The value with at most the given digits after the point (1.500 with 3 shows 1.5).</summary>
        public static string ToString(this decimal value, int digits) => Utilities.ToString(value, digits);

        /// <summary>
        /// When omitted, format is "N0" and digits is -1.
        /// </summary>
        public static string NpToString(this decimal value, string format = "N0", int digits = -1)
            => Utilities.NpToString(value, format, digits);

        /// <summary>
        /// withTashkhis is true unless the caller passes false.
        /// </summary>
        public static string AccountFormated(this decimal account, bool withTashkhis = true)
            => Utilities.AccountFormated(account, withTashkhis);

        public static string AdadToHoroof(this decimal number)
            => Utilities.AdadToHoroof(number);

        /// <summary>
        /// allowed is passed as given, including null.
        /// </summary>
        public static string KeepCharacters(this string text, string allowed)
            => Utilities.KeepCharacters(text, allowed);

        /// <summary>
        /// The text cut to at most maxLength characters (a column's width); null and shorter texts
        /// come back unchanged.
        /// </summary>
        public static string FixLength(this string text, int maxLength)
            => text == null || text.Length <= maxLength ? text : text.Substring(0, Math.Max(0, maxLength));

        /// <summary>
        /// Unlike KeepCharacters, allowed is optional here and defaults to null.
        /// </summary>
        public static string RemoveCharactersForLinkSearch(this string text, string allowed = null)
            => Utilities.RemoveCharactersForLinkSearch(text, allowed);

        public static string GetTranslate(this string keyStr)
            => Utilities.GetTranslate(keyStr);

        /// <summary>The same as GetTranslate (the name the product-variation and stock-taking forms use).</summary>
        public static string Translate(this string keyStr)
            => Utilities.GetTranslate(keyStr);

        /// <summary>
        /// This returns the Utilities task directly, so the caller awaits the same task that
        /// Utilities created.
        /// </summary>
        public static Task<string> GetTranslateAsync(this string keyStr)
            => Utilities.GetTranslateAsync(keyStr);

        /// <summary>
        /// CalendarToMiladi, YearOfDateCalendar and MonthOfDateCalendar all take the date as text
        /// and forward it unchanged.
        /// </summary>
        public static DateTime CalendarToMiladi(this string date)
            => Utilities.CalendarToMiladi(date);

        public static int YearOfDateCalendar(this string date)
            => Utilities.YearOfDateCalendar(date);

        public static int MonthOfDateCalendar(this string date)
            => Utilities.MonthOfDateCalendar(date);

        /// <summary>
        /// For a variable whose static type is a concrete enum, overload resolution picks the
        /// generic GetDisplay below, because inferring T gives an identity conversion instead of a
        /// boxing conversion to Enum. This overload serves values that are typed as Enum.
        /// </summary>
        public static string GetDisplay(this Enum value)
            => Utilities.GetDisplay(value);

        public static string GetDisplay<T>(this T value) where T : Enum
            => Utilities.GetDisplay<T>(value);

        /// <summary>
        /// The class constraint means access must be a reference type. propertyName is passed as
        /// given.
        /// </summary>
        public static AttHelpURLAttribute GetExtentionHelpURLAttr<T>(this T access, string propertyName) where T : class
            => Utilities.GetExtentionHelpURLAttr<T>(access, propertyName);

        public static string GetTelegramDisplay(this Enum value)
            => Utilities.GetTelegramDisplay(value);

        public static string GetDescription(this Enum value)
            => Utilities.GetDescription(value);

        public static string GetRemoteFileAttribute(this Enum value)
            => Utilities.GetRemoteFileAttribute(value);

        /// <summary>
        /// When omitted, token is default and timeoutSeconds is 0.
        /// </summary>
        public static Task RaiseEvent<T>(this Func<object, T, Task> handler, object sender, T args, CancellationToken token = default, int timeoutSeconds = 0)
            => Utilities.RaiseEvent<T>(handler, sender, args, token, timeoutSeconds);

        /// <summary>
        /// No parameter in this overload has a default, so it is chosen only when all six arguments
        /// are given. It calls the same Utilities.RaiseEvent as the overload above.
        /// </summary>
        public static Task RaiseEvent<T>(this Func<object, T, Task> handler, object sender, T args, CancellationToken token, int timeoutSeconds, string callerName)
            => Utilities.RaiseEvent<T>(handler, sender, args, token, timeoutSeconds);

        /// <summary>
        /// This overload has no timeout parameter. Only the handler, sender, args and token are
        /// forwarded.
        /// </summary>
        public static Task RaiseEventOnNewThread<T>(this Func<object, T, Task> handler, object sender, T args, CancellationToken token = default)
            => Utilities.RaiseEventOnNewThread<T>(handler, sender, args, token);

        /// <summary>
        /// When functionName is omitted, the compiler fills it with the calling member's name;
        /// timeOut is 60000 ms. Passing extra tokens positionally means also giving functionName,
        /// timeOut and token, or else using named arguments.
        /// </summary>
        public static Task<SemaphoreUtil> GaurdAsync(this SemaphoreSlim semaphore, bool awaitOnSemaphore, [CallerMemberName] string functionName = "", int timeOut = 60000, CancellationToken token = default, params CancellationToken[] tokens)
            => Utilities.GaurdAsync(semaphore, awaitOnSemaphore, functionName, timeOut, token, tokens);

        public static void HandleSqlUserCancelledException(this Exception exception)
            => Utilities.HandleSqlUserCancelledException(exception);

        /// <summary>
        /// Every optional argument is forwarded in declaration order, so callers usually name only
        /// the few they set, for example isSync: true.
        /// </summary>
        public static List<Packet> GeneratePackets<T>(this IEnumerable<T> items, PacketType packetType, short packetAction, string argsInfo = null, bool isSync = false, Guid? packetRefrenceId = null, int partitionId = 0, bool reset = false, string description = null, string connectionUniqueId = null, bool isSynced = false, bool isReset = false, bool deliveryRequest = true, bool isMultiPacket = true, string debug = null, string debugContent = null, string debuggerInfo = null, string debugDescription = null, string nameDescription = null, string messageFriendly = null)
            => Utilities.GeneratePackets<T>(items, packetType, packetAction, argsInfo, isSync, packetRefrenceId, partitionId, reset, description, connectionUniqueId, isSynced, isReset, deliveryRequest, isMultiPacket, debug, debugContent, debuggerInfo, debugDescription, nameDescription, messageFriendly);

        /// <summary>
        /// The byte array is the receiver, and length is passed as given.
        /// </summary>
        public static List<byte[]> ChunkListBySpecialLenght(this byte[] data, int length)
            => Utilities.ChunkListBySpecialLenght(data, length);

        public static long CalcCrc(this string text)
            => Utilities.CalcCrc(text);

        /// <summary>An amount of money as the windows show it: grouped digits, no decimals (12,340).</summary>
        public static string ToMoney(this decimal value) => value.ToString("N0");
    }
}
