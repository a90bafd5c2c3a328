/*
 * Holds a read as both a string and a byte array. Nothing here keeps the two in step.
 */
using System;

namespace PacketParser.Scale.EventArguments
{
  public class ReadEventArgs : System.EventArgs
  {
    public string Data { get; set; }
    public byte[] Bytes { get; set; }
  }
}
