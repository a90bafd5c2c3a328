/*
 * Event payload that carries one message body string and derives from System.EventArgs.
 */
using System;

namespace PacketParser.Scale.EventArguments
{
  public class PacketEventArgs : System.EventArgs
  {
    public string MessageBody { get; set; }
  }
}
