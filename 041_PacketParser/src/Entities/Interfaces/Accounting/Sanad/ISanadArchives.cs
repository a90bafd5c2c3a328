/*
 * Declares an archive holding raw byte Data, a price and a description for the record named by
 * AsGuid and AsType; it is also an IDeliverableEntity.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Sanad
{
    public interface ISanadArchives:IHasGuid,IHasModified,IHasStatus,IHasJustGuid,PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        Guid AsGuid { get; set; }
        Document AsType { get; set; }
        byte[] Data { get; set; }
        Decimal Price { get; set; }
        string Description { get; set; }
    }
}
