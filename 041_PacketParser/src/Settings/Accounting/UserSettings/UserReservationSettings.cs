/*
 * Four boolean display toggles, three of which start false.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserReservationSettings
    {
        [DefaultValue(false)]
        public bool DisplayFilterNumber { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterTafsil { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterCashier { get; set; }
        /// <summary>
        /// The initializer, not the attribute, makes this true when the object is constructed.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayFilterDate { get; set; } = true;
    }
}
