namespace PacketParser.Entities
{
  /// <summary>
  /// Connection kind stored as short. Internet is zero and is the default.
  /// </summary>
  public enum TypeConnection : short
  {
    Internet = 0,
    Local = 1,
    Usb = 2
  }
}
