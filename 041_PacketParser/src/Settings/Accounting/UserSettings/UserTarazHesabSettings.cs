/*
 * Five boolean display toggles, all false on construction.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserTarazHesabSettings
    {
        /// <summary>
        /// Unlike the other settings classes beside it, this one has no date toggle, so every flag
        /// starts false.
        /// </summary>
        [DefaultValue(false)]
        public bool DisplayFilterKol { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterMoein { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterTafsil { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterSanadNo { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterSanadType { get; set; }
    }
}
