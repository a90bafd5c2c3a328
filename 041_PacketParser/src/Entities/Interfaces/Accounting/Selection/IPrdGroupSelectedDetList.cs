/*
 * A detail row with only a description beyond its inherited IHasMasterGuid members.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Selection
{
    public interface IPrdGroupSelectedDetList : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        string Description { get; set; }

    }
}
