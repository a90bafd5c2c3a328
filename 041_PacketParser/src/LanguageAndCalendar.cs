using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CultureCalendar = PacketParser.Assistance.MultiLingual.Interfaces.ICalendar;

namespace PacketParser
{
    /// <summary>
    /// The language the program runs in: its translation table (key,value lines) and the
    /// calendar its dates are written in (Shamsi for Farsi and Arabic, Gregorian otherwise).
    /// One instance serves the whole process.
    /// </summary>
    public class LanguageAndCalendar
    {
        public static LanguageAndCalendar Instance { get; } = new LanguageAndCalendar();

        private BaseCalendar _calendar;

        private LanguageAndCalendar()
        {
            _calendar = new FarsiCalendar("");
        }

        public LanguageTypes SelectedLangauge { get; private set; } = LanguageTypes.Farsi;

        /// <summary>
        /// Program part whose texts are loaded (accounting, attendance ...).
        /// </summary>
        public ENSource Source { get; private set; } = ENSource.None;

        public CultureCalendar CaltureCalender => (CultureCalendar)_calendar;

        /// <summary>
        /// Switches to <paramref name="language"/>. With <paramref name="createNewFile"/> the
        /// second argument is the translation table itself (the text of a language resource): it
        /// is loaded and also written to the language file of the part in the local application
        /// data folder. Otherwise it is the path of a language file to load; an empty path leaves
        /// the texts untranslated.
        /// </summary>
        public void ChangeLanguage(LanguageTypes language, string path, bool createNewFile = false, ENSource source = ENSource.None)
        {
            try
            {
                SelectedLangauge = language;
                Source = source;
                ConcurrentDictionary<string, string> table = null;
                var file = path ?? "";
                if (createNewFile)
                {
                    table = ReadTable(path);
                    file = LanguageFilePath(language, source);
                    WriteTable(file, path);
                }
                var calendar = CreateCalendar(language, file);
                if (table != null)
                    calendar.LstLangauge = table;
                _calendar = calendar;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private static BaseCalendar CreateCalendar(LanguageTypes language, string file)
        {
            if (language == LanguageTypes.Farsi || language == LanguageTypes.Arbic)
                return new FarsiCalendar(file);
            return new EnglishCalendar(file);
        }

        private static string LanguageFilePath(LanguageTypes language, ENSource source)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Telvebex", "Language");
            return Path.Combine(folder, $"{source}_{language}.csv");
        }

        /// <summary>
        /// Key/value pairs of the table text; a leading "KeyLang,ValueLang" header and empty keys
        /// are skipped, and the first value of a repeated key is kept.
        /// </summary>
        private static ConcurrentDictionary<string, string> ReadTable(string text)
        {
            var table = new ConcurrentDictionary<string, string>();
            if (string.IsNullOrEmpty(text))
                return table;
            var lines = text.Replace("\r\n", "\n").Split('\n');
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line) || line.Trim().Equals("KeyLang,ValueLang", StringComparison.OrdinalIgnoreCase))
                    continue;
                var item = new Language(line);
                if (!string.IsNullOrEmpty(item.KeyLang))
                    table.TryAdd(item.KeyLang, item.ValueLang);
            }
            return table;
        }

        private static void WriteTable(string file, string text)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                var body = text ?? "";
                if (!body.TrimStart().StartsWith("KeyLang,ValueLang", StringComparison.OrdinalIgnoreCase))
                    body = "KeyLang,ValueLang" + Environment.NewLine + body;
                File.WriteAllText(file, body, new System.Text.UTF8Encoding(false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Warning(ex, "language file {File} was not written", file);
            }
        }

        /// <summary>
        /// True when a translation table is loaded, so forms have texts to change.
        /// </summary>
        public bool TranslateUi()
        {
            return _calendar?.LstLangauge?.Count > 0;
        }

        /// <summary>
        /// The translation of the key; the key itself when the table has none. With
        /// <paramref name="changeOriginalKey"/> the key is first put in its FixString form, the
        /// form the tables are written in, so texts typed with Arabic letters or digits match too.
        /// </summary>
        public string GetValue(string key, bool changeOriginalKey = false)
        {
            if (string.IsNullOrEmpty(key))
                return key ?? "";
            var table = _calendar?.LstLangauge;
            if (table == null || table.Count == 0)
                return key;
            var lookup = changeOriginalKey ? Text.FixString(key).Trim() : key.Trim();
            if (table.TryGetValue(lookup, out var value) && !string.IsNullOrEmpty(value))
                return value;
            return key;
        }

        public Task<string> GetValueAsync(string key)
        {
            return Task.FromResult(GetValue(key));
        }
    }
}
