/*
 * How an item is put into the sidebar: added as new (1) or picked by selection (2).
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnSideBarItemInsertType : short
    {
        [PersianName("جدید")]
        Add = 1,
        [PersianName("انتخاب")]
        Select = 2,
    }
}
