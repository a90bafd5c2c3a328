// Stand-in for the SSP1126.PcPos card-reader SDK (not served by any registry): the reply and option types that
// Pos2PC reads. No card reader is driven here.
namespace SSP1126.PcPos.Infrastructure
{
    /// <summary>The terminal's answer to one purchase.</summary>
    public class PosResult
    {
        public string ResponseCode { get; set; }
        public string ResponseDescription { get; set; }
        public string CardNumberMask { get; set; }
        public string TraceNumber { get; set; }
        public string RRN { get; set; }
        public string TerminalId { get; set; }

        public override string ToString() => $"ResponseCode={ResponseCode}, ResponseDescription={ResponseDescription}, TerminalId={TerminalId}";
    }

    public enum ResponseLanguage
    {
        Farsi,
        English,
    }

    public enum AsyncType
    {
        Disable,
        Enable,
    }
}
