/*
 * Four flags, all starting true and matching DefaultValue: SanadAffective and KardexAffective,
 * plus a Change flag for each. Only the Change pair carries Persian display labels. TolidSettings
 * derives from this class.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access.DefaultSanadKardex
{
    public class OrderDefaultSettingBase
    {
        [DefaultValue(true)]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        public bool KardexAffective { get; set; } = true;

        [PersianName("تغییر تاثیر در سند")]
        [DefaultValue(true)]
        public bool ChangeSanadAffective { get; set; } = true;

        [PersianName("تغییر تاثیر در کاردکس")]
        [DefaultValue(true)]
        public bool ChangeKardexAffective { get; set; } = true;
    }
}
