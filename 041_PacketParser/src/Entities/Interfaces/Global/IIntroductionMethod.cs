/*
 * A record holding only a Name beyond its inherited members.
 */
namespace PacketParser.Entities.Interfaces.Global
{
    public interface IIntroductionMethod:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        string Name { get; set; }
    }
}
