/*
 * Declares a named attribute value that also takes the IHasMasterGuid members.
 */
namespace PacketParser.Entities.Interfaces.Accounting.ProductAttrebutes
{
    public interface IProductAttributeValue:IHasGuid,IHasModified,IHasStatus,IHasJustGuid,IHasMasterGuid
    {
        string Name { get; set; }

    }
}
