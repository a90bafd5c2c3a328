/*
 * Declares a query record with a nullable int Id, a RefrencedId, an Order and a Date.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global
{
    public interface IStimulQuery:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        Nullable<int> Id { get; set; }
        int RefrencedId { get; set; }
        int Order { get; set; }
        DateTime Date { get; set; }
    }
}
