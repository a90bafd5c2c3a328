/*
 * Holds one switch for the dynamic report builder, initialized to true and marked
 * DefaultValue(true).
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class Gozaresh_PoyaAccess
    {

        #region Gozaresh_Poya

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش ساز پویا")]
        public bool GozareshPoya { get; set; } = true;

        #endregion
    }
}
