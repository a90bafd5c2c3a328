using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Events
{
    /// <summary>
    /// What a card does when it is clicked: the card templates take the first action whose Type
    /// is the card's type and run it with the card's target.
    /// </summary>
    public class CardActions
    {
        public EnCardType Type { get; set; }
        public Func<Guid, Task<ReturnedSaveFuncInfo>> Action { get; set; }
    }
}
