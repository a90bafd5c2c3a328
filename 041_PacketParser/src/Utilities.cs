using Microsoft.Win32;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance.Access;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// Helpers every part of the program shares: reading numbers, dates and flags from text,
    /// translating texts, display names of enum members, raising the async events of the
    /// receivers, guarding semaphores and cutting lists of records into packets.
    /// </summary>
    public static class Utilities
    {
        #region Settings
        /// <summary>
        /// Time, in milliseconds, that a single guarded operation may take.
        /// </summary>
        public static int GlobalTimeout { get; set; } = 60000;

        /// <summary>
        /// How many times a failed transaction is tried again.
        /// </summary>
        public static int TransactionRepeatCount { get; set; } = 3;

        /// <summary>
        /// Earliest date SQL Server's datetime column holds.
        /// </summary>
        public static DateTime MinValidDateTime { get; } = new DateTime(1753, 1, 1);

        /// <summary>
        /// Server time as last read from the server; null until read. Reading it before then gives
        /// the local time.
        /// </summary>
        private static DateTime? _serverDateTime;
        public static DateTime? ServerDateTime
        {
            get => _serverDateTime ?? DateTime.Now;
            set => _serverDateTime = value;
        }

        private const string LanguageRegistryKey = "HKEY_CURRENT_USER\\Software\\Telvebex\\LanguageSetting";

        /// <summary>
        /// The language chosen on this machine (HKCU\Software\Telvebex\LanguageSetting, value
        /// Language); Farsi when none is set or the registry can't be read.
        /// </summary>
        public static LanguageTypes GetLanguage()
        {
            var val = 0;
            try
            {
                val = short.Parse((Registry.GetValue(LanguageRegistryKey, "Language", "0") ?? "0").ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return (LanguageTypes)(short)val;
        }
        #endregion

        #region Parse
        /// <summary>
        /// Text of a number as the program writes them: Persian digits allowed, group separators
        /// dropped, "/" or "." as decimal point.
        /// </summary>
        private static string NumberText(string text)
        {
            if (text == null)
                return "";
            var fixedText = Text.FixString(text).Trim().Replace(",", "").Replace("٬", "").Replace("٫", ".").Replace(" ", "");
            if (fixedText.Contains("/") && !fixedText.Contains("."))
                fixedText = fixedText.Replace("/", ".");
            return fixedText;
        }

        public static int ParseToInt(string text, int defaultValue = 0)
        {
            var t = NumberText(text);
            if (int.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v))
                return v;
            if (decimal.TryParse(t, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)d;
            return defaultValue;
        }

        public static long ParseToLong(string text, long defaultValue = 0)
        {
            var t = NumberText(text);
            if (long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v))
                return v;
            if (decimal.TryParse(t, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) && d >= long.MinValue && d <= long.MaxValue)
                return (long)d;
            return defaultValue;
        }

        public static short ParseToShort(string text, int defaultValue = 0)
        {
            var t = NumberText(text);
            if (short.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v))
                return v;
            return (short)defaultValue;
        }

        /// <summary>
        /// The number in the text, rounded to <paramref name="digitAfterPoint"/> decimals when that
        /// is zero or more. Text that is no number gives <paramref name="handleError"/>; with
        /// <paramref name="safeMode"/> off it throws instead.
        /// </summary>
        /// <summary>A price typed with group separators (12,500), or fallback when it is no number.</summary>
        public static decimal ConvertPriceStringToDecimal(string text, decimal fallback) => ParseToDecimal(text, fallback);

        public static decimal ParseToDecimal(string text, decimal handleError = 0, int digitAfterPoint = -1, bool safeMode = true)
        {
            var t = NumberText(text);
            if (!decimal.TryParse(t, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out var v))
            {
                if (!safeMode)
                    throw new FormatException($"'{text}' is not a number");
                return handleError;
            }
            return digitAfterPoint >= 0 ? decimal.Round(v, Math.Min(digitAfterPoint, 28), MidpointRounding.AwayFromZero) : v;
        }

        public static double ParseToDouble(string text, double defaultValue = 0, int digitAfterPoint = -1)
        {
            var t = NumberText(text);
            if (!double.TryParse(t, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var v))
                return defaultValue;
            return digitAfterPoint >= 0 ? Math.Round(v, Math.Min(digitAfterPoint, 15), MidpointRounding.AwayFromZero) : v;
        }

        public static float ParseTofloat(string text, float defaultValue = 0, int digitAfterPoint = -1)
        {
            return (float)ParseToDouble(text, defaultValue, digitAfterPoint);
        }

        /// <summary>
        /// "true"/"false" in any case, or a number (non-zero is true).
        /// </summary>
        public static bool ParseToBoolean(string text, bool defaultValue = false)
        {
            if (string.IsNullOrWhiteSpace(text))
                return defaultValue;
            var t = text.Trim();
            if (bool.TryParse(t, out var b))
                return b;
            if (long.TryParse(NumberText(t), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                return n != 0;
            return defaultValue;
        }

        /// <summary>
        /// A Gregorian date (or time) in the text; a Shamsi date ("yyyy/MM/dd" with a year below
        /// 1700) is converted. Text that is no date gives <paramref name="defaultValue"/>, or
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ParseToDate(string text, DateTime? defaultValue = null)
        {
            if (string.IsNullOrWhiteSpace(text))
                return defaultValue ?? DateTime.MinValue;
            var t = Text.FixString(text).Trim();
            var year = Calendar.GetYearOfDateSh(t);
            if (year > 1000 && year < 1700)
                return Calendar.ShamsiToMiladi(t);
            if (DateTime.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                return d;
            if (DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                return d;
            return defaultValue ?? DateTime.MinValue;
        }

        /// <summary>
        /// A date that may be Shamsi or Gregorian, as devices and modems report them.
        /// </summary>
        public static DateTime ParsToDateFromShOrMiDate(string text)
        {
            return ParseToDate(text, DateTime.Now);
        }

        public static Guid ParseToGuid(string text)
        {
            return Guid.TryParse(text?.Trim(), out var g) ? g : Guid.Empty;
        }

        /// <summary>
        /// The enum member named or numbered by the text; the default member when it names none.
        /// </summary>
        public static T ParseToEnum<T>(string text) where T : struct
        {
            if (!string.IsNullOrWhiteSpace(text) && Enum.TryParse<T>(text.Trim(), true, out var value))
                return value;
            return default(T);
        }

        /// <summary>
        /// True when the text is an IPv4 or IPv6 address.
        /// </summary>
        public static bool ParsIP(string ip)
        {
            return !string.IsNullOrWhiteSpace(ip) && IPAddress.TryParse(ip.Trim(), out _);
        }

        /// <summary>
        /// "1.2.3.4" as a number that orders like the version: with <paramref name="padParts"/>
        /// every part takes four digits (1000200030004), otherwise the digits are read as they
        /// stand (1234).
        /// </summary>
        public static long VersionStringToLong(string version, bool padParts = false)
        {
            if (string.IsNullOrWhiteSpace(version))
                return 0;
            if (!padParts)
                return ParseToLong(Text.RemoveNoNumbers(version));
            var parts = version.Trim().Split('.');
            long result = 0;
            for (int i = 0; i < 4; i++)
                result = result * 10000 + (i < parts.Length ? ParseToLong(parts[i]) % 10000 : 0);
            return result;
        }

        public static long VersionStringToLong(Version version, bool padParts = false)
        {
            return VersionStringToLong(version?.ToString(), padParts);
        }
        #endregion

        #region Format
        public static string ToString(decimal value, int pointAfterDecimal = 3)
        {
            return value.ToString("#,0." + new string('#', Math.Max(0, pointAfterDecimal)), CultureInfo.CurrentCulture).TrimEnd('.');
        }

        public static string ToString(double value, int pointAfterDecimal = 3)
        {
            return ToString((decimal)value, pointAfterDecimal);
        }

        public static string ToString(float value, int pointAfterDecimal = 3)
        {
            return ToString((decimal)value, pointAfterDecimal);
        }

        /// <summary>
        /// The number in the given format (N0 by default); with <paramref name="digits"/> zero or
        /// more it is rounded first.
        /// </summary>
        public static string NpToString(decimal value, string format = "N0", int digits = -1)
        {
            if (digits >= 0)
                value = decimal.Round(value, Math.Min(digits, 28), MidpointRounding.AwayFromZero);
            return value.ToString(string.IsNullOrEmpty(format) ? "N0" : format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Quantity text: up to three decimals, no trailing zeros.
        /// </summary>
        public static string DecFormat(decimal value)
        {
            return ToString(value, 3);
        }

        public static string DecFormat(double value)
        {
            return ToString(value, 3);
        }

        /// <summary>
        /// Format string for a number with the given count of decimals, e.g. 2 gives "N2".
        /// </summary>
        public static string GetFormatNumber(int digits)
        {
            return "N" + Math.Max(0, digits).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "بس" for a positive (creditor) balance, "بد" for a negative (debtor) one, "" at zero.
        /// </summary>
        public static string AccountTashkhis(decimal account)
        {
            if (account > 0)
                return "بس";
            if (account < 0)
                return "بد";
            return "";
        }

        /// <summary>
        /// The balance without sign and, when asked, its side: "1,200 بد".
        /// </summary>
        public static string AccountFormated(decimal account, bool withTashkhis = true)
        {
            if (!withTashkhis)
                return account.ToString("N0", CultureInfo.CurrentCulture);
            return (Math.Abs(account).ToString("N0", CultureInfo.CurrentCulture) + " " + AccountTashkhis(account)).Trim();
        }

        private static readonly string[] Ones = { "", "یک", "دو", "سه", "چهار", "پنج", "شش", "هفت", "هشت", "نه", "ده", "یازده", "دوازده", "سیزده", "چهارده", "پانزده", "شانزده", "هفده", "هجده", "نوزده" };
        private static readonly string[] Tens = { "", "", "بیست", "سی", "چهل", "پنجاه", "شصت", "هفتاد", "هشتاد", "نود" };
        private static readonly string[] Hundreds = { "", "یکصد", "دویست", "سیصد", "چهارصد", "پانصد", "ششصد", "هفتصد", "هشتصد", "نهصد" };
        private static readonly string[] Scales = { "", "هزار", "میلیون", "میلیارد", "هزار میلیارد", "میلیون میلیارد" };

        /// <summary>
        /// The whole part of the number in Persian words, as on cheques: 1250 gives
        /// "یک هزار و دویست و پنجاه".
        /// </summary>
        public static string AdadToHoroof(decimal number)
        {
            var n = decimal.Truncate(Math.Abs(number));
            if (n == 0)
                return "صفر";
            var groups = new List<string>();
            int scale = 0;
            while (n > 0 && scale < Scales.Length)
            {
                var part = (int)(n % 1000);
                n = decimal.Truncate(n / 1000);
                if (part > 0)
                    groups.Insert(0, (ThreeDigits(part) + " " + Scales[scale]).Trim());
                scale++;
            }
            var words = string.Join(" و ", groups);
            return number < 0 ? "منفی " + words : words;
        }

        private static string ThreeDigits(int n)
        {
            var parts = new List<string>();
            if (n >= 100)
                parts.Add(Hundreds[n / 100]);
            var rest = n % 100;
            if (rest >= 20)
            {
                parts.Add(Tens[rest / 10]);
                if (rest % 10 > 0)
                    parts.Add(Ones[rest % 10]);
            }
            else if (rest > 0)
                parts.Add(Ones[rest]);
            return string.Join(" و ", parts);
        }

        /// <summary>
        /// Latin words start with a capital letter, the rest of each word in small letters.
        /// </summary>
        public static string ToCapital(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return text ?? "";
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
        }

        /// <summary>
        /// The text cut to at most <paramref name="maxLen"/> characters.
        /// </summary>
        public static string UntilMaxLen(string text, int maxLen)
        {
            if (string.IsNullOrEmpty(text) || maxLen < 0 || text.Length <= maxLen)
                return text ?? "";
            return text.Substring(0, maxLen);
        }

        /// <summary>
        /// Only the characters of the text that appear in <paramref name="allowed"/>.
        /// </summary>
        public static string KeepCharacters(string text, string allowed)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            if (allowed == null)
                return text;
            return new string(text.Where(c => allowed.IndexOf(c) >= 0).ToArray());
        }

        /// <summary>
        /// The search text in FixString form with every character outside
        /// <paramref name="allowed"/> (letters, digits and a few signs when not given) turned
        /// into a space, so it can be matched word by word.
        /// </summary>
        public static string RemoveCharactersForLinkSearch(string text, string allowed = null)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            var fixedText = Text.FixString(text);
            var sb = new StringBuilder(fixedText.Length);
            foreach (var c in fixedText)
            {
                var keep = allowed == null ? char.IsLetterOrDigit(c) : allowed.IndexOf(c) >= 0;
                sb.Append(keep ? c : ' ');
            }
            return string.Join(" ", sb.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static Dictionary<string, string> CloneDictionary(this Dictionary<string, string> source)
        {
            return source == null ? null : new Dictionary<string, string>(source, source.Comparer);
        }

        /// <summary>
        /// EAN-13 check digit of the first twelve digits of the barcode.
        /// </summary>
        public static int Checksum_EAN13Barcode(this string barcode)
        {
            var digits = Text.RemoveNoNumbers(barcode);
            if (digits.Length < 12)
                throw new ArgumentException($"barcode:{barcode} needs 12 digits");
            int sum = 0;
            for (int i = 0; i < 12; i++)
                sum += (digits[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return (10 - sum % 10) % 10;
        }
        #endregion

        #region Language and calendar
        /// <summary>
        /// The text in the chosen language (see LanguageAndCalendar.GetValue).
        /// </summary>
        public static string GetTranslate(string keyStr)
        {
            if (string.IsNullOrEmpty(keyStr))
                return keyStr ?? "";
            var instance = LanguageAndCalendar.Instance;
            return instance == null ? keyStr : instance.GetValue(keyStr);
        }

        public static Task<string> GetTranslateAsync(string keyStr)
        {
            return Task.FromResult(GetTranslate(keyStr));
        }

        /// <summary>
        /// The date in the calendar of the chosen language.
        /// </summary>
        public static string MiladiToCalendar(DateTime dateM)
        {
            return Calendar.MiladiToCalture(dateM);
        }

        public static string MiladiToCalendar(DateTime? dateM)
        {
            return Calendar.MiladiToCalture(dateM);
        }

        /// <summary>
        /// A date written in the calendar of the chosen language, as DateTime.
        /// </summary>
        public static DateTime CalendarToMiladi(string date)
        {
            var calendar = LanguageAndCalendar.Instance?.CaltureCalender;
            return calendar == null ? Calendar.ShamsiToMiladi(date) : calendar.CalendarToMiladi(date);
        }

        public static int YearOfDateCalendar(string date)
        {
            var calendar = LanguageAndCalendar.Instance?.CaltureCalender;
            return calendar == null ? Calendar.GetYearOfDateSh(date) : calendar.GetYearOfDate(date);
        }

        public static int MonthOfDateCalendar(string date)
        {
            var calendar = LanguageAndCalendar.Instance?.CaltureCalender;
            return calendar == null ? Calendar.GetMonthOfDate(date) : calendar.GetMonthOfDate(date);
        }

        /// <summary>
        /// Persian name of a month number (1 to 12); "" otherwise.
        /// </summary>
        public static string GetMonthName(int month)
        {
            return month >= 1 && month <= 12 ? Calendar.MonthNames[month - 1] : "";
        }

        /// <summary>
        /// The Shamsi date without the century, "yyMMdd", as insurance lists want it.
        /// </summary>
        public static string GetShortDateSh(string dateSh)
        {
            int y = Calendar.GetYearOfDateSh(dateSh), m = Calendar.GetMonthOfDate(dateSh), d = Calendar.GetDayOfDateSh(dateSh);
            return $"{y % 100:00}{m:00}{d:00}";
        }

        public static string GetShortDateSh(DateTime dateM)
        {
            return GetShortDateSh(Calendar.MiladiToShamsi(dateM));
        }

        /// <summary>
        /// Last moment of the Shamsi year of the date (29 or 30 Esfand, 23:59:59).
        /// </summary>
        public static DateTime GotoEndYear(DateTime dateM)
        {
            var persian = new PersianCalendar();
            var year = persian.GetYear(dateM);
            return persian.ToDateTime(year, 12, persian.GetDaysInMonth(year, 12), 23, 59, 59, 0);
        }
        #endregion

        #region Enum display
        /// <summary>
        /// The Persian name of the member ([PersianName]); its name when it has none.
        /// </summary>
        public static string GetDisplay(Enum value)
        {
            if (value == null)
                return "";
            return GetAttributeText<PersianNameAttribute.PersianName>(value, a => a.Text) ?? value.ToString();
        }

        public static string GetDisplay<T>(T value) where T : Enum
        {
            return GetDisplay((Enum)value);
        }

        /// <summary>
        /// The group whose fingerprint templates the device model reads: the 290 family or none.
        /// Biometric data is kept once per person and group.
        /// </summary>
        public static EnDeviceGroup GetDeviceGroup(this PacketParser.Entities.Attendance.DeviceModelEnumType model)
        {
            return model == PacketParser.Entities.Attendance.DeviceModelEnumType.NP290 ? EnDeviceGroup._290 : EnDeviceGroup.None;
        }

        /// <summary>
        /// The name used in Telegram messages ([TelegramName]); the display name otherwise.
        /// </summary>
        public static string GetTelegramDisplay(Enum value)
        {
            if (value == null)
                return "";
            return GetAttributeText<TelegramNameAttribute.TelegramName>(value, a => a.Text) ?? GetDisplay(value);
        }

        /// <summary>
        /// The description of the member ([DescriptionAtt] or [Description]); the display name
        /// otherwise.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
                return "";
            return GetAttributeText<DescriptionAttAttribute.DescriptionAtt>(value, a => a.Text)
                ?? GetAttributeText<DescriptionAttribute>(value, a => a.Description)
                ?? GetDisplay(value);
        }

        /// <summary>
        /// The folder on the server that a file part is kept in ([RemoteFilePath]).
        /// </summary>
        public static string GetRemoteFileAttribute(Enum value)
        {
            if (value == null)
                return "";
            return GetAttributeText<RemoteFilePathAttribute.RemoteFilePath>(value, a => a.Text) ?? "";
        }

        /// <summary>
        /// The help page attribute ([AttHelpURL]) of the named permission property of an access
        /// class; an empty one when the property has none.
        /// </summary>
        public static AttHelpURLAttribute GetExtentionHelpURLAttr<T>(T access, string propertyName) where T : class
        {
            var type = access?.GetType() ?? typeof(T);
            var member = (MemberInfo)type.GetProperty(propertyName) ?? type.GetField(propertyName);
            return member?.GetCustomAttributes(typeof(AttHelpURLAttribute), true).OfType<AttHelpURLAttribute>().FirstOrDefault()
                ?? new AttHelpURLAttribute("");
        }

        /// <summary>
        /// Device models of a group: the models whose name holds the group's name ([PersianName],
        /// e.g. "290" for the NP290 family). None has no models.
        /// </summary>
        public static List<DeviceModelEnumType> GetDeviceModelList(EnDeviceGroup group)
        {
            if (group == EnDeviceGroup.None)
                return new List<DeviceModelEnumType>();
            var key = GetDisplay(group);
            return Enum.GetValues(typeof(DeviceModelEnumType)).Cast<DeviceModelEnumType>()
                .Where(m => m.ToString().IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                .Distinct().ToList();
        }

        private static string GetAttributeText<TAttribute>(Enum value, Func<TAttribute, string> text) where TAttribute : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(TAttribute), false).OfType<TAttribute>().FirstOrDefault();
            return attribute == null ? null : text(attribute);
        }
        #endregion

        #region Events
        /// <summary>
        /// Calls every handler of the event one after the other and waits for each. A handler
        /// that runs past <paramref name="timeoutSeconds"/> is left running and logged, and the
        /// next one is called. Cancellation stops before the next handler; an exception of a
        /// handler reaches the caller.
        /// </summary>
        public static async Task RaiseEvent<T>(Func<object, T, Task> handler, object sender, T args, CancellationToken token = default, int timeoutSeconds = 0)
        {
            if (handler == null)
                return;
            foreach (Func<object, T, Task> single in handler.GetInvocationList())
            {
                token.ThrowIfCancellationRequested();
                var task = single(sender, args) ?? Task.CompletedTask;
                if (timeoutSeconds > 0)
                {
                    var finished = await Task.WhenAny(task, Task.Delay(timeoutSeconds * 1000, token)).ConfigureAwait(false);
                    if (finished != task)
                    {
                        token.ThrowIfCancellationRequested();
                        Serilog.Log.Warning("Handler {Handler} of {Sender} ran past {Timeout}s", single.Method.Name, sender?.GetType().Name, timeoutSeconds);
                        continue;
                    }
                }
                await task.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Starts RaiseEvent on a pool thread and returns at once; a failure is only logged.
        /// </summary>
        public static Task RaiseEventOnNewThread<T>(Func<object, T, Task> handler, object sender, T args, CancellationToken token = default)
        {
            if (handler == null)
                return Task.CompletedTask;
            _ = Task.Run(async () =>
            {
                try
                {
                    await RaiseEvent(handler, sender, args, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the semaphore for the caller. The returned guard's Token ends when any given
        /// token ends or the guard is held past <paramref name="timeOut"/> ms; a wait that is
        /// cancelled returns the guard with Token already cancelled instead of throwing. Disposing
        /// the guard frees the semaphore. Without <paramref name="awaitOnSemaphore"/> nothing is
        /// taken.
        /// </summary>
        public static async Task<SemaphoreUtil> GaurdAsync(SemaphoreSlim semaphore, bool awaitOnSemaphore,
            [CallerMemberName] string functionName = "", int timeOut = 60000, CancellationToken token = default, params CancellationToken[] tokens)
        {
            var all = new List<CancellationToken> { token };
            if (tokens != null)
                all.AddRange(tokens);
            var guard = new SemaphoreUtil(semaphore, awaitOnSemaphore, timeOut <= 0 ? GlobalTimeout : timeOut,
                string.IsNullOrEmpty(functionName) ? nameof(GaurdAsync) : functionName, all.ToArray());
            try
            {
                await guard.Start().ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            return guard;
        }

        /// <summary>
        /// Turns the "operation cancelled by user" error of SQL Server (raised when a command is
        /// cancelled through its token) into an OperationCanceledException; any other exception
        /// is left for the caller.
        /// </summary>
        public static void HandleSqlUserCancelledException(Exception exception)
        {
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                if (ex is OperationCanceledException)
                    throw new OperationCanceledException(ex.Message, exception);
                if (ex.Message != null && (ex.Message.IndexOf("Operation cancelled by user", StringComparison.OrdinalIgnoreCase) >= 0
                    || ex.Message.IndexOf("Operation canceled by user", StringComparison.OrdinalIgnoreCase) >= 0))
                    throw new OperationCanceledException(ex.Message, exception);
            }
        }

        /// <summary>
        /// A monitor span named after the calling method.
        /// </summary>
        public static JaegerMonitor GetJaeger([CallerMemberName] string methodName = "", [CallerFilePath] string filePath = "")
        {
            return new JaegerMonitor(methodName, filePath);
        }
        #endregion

        #region Packets
        /// <summary>
        /// Number of records carried by one packet when a list is cut into parts.
        /// </summary>
        public const int RecordsPerPacket = 200;

        /// <summary>
        /// The records as packets of the given type and action: the body of each packet is a JSON
        /// list of at most RecordsPerPacket records (all in one packet for a reset or when
        /// <paramref name="isMultiPacket"/> is off), Args[0] is the action and Args[1] the
        /// <paramref name="argsInfo"/> text. The parts share one reference id
        /// (<paramref name="packetRefrenceId"/> when given, so a response can be matched to its
        /// request). The other parameters carry the same settings under the names different
        /// callers use: isSync/isSynced, reset/isReset, and the debug text.
        /// </summary>
        public static List<Packet> GeneratePackets<T>(IEnumerable<T> items, PacketType packetType, short packetAction,
            string argsInfo = null, bool isSync = false, Guid? packetRefrenceId = null, int partitionId = 0, bool reset = false,
            string description = null, string connectionUniqueId = null, bool isSynced = false, bool isReset = false,
            bool deliveryRequest = true, bool isMultiPacket = true, string debug = null, string debugContent = null,
            string debuggerInfo = null, string debugDescription = null, string nameDescription = null, string messageFriendly = null)
        {
            if (items == null)
                return null;
            var list = items.ToList();
            var debugText = new[] { description, debug, debugContent, debuggerInfo, debugDescription, nameDescription, messageFriendly }
                .FirstOrDefault(s => !string.IsNullOrEmpty(s)) ?? "";
            var oneChunk = reset || isReset || !isMultiPacket;
            var chunks = new List<List<T>>();
            if (oneChunk || list.Count <= RecordsPerPacket)
                chunks.Add(list);
            else
                for (int i = 0; i < list.Count; i += RecordsPerPacket)
                    chunks.Add(list.Skip(i).Take(RecordsPerPacket).ToList());

            var args = new List<string> { packetAction.ToString(CultureInfo.InvariantCulture), argsInfo ?? "" };
            if (!string.IsNullOrEmpty(connectionUniqueId))
                args.Add(connectionUniqueId);
            var referenceId = packetRefrenceId.GetValueOrDefault() == Guid.Empty ? Guid.NewGuid() : packetRefrenceId.Value;
            var packets = new List<Packet>(chunks.Count);
            for (short part = 0; part < chunks.Count; part++)
            {
                var packet = new Packet(packetType, packetAction, Json.ToBytesJson(chunks[part]), args.ToArray(), part,
                    (short)chunks.Count, referenceId, isSync || isSynced, partitionId, debugText);
                packet.DeliveryRequested = deliveryRequest;
                packets.Add(packet);
            }
            return packets;
        }

        /// <summary>
        /// One record as a single packet whose body is a JSON list holding it; with
        /// <paramref name="useCompress"/> the body is GZip-packed (ConnectionEventArgs unpacks it).
        /// </summary>
        public static Packet GeneratePacket<T>(T item, PacketType packetType, short packetAction, bool useCompress = false, int partitionId = 0)
        {
            var body = Json.ToBytesJson(new List<T> { item });
            if (useCompress && body != null)
            {
                using var output = new MemoryStream();
                using (var zip = new GZipStream(output, CompressionMode.Compress))
                    zip.Write(body, 0, body.Length);
                body = output.ToArray();
            }
            return new Packet(packetType, packetAction, body, new[] { packetAction.ToString(CultureInfo.InvariantCulture) }, 0, 1, Guid.NewGuid(), false, partitionId);
        }

        /// <summary>
        /// The text of a failed send result of WebSmsStandard's SmsSender: -417 when the SMS service refused the
        /// request (HTTP 417), -80 when the send failed; any other code as it is.
        /// </summary>
        public static string GetUserFriendlyTextForSendSmsErrorCode(long code)
            => code switch
            {
                -417 => "سرویس پیامک درخواست را نپذیرفت (HTTP 417)",
                -80 => "ارسال پیامک انجام نشد",
                _ => code.ToString()
            };

        /// <summary>
        /// A short text for logs naming how many items a packet carries and the first of them.
        /// </summary>
        public static string GenerateDebugDescription(IEnumerable<string> items, int maxCount = 10)
        {
            if (items == null)
                return "";
            var list = items.ToList();
            var shown = list.Take(Math.Max(0, maxCount)).ToList();
            return $"Count:{list.Count}//" + string.Join(",", shown) + (list.Count > shown.Count ? ",..." : "");
        }

        /// <summary>
        /// The bytes cut into pieces of at most <paramref name="length"/> bytes.
        /// </summary>
        public static List<byte[]> ChunkListBySpecialLenght(byte[] data, int length)
        {
            var result = new List<byte[]>();
            if (data == null)
                return result;
            if (length <= 0)
                length = data.Length == 0 ? 1 : data.Length;
            for (int i = 0; i < data.Length; i += length)
            {
                var size = Math.Min(length, data.Length - i);
                var chunk = new byte[size];
                Buffer.BlockCopy(data, i, chunk, 0, size);
                result.Add(chunk);
            }
            return result;
        }
        #endregion

        #region Hash and keys
        private static uint[] _crcTable;

        /// <summary>
        /// CRC-32 of the UTF-8 text; it tells whether a script changed since it last ran.
        /// </summary>
        public static long CalcCrc(string text)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    var c = i;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[i] = c;
                }
                _crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(text ?? ""))
                crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        /// <summary>
        /// SHA-256 of the UTF-8 password.
        /// </summary>
        public static byte[] CalcHash(string password)
        {
            using var sha = SHA256.Create();
            return sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
        }

        /// <summary>
        /// SHA-256 of the salt followed by the UTF-8 password, so equal passwords of different
        /// owners give different hashes.
        /// </summary>
        public static byte[] CalcHashSafe(string password, byte[] salt)
        {
            var pwd = Encoding.UTF8.GetBytes(password ?? "");
            var data = new byte[(salt?.Length ?? 0) + pwd.Length];
            if (salt != null)
                Buffer.BlockCopy(salt, 0, data, 0, salt.Length);
            Buffer.BlockCopy(pwd, 0, data, salt?.Length ?? 0, pwd.Length);
            using var sha = SHA256.Create();
            return sha.ComputeHash(data);
        }

        public static string CalcSafeHashBase64(string password, string salt)
        {
            return Convert.ToBase64String(CalcHashSafe(password, Encoding.UTF8.GetBytes(salt ?? "")));
        }

        /// <summary>
        /// The PEM text of a key as one line of Base64 (header, footer and line breaks removed), the
        /// form the tax service client takes.
        /// </summary>
        public static string PrivateKey(string pem)
        {
            return KeyBody(pem);
        }

        public static string PublicKey(string pem)
        {
            return KeyBody(pem);
        }

        private static string KeyBody(string pem)
        {
            if (string.IsNullOrWhiteSpace(pem))
                return "";
            var lines = pem.Replace("\r", "\n").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("-----"));
            return string.Concat(lines);
        }

        /// <summary>
        /// A new identifier for one request, 32 hexadecimal digits.
        /// </summary>
        public static string UniqueIdentifier()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Revision part of the running program's version; "" when it has none.
        /// </summary>
        public static string GetRevision()
        {
            var version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
            return version == null || version.Revision <= 0 ? "" : version.Revision.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region Http
        private static readonly HttpClient ApiClient = new HttpClient();

        /// <summary>
        /// GETs the address and reads the body as a WebResponse of T; a body that is plain T
        /// becomes its Data. The HTTP status is kept; a failed call gives its text in Description.
        /// </summary>
        public static async Task<WebResponse<T>> GetFromApi<T>(string url, CancellationToken token = default)
        {
            var result = new WebResponse<T>();
            try
            {
                using var response = await ApiClient.GetAsync(url, token).ConfigureAwait(false);
                result.HttpClietnStatusCode = response.StatusCode;
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    result.Description = ReturnResponseError(response);
                    return result;
                }
                var wrapped = Json.FromJson<WebResponse<T>>(body, false);
                if (wrapped != null && wrapped.Data != null)
                {
                    result.Data = wrapped.Data;
                    result.Description = wrapped.Description;
                }
                else
                    result.Data = Json.FromJson<T>(body, false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                result.Description = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The status and body of a failed HTTP response as one message.
        /// </summary>
        public static string ReturnResponseError(HttpResponseMessage response)
        {
            if (response == null)
                return "No response";
            string body = "";
            try
            {
                body = response.Content?.ReadAsStringAsync().GetAwaiter().GetResult() ?? "";
            }
            catch (Exception ex)
            {
                body = ex.Message;
            }
            return $"{(int)response.StatusCode} {response.ReasonPhrase}: {Text.UnicodeToCorrectString(body)}";
        }
        #endregion
    }
}
