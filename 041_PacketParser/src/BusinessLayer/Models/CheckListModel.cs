/*
 * A plain ICheckList implementation holding a title, a checked flag and an ordinal.
 */
using PacketParser.Entities.Interfaces.Global;

namespace PacketParser.BusinessLayer.Models
{
    public class CheckListModel : ICheckList
    {
        public string Title { get; set; }
        public bool IsChecked { get; set; }
        public int Ordinal { get; set; }
    }
}
