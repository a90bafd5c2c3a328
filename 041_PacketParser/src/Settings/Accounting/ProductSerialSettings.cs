/*
 * Nine display switches that all start true through their initializers, with DefaultValue(true)
 * restating each starting value.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class ProductSerialSettings
    {
        /// <summary>
        /// Every flag here defaults to on, so a new instance shows all nine fields until flags are
        /// cleared.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplaySerial { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayGNCode { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayDate { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayProduct { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayProductGroup { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayHesab { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayUser { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayDepot { get; set; } = true;

        [DefaultValue(true)]
        public bool DisplayDescription { get; set; } = true;

    }
}
