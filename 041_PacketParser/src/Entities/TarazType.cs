/*
 * Short-backed kinds numbered 1 to 4, with None as the zero default.
 */
namespace PacketParser.Entities
{
  public enum TarazType : short
  {
    None = 0,
    TarazKol = 1,
    TarazMoein = 2,
    TarazMoeinTafsil = 3,
    TarazTafsil = 4,

  }
}
