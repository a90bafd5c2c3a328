/*
 * Names a customer role, by WordPressName and by Name, and holds the EnPriceType tied to it.
 */
namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface ICustomerRole : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    string WordPressName { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    EnPriceType PriceType { get; set; }
  }
}
