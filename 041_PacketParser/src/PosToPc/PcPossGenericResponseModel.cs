/*
 * Holds six string fields of a response, with no parsing or checks; each stays null until set.
 */
namespace PacketParser.PosToPc;
public class PcPossGenericResponseModel
{
    public string Description { get; set; }
    public string Number { get; set; }
    public string SequenceNumber { get; set; }
    public string RefrencedNumber { get; set; }
    public string TerminalCode { get; set; }
    public string CardNumber { get; set; }
}
