/*
 * Declares a Name and Description record with the shared identity members.
 */
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IResidStatus : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Description { get; set; }
    }

}
