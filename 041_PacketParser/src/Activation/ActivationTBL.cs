using System;

namespace PacketParser.Activation
{
    /// <summary>
    /// One activation request received by SMS and the answer sent back (ActivationTbl table);
    /// ST tells whether the answer has been delivered.
    /// </summary>
    public class ActivationTBL
    {
        public int ID { get; set; }
        public string InputMsg { get; set; }
        public string OutputMsg { get; set; }
        public string Number { get; set; }
        public DateTime DateM { get; set; }
        public string DateSH { get; set; }
        public DateTime ExpiredDateM { get; set; }
        public string ExpiredDateSH { get; set; }
        public long LKSerial { get; set; }
        public string SoftSerial { get; set; }
        public long RefrencedID { get; set; }
        public short ST { get; set; }
    }
}
