/*
 * Declares device and response types that add nothing to PcPosBase and PCPOSResponceBase.
 */
namespace PacketParser.PosToPc.TejaratElectronicParsian
{
    public class PcPosParsian : PcPosBase
    {
    }

    public class PCPOSResponseParsian : PCPOSResponceBase
    {
    }
}
