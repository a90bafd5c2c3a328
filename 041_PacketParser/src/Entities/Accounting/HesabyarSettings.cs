/*
 * Holds one accounting setting, BajeLevel, with Level1 declared as its default.
 */
using System.ComponentModel;

namespace PacketParser.Entities.Accounting
{
    public class HesabyarSettings
    {
        [DefaultValue(HesabyarLevel.Level1)]
        public HesabyarLevel BajeLevel { get; set; }
    }
}
