/*
 * Declares a read-sale message for one memory Guid on one scale Guid, with a count, date and short
 * priority.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Message_ReadSale : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {

        System.Guid ScaleGuid { get; set; }
        System.Guid MemoryGuid { get; set; }        
        int Count { get; set; }        
        System.DateTime DateM { get; set; }
        short Priority { get; set; }


    }

}
