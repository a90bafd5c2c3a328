/*
 * Defines one status for a Document kind, with an int Id and WarningMinutes and ErrorMinutes
 * counts.
 */
namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface ISanadStatusReport:IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    int Id { get; set; }
    Document AsType { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    int WarningMinutes { get; set; }
    int ErrorMinutes { get; set; }

  }
}
