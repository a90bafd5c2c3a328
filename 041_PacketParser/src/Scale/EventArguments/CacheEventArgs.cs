/*
 * Carries the scale info, connection and command providers for a cache event. The first
 * constructor stores one provider in both provider properties. The second always keeps its
 * provider in ScaleCommandProvider, but CommandProvider is null unless that provider is also an
 * ICalmeniaCommandProvider.
 */
namespace PacketParser.Scale.EventArguments
{
  public class CacheEventArgs
  {
    public CacheEventArgs(MicroScaleInfo info, IScaleConnection connection, ICalmeniaCommandProvider provider)
    {
      Info = info;
      Connection = connection;
      CommandProvider = provider;
      ScaleCommandProvider = provider;
    }

    public MicroScaleInfo Info { get; set; }

    public IScaleConnection Connection { get; set; }
    public ICalmeniaCommandProvider CommandProvider { get; set; }

    /// <summary>
    /// A scale of any brand (ScaleService's connection manager hands its provider on with it).
    /// </summary>
    public CacheEventArgs(MicroScaleInfo info, IScaleConnection connection, Provider.IScaleCommandProvider provider)
      : this(info, connection, provider as ICalmeniaCommandProvider)
    {
      ScaleCommandProvider = provider;
    }

    public Provider.IScaleCommandProvider ScaleCommandProvider { get; set; }
  }
}
