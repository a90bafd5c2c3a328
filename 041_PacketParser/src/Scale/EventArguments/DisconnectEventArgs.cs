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

    public String Ip { get; private set; }
    public int Port { get; private set; }

    // The scale that was disconnected, where the connection knows it (018 ScaleConnectionManager looks its provider up by it).
    public MicroScaleInfo ScaleInfo { get; set; }

    public DisconnectEventArgs(String reason, String ip, int port) : this(reason)
    {
      Ip = ip;
      Port = port;
    }
  }
}
