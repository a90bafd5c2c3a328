/*
 * Declares a hall with a title and a nullable MasterGuid, so it may reference no master.
 */
namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IHall:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        System.Guid? MasterGuid { get; set; }
        string Title { get; set; }
    }
}
