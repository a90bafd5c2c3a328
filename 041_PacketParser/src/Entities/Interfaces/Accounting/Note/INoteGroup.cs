using System;

namespace PacketParser.Entities.Interfaces.Accounting.Note
{
    /// <summary>
    /// A group of notes; groups form a tree through ParentGuid.
    /// </summary>
    public interface INoteGroup
    {
        Guid Guid { get; set; }
        DateTime Modified { get; set; }
        Guid ParentGuid { get; set; }
        string Name { get; set; }
        bool Status { get; set; }
    }
}
