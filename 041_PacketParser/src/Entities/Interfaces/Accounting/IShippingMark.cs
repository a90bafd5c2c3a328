/*
 * Package mark attached to a document: AsGuid names the document and AsType its kind, alongside
 * dimensions, weights and a tracking number.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting 
{
    public interface IShippingMark : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        Guid AsGuid { get; set; }
        Document AsType { get; set; }
        decimal Length { get; set; }
        decimal Width { get; set; }
        decimal Height { get; set; }
        decimal NetWeight { get; set; }
        decimal GrossWeight { get; set; }
        string TrackingNumber { get; set; }
    }
}
