/*
 * Declares an IScale_PrdVahed record that has a name, a description and the shared Guid and status
 * members.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_PrdVahed : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasDescription
    { 
        string Name { get; set; }

    }

}
