namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// A product placed in one memory slot of a scale (see BaseScaleMemory). Callers only pass it
    /// on whole, so it declares no members of its own.
    /// </summary>
    public interface IScaleMemory
    {
    }
}
