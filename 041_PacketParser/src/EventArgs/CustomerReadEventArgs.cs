using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Read request for customers; travels as JSON in Args[1] of the read packet.
    /// </summary>
    public class CustomerReadEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Rows changed after this time are asked for; DateTime.MinValue asks for all of them.
        /// </summary>
        public DateTime Modified { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
