/*
 * Declares a bare link between a MoeinGuid and a TafsilGroupGuid, with no identity of its own.
 */
using System;
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IMoeinTafsilGroupRelations
    {
        Guid MoeinGuid { get; set; }
        Guid TafsilGroupGuid { get; set; }
    }
}
