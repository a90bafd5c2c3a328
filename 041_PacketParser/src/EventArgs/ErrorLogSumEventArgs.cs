using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// A request for the grouped errors of a department and program; travels as JSON in Args[1]
    /// of the read packet. WoPageNumber is the page of the older errors that is asked for.
    /// </summary>
    public class ErrorLogSumEventArgs : BaseEventArgs
    {
        public ENSource Source { get; set; }
        public short DepId { get; set; }
        public int WoPageNumber { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
