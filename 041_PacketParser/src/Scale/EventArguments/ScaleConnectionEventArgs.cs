/*
 * Event payload that reports a scale together with a bool status. Both are set by the constructor
 * and stay writable afterwards.
 */
using System;

namespace PacketParser.Scale.EventArguments
{
  public class ScaleConnectionEventArgs : System.EventArgs
  {
    public MicroScaleInfo Scale { get; set; }
    public bool Status { get; set; }

    public ScaleConnectionEventArgs(MicroScaleInfo scale, bool status)
    {
      Scale = scale;
      Status = status;
    }
  }
}
