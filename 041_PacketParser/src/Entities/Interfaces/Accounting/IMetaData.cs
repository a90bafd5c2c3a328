/*
 * Extends the Key, Value and DataType triple with the owning EntityGuid and EntityType.
 */
using System;
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IMetaData : IMetaData_Base
    {
        Guid EntityGuid { get; set; }
        EntityPart EntityType { get; set; }
    }

}
