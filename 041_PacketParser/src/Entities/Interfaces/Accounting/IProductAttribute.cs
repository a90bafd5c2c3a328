/*
 * Declares a named attribute record and a separate link interface that pairs an AttributeGuid with
 * a ProductGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{

    public interface IProductAttribute : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
    }

    public interface IProductAttributeRelation
    {
        Guid AttributeGuid { get; set; }
        Guid ProductGuid { get; set; }
    }

}
