/*
 * Implements ICheckList as one checklist entry with a settable title, checked flag and ordinal.
 */
using PacketParser.Entities.Interfaces.Global;

namespace EntityCache.Models
{
    public class CheckListModel : ICheckList
    {
        public string Title { get; set; }
        public bool IsChecked { get; set; }
        public int Ordinal { get; set; }
    }
}
