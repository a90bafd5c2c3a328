/*
 * Eight boolean display toggles with no logic; seven default to false and only DisplayFilterDate
 * defaults to true.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserRoznameSettings
    {
        [DefaultValue(false)]
        public bool DisplayFilterSanadNumber { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterDebit { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterCredit { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterDescription { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterKol { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterMoein { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterTafsil { get; set; }
        /// <summary>
        /// DefaultValue(true) mirrors the initializer; changing one without the other makes
        /// serializers that omit default values drop this flag or restore it wrongly.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayFilterDate { get; set; } = true;
    }
}
