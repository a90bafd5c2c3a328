/*
 * Exposes a settable int SanadNo; a property named SanadNO or SanadNumber does not match it.
 */
namespace PacketParser.Entities.Interfaces
{
  public interface IHasSanadNo
  {
    int SanadNo { get; set; }
  }
}
