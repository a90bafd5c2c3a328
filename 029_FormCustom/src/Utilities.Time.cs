using System;

namespace FormCustom
{
    public static partial class Utilities
    {
        /// <summary>
        /// A time typed in a grid cell as "HH:mm": "8:5" and "805" give "08:05", "8" gives "08:00"; null when the text is
        /// empty or is no time of day.
        /// </summary>
        public static string GetTimeFormat(string text)
        {
            text = PacketParser.Text.FixString(text ?? "").Trim();
            if (text == "") return null;
            var parts = text.Split(':');
            string hours, minutes;
            if (parts.Length == 2)
                (hours, minutes) = (parts[0], parts[1]);
            else if (parts.Length == 1 && text.Length <= 4)
                (hours, minutes) = text.Length <= 2 ? (text, "0") : (text.Substring(0, text.Length - 2), text.Substring(text.Length - 2));
            else
                return null;
            return int.TryParse(hours, out var h) && int.TryParse(minutes, out var m) && h is >= 0 and < 24 && m is >= 0 and < 60
                ? $"{h:00}:{m:00}"
                : null;
        }
    }
}
