/*
 * A flat report row for one TTMS header, returned by TTMSBusiness.GetAllReportAsync. It carries
 * count and sum pairs for sells, back-sells, buys and back-buys. Modified defaults to now, Status
 * to true, and FilePath and StateName to empty strings. ContextGuid can be set only by the
 * constructor.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting.TTMS
{
  public class TTMSReportBusiness : IHasContext
  {
    public Guid Guid {get; set;}
    public DateTime Modified {get; set;} = DateTime.Now;
    public bool Status {get ; set; } = true;
    public string FilePath { get; set; } = "";
    public DateTime DateM {get; set;}
    /// <summary>
    /// Converted from DateM on every read, so it always reflects the current DateM.
    /// </summary>
    public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
    public EnSeason Priod {get; set;}
    /// <summary>
    /// Derived from Priod on each read, like DateSh.
    /// </summary>
    public string PriodName => Priod.GetDisplay();
    public short Year {get; set;}
    public short State {get; set;}
    public string StateName { get; set; } = "";
    public int SellCount {get; set;}
    public decimal SellSum {get; set;}
    public int BackSellCount {get; set;}
    public decimal BackSellSum {get; set;}
    public int BuyCount {get; set;}
    public decimal BuySum {get; set;}
    public int BackBuyCount {get; set;}
    public decimal BackBuySum {get; set;}
    public string ContextGuid{get;private set;}

    public TTMSReportBusiness(string contextGuid)
    {
      ContextGuid = contextGuid;
    }
  }
}
