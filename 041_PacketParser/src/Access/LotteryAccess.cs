/*
 * Holds two switches, the points list and the raffle winners list, both true by default.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class LotteryAccess
    {
        /// <summary>
        /// A blank line does not detach attributes, so these still apply to EmtiazatList.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست امتیازات")]

        public bool EmtiazatList { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست برندگان قرعه کشی")]

        public bool BarandeganList { get; set; } = true;
    }
}
