/*
 * Declares a named string setting bound to a user Guid.
 */
namespace PacketParser.Entities.Interfaces.Scale
{

    public interface IScale_Setting : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {

        string Name { get; set; }
        string Val { get; set; }
        System.Guid UserGuid { get; set; }

    }

}
