/*
 * Two Visit permission switches, Visit_Insert and Visit_List, each starting true with a
 * PersianName label and a matching DefaultValue.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class VisitAccess
    {
        [PersianNameAttribute.PersianName("تعریف تور ویزیت")]
        [DefaultValue(true)]
        public bool Visit_Insert { get; set; } = true;


        [PersianNameAttribute.PersianName("لیست  تور ویزیت")]
        [DefaultValue(true)]
        public bool Visit_List { get; set; } = true;


    }
}
