using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with services; every permission is on until turned off.
    /// </summary>
    public class ServicesAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده خدمات")]
        public bool Service_See { get; set; } = true;
    }
}
