using System;

namespace PacketParser.Entities.Interfaces.Accounting.Note
{
    /// <summary>
    /// A reminder note kept in a note group. Its own Status is the note's state; the IHasStatus
    /// flag is implemented separately by each note type.
    /// </summary>
    public interface INote : IHasStatus
    {
        Guid Guid { get; set; }
        DateTime Modified { get; set; }
        string Title { get; set; }
        string Text { get; set; }
        DateTime DateM { get; set; }
        NotePirority Pirority { get; set; }
        new NoteStatus Status { get; set; }
        Guid? CashierGuid { get; set; }
        Guid GroupGuid { get; set; }
        string PirorityName { get; }
        string StatusName { get; }
        NoteDisplayState DisplayState { get; set; }
    }
}
