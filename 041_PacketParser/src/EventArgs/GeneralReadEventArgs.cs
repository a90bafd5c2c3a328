using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Read request shared by entities that filter only on the modified time.
    /// </summary>
    public class GeneralReadEventArgs : BaseEventArgs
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
