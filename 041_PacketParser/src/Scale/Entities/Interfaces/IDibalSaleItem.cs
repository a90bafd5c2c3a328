namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// One decoded sale record of a Dibal scale (see BaseDibalSaleItem). Callers only pass it on
    /// whole, so it declares no members of its own.
    /// </summary>
    public interface IDibalSaleItem
    {
    }
}
