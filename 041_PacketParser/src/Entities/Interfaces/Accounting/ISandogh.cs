/*
 * Declares a record with a long Code, a Name, a Description, a Manfi flag and a non-nullable
 * TafsilGroupGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface ISandogh : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        long Code { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        bool Manfi { get; set; }
        Guid TafsilGroupGuid { get; set; }
    }
}
