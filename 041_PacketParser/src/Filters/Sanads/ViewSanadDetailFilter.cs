using System;
using PacketParser.Entities;

namespace PacketParser.Filters.Sanads
{
    /// <summary>
    /// Filter of the voucher-line view: AsType None and an empty TafsilGuid leave that side unfiltered.
    /// </summary>
    public class ViewSanadDetailFilter
    {
        public Document AsType { get; set; } = Document.None;
        public Guid? TafsilGuid { get; set; }
    }
}
