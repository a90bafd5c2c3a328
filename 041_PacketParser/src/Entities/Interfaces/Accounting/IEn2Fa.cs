/*
 * Declares a record of two strings, LName and FName, plus the shared identity members.
 */
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IEn2Fa : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string LName { get; set; }
        string FName { get; set; }
    }

}
