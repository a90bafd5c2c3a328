/*
 * Declares a named record that has only Guid and Status, with no Modified timestamp.
 */
namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IHesabType : IHasJustGuid, IHasStatus
    {
        string Name { get; set; }
    }
}
