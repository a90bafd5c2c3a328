using PacketParser.PosToPc;

namespace Pos2PC.Classes
{
    /// <summary>
    /// Splits a Parsian terminal's raw reply into its fields (card PN, serial SR, reference RN, terminal TM) and the
    /// result message, read through PosToPcManager; any non-zero result code is an error.
    /// </summary>
    public class ParsianSeprator
    {
        public string PN { get; }
        public string SR { get; }
        public string RN { get; }
        public string TM { get; }
        public string RS_Message { get; }
        public bool Error { get; }

        public ParsianSeprator(string data)
        {
            var manager = new PosToPcManager(new PCPOSResponceBase { RawResponse = data });
            PN = manager.CardNumber;
            SR = manager.SequenceNumber;
            RN = manager.RefrencedNumber;
            TM = manager.TerminalCode;
            RS_Message = manager.Message;
            Error = manager.Result != 0;
        }
    }
}
