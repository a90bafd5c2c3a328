namespace PacketParser.Entities
{
  /// <summary>
  /// Connection kind stored as short. Internet is zero and is the default.
  /// </summary>
  public enum TypeConnection : short
  {
    Internet = 0,
    Local = 1,
    Usb = 2,

    // The names the time-attendance windows (049 FrmDevice, FrmWaitGetDeviceInfo, FRMMain) give the same kinds: a device
    // on this network (Lan, Tcp, Ethernet, RealTime: the network device that posts its punches) or reached over the
    // internet (Wan).
    Lan = Local,
    RealTime = Local,
    Tcp = Local,
    Ethernet = Local,
    Wan = Internet
  }
}
