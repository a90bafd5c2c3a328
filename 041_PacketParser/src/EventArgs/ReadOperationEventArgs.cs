using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Read request for documents by read status: at most Top rows in Status, and with
    /// ChangeReadST the server marks the rows it hands out as in progress.
    /// </summary>
    public class ReadOperationEventArgs : BaseEventArgs
    {
        public ReadStatus Status { get; set; }
        public bool ChangeReadST { get; set; }
        public short Top { get; set; }
        public DateTime Modified { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
