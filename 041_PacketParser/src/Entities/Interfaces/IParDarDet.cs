/*
 * Declares a Price with a settable Description and a read-only ShortDescription.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IParDarDet : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string ShortDescription { get; }
        string Description { get; set; }
        decimal Price { get; set; }
    }
}
