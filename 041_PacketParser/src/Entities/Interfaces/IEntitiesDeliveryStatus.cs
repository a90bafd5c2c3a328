/*
 * Declares a record tagged with an EntityPart, a SendToAcc flag, a short DepId, a SenderHashId and
 * an InsertTime.
 */
using System;
namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Server -> Client
    /// </summary>
    public interface IEntitiesDeliveryStatus : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        EntityPart EntityPart { get; set; }
        bool SendToAcc { get; set; }
        short DepId { get; set; }
        long SenderHashId { get; set; }
        DateTime InsertTime { get; set; }
    }

}
