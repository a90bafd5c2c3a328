/*
 * Read-only summary of an attachment: Id2, TotalSum, the date as a string, and TafsilName.
 */
namespace PacketParser.Entities.Interfaces
{
  public interface IEntityAttachment
  {
    int Id2 { get; }
    decimal TotalSum { get; }
    string DateSh { get; }
    string TafsilName { get; }

  }
}
