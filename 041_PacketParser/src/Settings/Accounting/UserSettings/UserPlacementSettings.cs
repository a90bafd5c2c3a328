/*
 * Six boolean display toggles; all start false except DisplayFilterDate, which its initializer
 * makes true.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserPlacementSettings
    {
        [DefaultValue(false)]
        public bool DisplayFilterNumber { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterTafsil { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterPeopleCount { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterSum { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterCashier { get; set; }
        /// <summary>
        /// Serializers that skip values equal to DefaultValue will leave this out when it is true,
        /// so the attribute and the initializer must agree.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayFilterDate { get; set; } = true;
    }
}
