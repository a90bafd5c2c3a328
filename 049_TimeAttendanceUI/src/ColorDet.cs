using System;
using System.Collections.Generic;
using System.Drawing;
using PacketParser.Attendance;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The colours the attendance reports give a day's status, Fridays and the punches a user added or edited, as
    /// HTML colour strings; a status with no colour of its own is shown black.
    /// </summary>
    public class ColorDet
    {
        public string FridayColor { get; set; } = "#FF0000";
        public string EditTaradodColor { get; set; } = "#0000FF";
        public string AddTaradodColor { get; set; } = "#008000";

        public Dictionary<StatuseTaradodEnumType, string> StatusColors { get; } = new Dictionary<StatuseTaradodEnumType, string>
        {
            [StatuseTaradodEnumType.VOKHKamel] = "#008000",
            [StatuseTaradodEnumType.VOKHNaghes] = "#FF8C00",
            [StatuseTaradodEnumType.Gheybat] = "#FF0000",
            [StatuseTaradodEnumType.AdamGharardad] = "#808080",
            [StatuseTaradodEnumType.Morakhsi] = "#0000FF",
            [StatuseTaradodEnumType.MorakhasiSaati] = "#0000FF",
            [StatuseTaradodEnumType.TatilRasmi] = "#800080",
            [StatuseTaradodEnumType.Tatil] = "#800080",
            [StatuseTaradodEnumType.Mission] = "#008080"
        };

        /// <summary>The colour of that status.</summary>
        public string GetColor(StatuseTaradodEnumType status) =>
            StatusColors.TryGetValue(status, out var color) ? color : "#000000";
    }

    public static class ColorDetExtensions
    {
        /// <summary>The colour an HTML colour string names; <paramref name="defaultColor"/> when it names none.</summary>
        public static Color ToColor(this string html, Color defaultColor = default)
        {
            try
            {
                return string.IsNullOrWhiteSpace(html) ? defaultColor : ColorTranslator.FromHtml(html);
            }
            catch (Exception)
            {
                return defaultColor;
            }
        }
    }
}
