using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with withdrawal (Bardasht) accounts; every permission is on until turned
    /// off.
    /// </summary>
    public class BardashtAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده برداشت")]
        public bool Bardasht_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده حساب برداشت")]
        public bool Bardasht_SeeAccount { get; set; } = true;
    }
}
