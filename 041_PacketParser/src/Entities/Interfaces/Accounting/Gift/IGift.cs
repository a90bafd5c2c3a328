/*
 * Declares a gift record with Titel and Discription strings and an EnTypeChose Type.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Gift
{
    public interface IGift:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        string Titel { get; set; }
        string Discription { get; set; }
        EnTypeChose Type { get; set; }
    }
}
