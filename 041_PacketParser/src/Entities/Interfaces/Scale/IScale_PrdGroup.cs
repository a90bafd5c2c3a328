/*
 * Declares a product group record that has a name and a description.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_PrdGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasDescription
    {

        string Name { get; set; }

    }

}
