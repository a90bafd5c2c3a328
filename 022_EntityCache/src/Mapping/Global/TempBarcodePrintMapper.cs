/*
 * Builds TempBarcodePrintBusiness rows. MapAsync and MapListAsync copy existing rows field by
 * field, and MapperUtilities drives the list case. The other three methods expand one detail line
 * into many rows: one per unit of quantity for an order detail or a DepEnteghalDetBusiness detail,
 * or one per serial for an order detail. All of them run synchronously, return a completed task,
 * and log failures through WebErrorLog before rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global
{
  public class TempBarcodePrintMapper : IItemAsyncMapper<TempBarcodePrintBusiness, TempBarcodePrintBusiness>
  {
    public static TempBarcodePrintMapper Instance { get; private set; } = new TempBarcodePrintMapper();


    public Task<TempBarcodePrintBusiness> MapAsync(string contextGuid, TempBarcodePrintBusiness source,
      TempBarcodePrintBusiness destination = null, string tranName = "",
      CancellationToken token = default)
    {
      try
      {
        // A null source completes with null and leaves destination untouched.
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        // A destination that is passed in is overwritten field by field and returned as the same
        // object. ContextGuid takes the argument, not source.ContextGuid.
        if (destination == null)
          destination = new TempBarcodePrintBusiness(contextGuid);
        destination.ContextGuid = contextGuid;
        destination.Guid = source.Guid;
        destination.Modified = source.Modified;
        destination.Status = source.Status;
        destination.ProductGuid = source.ProductGuid;
        destination.TafsilGuid = source.TafsilGuid;
        destination.DetailGuid = source.DetailGuid;
        destination.Barcode = source.Barcode;
        destination.GuarantyCode = source.GuarantyCode;
        destination.AsType = source.AsType;
        destination.MasterDescription = source.MasterDescription;
        destination.DetailDescription = source.DetailDescription;
        destination.MasterDate = source.MasterDate;
        destination.GuarantyStartDate = source.GuarantyStartDate;
        destination.GuarantyEndDate = source.GuarantyEndDate;
        destination.MasterGuid = source.MasterGuid;
        destination.TempDescription = source.TempDescription;
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    public Task<List<TempBarcodePrintBusiness>> MapListAsync(string contextGuid,
      IEnumerable<TempBarcodePrintBusiness> source,
      List<TempBarcodePrintBusiness> destination = null, string tranName = "",
      CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
    /// <summary>
    /// Expands an order detail into one row per unit. Each row carries the detail's product, Guid
    /// and Serial, plus its master order's Tafsil, type, description, date and Guid. Barcode,
    /// GuarantyCode and the guaranty dates are left unset here.
    /// </summary>
    public Task<List<TempBarcodePrintBusiness>> MapBarcodeListAsync(string contextGuid, OrderDetailBusiness source,
      List<TempBarcodePrintBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        // A null detail returns a fresh empty list, not the caller's destination, even when a
        // destination was passed.
        if (source == null)
          return Task.FromResult(new List<TempBarcodePrintBusiness>());

        // Rows are appended, so a list that is passed in keeps its existing entries.
        if (destination == null)
          destination = new List<TempBarcodePrintBusiness>();

        // The int cast drops any fraction, so a Quantity of 2.5 gives two rows. A zero or negative
        // quantity adds none and returns destination unchanged.
        for (int i = 0; i < (int)source.Quantity; i++)
        {
          // This is checked before each row. The OperationCanceledException passes through the
          // catch below, so it is logged and rethrown, and rows already added to a caller's list
          // stay there.
          if (token.IsCancellationRequested)
            throw new OperationCanceledException();

          // Each row gets a new Guid and the local time. A null MasterOrder fails here with a
          // NullReferenceException, which is logged and rethrown.
          TempBarcodePrintBusiness item = new TempBarcodePrintBusiness(contextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = source.ProductGuid,
            TafsilGuid = source.MasterOrder.TafsilGuid,
            DetailGuid = source.Guid,
            AsType = source.MasterOrder.FactorType,
            MasterDescription = source.MasterOrder.Description,
            DetailDescription = source.Description,
            MasterDate = source.MasterOrder.GetDate(),
            MasterGuid = source.MasterOrder.Guid,
            TempDescription = source.Serial
          };
          destination.Add(item);
        }
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    /// <summary>
    /// Makes one row per entry in SerialStr instead of one per unit. Barcode, GuarantyCode and the
    /// guaranty start and end dates are filled from that serial. The other fields match the
    /// per-unit order version.
    /// </summary>
    public Task<List<TempBarcodePrintBusiness>> MapSerialListAsync(string contextGuid, OrderDetailBusiness source,
      List<TempBarcodePrintBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {

        // A null source, a null SerialStr or an empty SerialStr all return a fresh empty list. The
        // != true test treats the null from ?. the same as false.
        if (source?.SerialStr?.Any() != true)
          return Task.FromResult(new List<TempBarcodePrintBusiness>());

        if (destination == null)
          destination = new List<TempBarcodePrintBusiness>();

        foreach (PrdSerialBusiness oSerial in source.SerialStr)
        {
          if (token.IsCancellationRequested)
            throw new OperationCanceledException();

          TempBarcodePrintBusiness item = new TempBarcodePrintBusiness(contextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = source.ProductGuid,
            TafsilGuid = source.MasterOrder.TafsilGuid,
            DetailGuid = source.Guid,
            AsType = source.MasterOrder.FactorType,
            MasterDescription = source.MasterOrder.Description,
            DetailDescription = source.Description,
            MasterDate = source.MasterOrder.GetDate(),
            Barcode = oSerial.Serial,
            GuarantyCode = oSerial.GarrantyCode,
            GuarantyEndDate = oSerial.EndDate,
            GuarantyStartDate = oSerial.StartDate,
            MasterGuid = source.MasterOrder.Guid,
            TempDescription = source.Serial
          };
          destination.Add(item);
        }
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    /// <summary>
    /// Per-unit expansion for a DepEnteghalDetBusiness detail. TafsilGuid is left null, AsType is
    /// fixed to Document.DepEnteghalDoc, the date comes from MasterItem.DateM, and MasterGuid is
    /// read from the detail itself.
    /// </summary>
    public Task<List<TempBarcodePrintBusiness>> MapBarcodeListAsync(string contextGuid, DepEnteghalDetBusiness source,
      List<TempBarcodePrintBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        if (source == null)
          return Task.FromResult(new List<TempBarcodePrintBusiness>());

        if (destination == null)
          destination = new List<TempBarcodePrintBusiness>();

        // Uses the same truncating rule as the order version, so a quantity of 3.9 yields three
        // rows.
        for (int i = 0; i < (int)source.Quantity; i++)
        {

          if (token.IsCancellationRequested)
            throw new OperationCanceledException();

          TempBarcodePrintBusiness item = new TempBarcodePrintBusiness(contextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = source.ProductGuid,
            TafsilGuid = null,
            DetailGuid = source.Guid,
            AsType = Document.DepEnteghalDoc,
            MasterDescription = source.MasterItem.Description,
            DetailDescription = source.Description,
            MasterDate = source.MasterItem.DateM,
            MasterGuid = source.MasterGuid,
            TempDescription = source.Serial
          };
          destination.Add(item);
        }
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
  }
}
