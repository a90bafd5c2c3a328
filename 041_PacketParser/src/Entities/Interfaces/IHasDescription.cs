/*
 * Exposes a settable Description; declaring a Description elsewhere does not by itself implement
 * this.
 */
namespace PacketParser.Entities.Interfaces
{
  public interface IHasDescription
  {
    string Description { get; set; }
  }
}
