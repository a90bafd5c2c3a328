/*
 * Keeps a callback from firing more than once per packet signature, and defines two packet log row
 * types. ExpiredPacketLogger shares one static dictionary keyed by PacketSignature (type, action
 * and direction) across all instances. GetOrAdd runs the supplied action on the thread pool only
 * when it adds a new key. MarkPacketAsProcced sets the processed flag on an existing entry.
 * WebLogPacket is a flat per-packet row. WebLogPacketSum holds start and end times, byte totals
 * and counts, and its string properties format them for display.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PacketParser.LogPacket
{
  public class ExpiredPacketLogger
  {
    /// <summary>
    /// نام رخدادهای فعال شده در بازه زمانی مد نظر را نگهداری می کند
    /// با این کار می توانیم رویداد های تکراری را حذف کنیم
    /// </summary>
    public static ConcurrentDictionary<PacketSignature, ExpirationProperties> queue = new();

    private int delay = 300000;

    public ExpiredPacketLogger(int delay)
    {
      this.delay = delay;
    }

    static List<string> _exceptions = new List<string>();
    /// <summary>
    /// Checks for the last time the log was generated
    /// </summary>
    public void GetOrAdd(Packet packet, Action<PacketSignature> action, bool isReceivedPacket,string actionString)
    {
      try
      {
        if (action == null)
          action = (p) => { };

        // PacketSignature is a struct, so dictionary lookups compare all three fields. The same
        // type and action seen once as received and once as sent make two entries.
        PacketSignature signature = new() {Action=packet.PacketActions,Type=packet.PacketType,IsReceivedPacket= isReceivedPacket };
        // Once a signature is present, every later call with it returns here without running its
        // action, whether or not it was marked processed.
        if (queue.TryGetValue(signature, out var expirationProperties))
          return;
       
        // GetOrAdd returns the existing entry if another thread inserted the same signature after
        // the TryGetValue above. The action is scheduled only when the returned entry is not yet
        // processed.
        if (!queue.GetOrAdd(signature, new ExpirationProperties
        {
          Action = action,
          IsProcessed = false,
          Timeout = Task.Delay(delay)
        }).IsProcessed)
          Task.Run(() =>
          {
            try
            { 
              // The action gets a new signature with only action and type set, so its
              // IsReceivedPacket is false whatever direction was used as the key.
              action?.Invoke(new PacketSignature { Action = packet.PacketActions,Type= packet.PacketType });
            }
            catch (Exception ex)
            {
              // The action runs on the thread pool, so a failure is logged here and never reaches
              // the caller of GetOrAdd.
              Entities.WebErrorLog.Instance.StartLog(ex);
            }
          });
      }
      catch (Exception ex)
      {
        Entities.WebErrorLog.Instance.StartLog(ex);
     }
    }
    /// <summary>
    /// With no matching entry this does nothing. ExpirationProperties is a class, so setting the
    /// flag changes the object stored in the dictionary.
    /// </summary>
    public static void MarkPacketAsProcced(Entities.PacketType type,short action,bool isReceivedPacket = true)
    {
      try
      {
        PacketSignature signature = new() { Action = action, Type = type, IsReceivedPacket = isReceivedPacket };
        if (queue.TryGetValue(signature, out var expirationProperties))
          expirationProperties.IsProcessed = true;
      }
      catch (Exception ex)
      {
        Entities.WebErrorLog.Instance.StartLog(ex);
      }
    }
  }
  public struct PacketSignature
  {
    public bool IsReceivedPacket { get; set; }

    public Entities.PacketType Type { get; set; }

    public short Action { get; set; }

  }
  public class ExpirationProperties
  {
    internal Action<PacketSignature> Action { get; set; }
    internal Task Timeout { get; set; }
    public bool IsProcessed { get; set; }
  }
  public class WebLogPacket
  {
    public long Id { get; set; }

    public DateTime Date { get; set; }         

    public Entities.WebContextHolder Context { get; set; }       

    public string ConnectionUniqueId { get; set; }

    public int DepId { get; set; }

    public long HashId { get; set; }

    public long PacketLengh { get; set; }

    public short PacketType { get; set; }

    public short PacketAction { get; set; }

    public string PacketRefrenced { get; set; }

    public bool IsProcess { get; set; }

    public bool IsSentPacket { get; set; }

  }

  public class WebLogPacketSum
  {
    public int DepId { get; set; }
    public int HashId { get; set; }
    public DateTime StartDate { get; set; }
    public string StartDateString
    {

      get { return Calendar.MiladiToCalture(this.StartDate); }

    }
    public string StartTimeString
    {

      // Parts are not zero-padded: 09:05:03 gives 9:5:3.
      get { return (this.StartDate.Hour).ToString() + ":" + (this.StartDate.Minute).ToString() + ":" + (this.StartDate.Second).ToString(); }

    }
    public string LenDateString
    {
      get
      {
        try
        {

          System.TimeSpan span = EndDate.Subtract(this.StartDate);
          // Spans of one second or less, including negative ones, show as 00:00:00. Longer spans
          // are added to DateTime's zero value and printed as a culture-formatted time of day, so
          // 1h02m03s prints like 01:02:03 and whole days are dropped.
          if (span > new System.TimeSpan(0, 0, 1))
            return new DateTime().Add(span).ToLongTimeString();

          else
            return "00:00:00";

        }
        catch (Exception ex)
        {
          return "";
        }

      }

    }

    public DateTime EndDate { get; set; }
    public string EndDateString
    {

      get { return Calendar.MiladiToCalture(EndDate) + "  " + EndDate.Second + ":" + EndDate.Minute + ":" + EndDate.Hour; }

    }

    public long SumSentClientPacketLengh { get; set; }
    public string SumSentClientPacketLenghString
    {

      // Bytes are divided by 1024 twice and shown with two decimals plus a megabyte label, e.g.
      // 1572864 gives 1.50.
      get { return string.Format("{0:n2}", (SumSentClientPacketLengh / 1024.0 / 1024.0)) + "  مگابایت  "; }

    }
    public int ClientSentPacketCount { get; set; }

    public long SumServerReceivedPacketLengh { get; set; }
    public string SumServerReceivedPacketLenghString
    {

      get { return string.Format("{0:n2}", (SumServerReceivedPacketLengh / 1024.0 / 1024.0)) + "  مگابایت  "; }

    }
    public int ServerReceivedPacketCount { get; set; }

    public string ConnectionUniqueId { get; set; }

    public Entities.PacketType PacketType { get; set; }

    public Entities.PacketAction PacketActgion { get; set; }
    public string PacketTypeString { get { return Utilities.GetDisplay<Entities.PacketType>(PacketType); } }

    public short PacketAction { get; set; }

    public string PacketActionString { get { return this.GetStringPacketAction(); } }


    [Newtonsoft.Json.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public string HexColor { get; set; }

    string GetStringPacketAction()
    {
      return Packet.GetPacketActionName(this.PacketType, this.PacketAction);
    }
    /// <summary>
    /// Builds a new nine-entry list on each call, so callers can change it freely.
    /// </summary>
    public static List<string> HexColorList()
    {
      List<string> hex = new List<string>();
      hex.Add("#008000");
      hex.Add("#00FF00");
      hex.Add("#00BFFF");
      hex.Add("#FF0000");
      hex.Add("#DC143C");
      hex.Add("#DB7093");
      hex.Add("#D2691E");
      hex.Add("#FF7F50");
      hex.Add("#DAA520");

      return hex;
    }

  }
}
