namespace PacketParser.Scale.EventArguments
{
  /// <summary>
  /// Bundles scale info, connection and command provider; the constructor does not check for nulls.
  /// </summary>
  public class CacheEventArgs
  {
    public CacheEventArgs(MicroScaleInfo info, IScaleConnection connection, ICalmeniaCommandProvider provider)
    {
      Info = info;
      Connection = connection;
      CommandProvider = provider;
    }

    public MicroScaleInfo Info { get; set; }

    public IScaleConnection Connection { get; set; }
    public ICalmeniaCommandProvider CommandProvider { get; set; }
  }
}
