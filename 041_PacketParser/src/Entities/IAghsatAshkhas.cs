using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// One instalment of a person (AghsatM), as the stored rows, the cached business objects and the
    /// transferred WebAghsatAshkhas all hold it: known by its Guid and delivered to the other side.
    /// </summary>
    public interface IAghsatAshkhas : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IDeliverableEntity
    {
    }
}
