using System;

namespace PacketParser.Scale.EventArguments
{
  /// <summary>
  /// Reason is set only through the constructor and cannot change afterwards.
  /// </summary>
  public class DisconnectEventArgs
  {
    public String Reason { get; private set; }
 
    public DisconnectEventArgs(String reason)
    {
      Reason = reason;
    }
  }
}
