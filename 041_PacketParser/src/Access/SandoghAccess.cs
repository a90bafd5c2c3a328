using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with cash boxes; every permission is on until turned off.
    /// </summary>
    public class SandoghAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده صندوق")]
        public bool Sandogh_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده موجودی صندوق")]
        public bool Sandogh_SeeMojodi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده گردش صندوق")]
        public bool Sandogh_SeeGardesh { get; set; } = true;
    }
}
