/*
 * Int auto answer modes: None, Direct, FileProcess and Indirect, 0 to 3.
 */
namespace PacketParser.Entities
{
    public enum AutoAnswer_Values : int
    {
        None = 0,
        Direct = 1,
        FileProcess = 2,
        Indirect = 3,
    }
}
