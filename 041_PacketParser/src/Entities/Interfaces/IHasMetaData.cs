/*
 * Exposes one settable MetaData string for the entities that carry it.
 */
namespace PacketParser.Entities.Interfaces
{
  public interface IHasMetaData
  {
    string MetaData { get; set; }
  }
}
