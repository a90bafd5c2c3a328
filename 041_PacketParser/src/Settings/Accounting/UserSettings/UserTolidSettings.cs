/*
 * Six boolean display toggles; five start false and DisplayFilterDate starts true.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserTolidSettings
    {
        [DefaultValue(false)]
        public bool DisplayFilterKardexAffective { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterSanadAffective { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterCashier { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterNumber { get; set; }
        [DefaultValue(false)]
        public bool DisplayFilterDescription { get; set; }
        /// <summary>
        /// The true value comes from the initializer; the DefaultValue attribute only records it
        /// for serializers and designers.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayFilterDate { get; set; } = true;
    }
}
