/*
 * Event payload that carries one FactorModel, set by whoever raises the event.
 */
using PacketParser.Scale.Entities;

namespace PacketParser.Scale.EventArguments
{
  public class FactorEventArgs
  {
    public FactorModel Factor { get; set; }
  }
}
