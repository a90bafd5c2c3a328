/*
 * TTMSBusiness keeps header fields (Year, Priod, State, FilePath) and an in-memory list of
 * TTMSDetBusiness rows, each pointing at another document through AsGuid and AsType. Rows are
 * added, deduplicated, removed or cleared only in memory, and each added row has its MasterGuid
 * set to this header's Guid. SaveAsync and RemoveAsync pass the object to the TTMS repository of
 * the cache that ContextGuid selects. They open and finish their own transaction unless the caller
 * supplies a tranName. The order methods filter rows by Document type and load each order's report
 * through OrderBusiness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TTMS;
using Serilog;

namespace EntityCache.Business.Accounting.TTMS
{
  public class TTMSBusiness: ITTMS, PacketParser.Entities.Interfaces.IHasContext
  {
    /// <summary>
    /// Stays null until the first add, remove, clear or range call creates it, so readers must
    /// allow for null.
    /// </summary>
    private List<TTMSDetBusiness> _detList;
    public Guid Guid {get; set;}
    public DateTime Modified {get; set;}
    public bool Status {get; set;}
    public string FilePath {get; set;}
    public DateTime DateM {get; set;}
    public EnSeason Priod {get; set;}
    public short Year {get; set;}
    public short State {get; set;}
    public string ContextGuid { get ; set; }

    public EntityChangeSt ChangeStatus { get ; set; }

    /// <summary>
    /// Exposes the same list instance without copying it, so it is null before any row operation.
    /// </summary>
    public IReadOnlyList<TTMSDetBusiness> DetailList => _detList; 
    
    /// <summary>
    /// A new batch starts as EntityChangeSt.New; the list stays null until the first add or clear.
    /// </summary>
    public TTMSBusiness(string contextGuid )
    {
      ContextGuid = contextGuid;
      // A freshly built header is marked New, letting the repository tell it apart from a loaded
      // one.
      ChangeStatus=EntityChangeSt.New;
    }
    
    /// <summary>
    /// MasterGuid is taken from the current Guid at the moment of adding, so Guid must be set
    /// first; later changes to Guid are not pushed to rows already in the list. There is no
    /// duplicate check here. Any exception is logged and swallowed, and the method completes
    /// synchronously with the same det. If det is null, the property access throws, the error is
    /// logged, and null comes back.
    /// </summary>
    public Task<TTMSDetBusiness> AddToListAsync(TTMSDetBusiness det)
    {
      try
      {
        if (_detList == null) _detList = new List<TTMSDetBusiness>();
        det.MasterGuid = Guid;
        _detList.Add(det);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }

      return Task.FromResult(det);
    }
    
    public async Task<TTMSDetBusiness> AddToListAsync(Guid asGuid ,Document asType)
    {
      try
      {
        // An empty asGuid adds nothing and yields null rather than throwing.
        if (asGuid == Guid.Empty) return null;
        // A match needs both AsGuid and AsType. For example, the same asGuid under SellOrder and
        // under BuyOrder gives two separate rows.
        var item = _detList?.FirstOrDefault(q => q.AsGuid == asGuid && q.AsType==asType);
        if (item != null) return item;

        // A new row gets a fresh Guid, Status true, the header's Guid as MasterGuid and the
        // current local time.
        var obj = new TTMSDetBusiness(ContextGuid) {AsGuid = asGuid, AsType = asType, Guid = Guid.NewGuid(), Status = true, MasterGuid = Guid, Modified = DateTime.Now};
        return await AddToListAsync(obj);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
    }
    
    
    public  Task RemoveFromListAsync(Guid asGuid)
    {
      try
      {
        // Creates the list if it is still null, so removing before any add leaves an empty list
        // rather than failing.
        if (_detList == null) _detList = new List<TTMSDetBusiness>();
        // Matches on AsGuid alone and takes only the first hit. With the two-type example above,
        // one of the two rows remains. If nothing matches, Remove(null) returns false and the list
        // is unchanged.
        var item = _detList.FirstOrDefault(p => p.AsGuid == asGuid);
        
        _detList.Remove(item);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }

      return Task.CompletedTask;
    }
    
    public void ClearListSanad()
    {
      if (_detList?.Any()==true)
      {
        // Iterates a copy of the list, and the null-conditional call skips any null entries.
        foreach (var q in _detList.ToList())
        {
          q?.Dispose(); 
        }
      }
      // The old list object is replaced, not emptied, so anything still holding the previous
      // DetailList keeps the disposed rows.
      _detList = new List<TTMSDetBusiness>();
    }

    /// <summary>
    /// When appendCurrentItems is false, existing rows are disposed and dropped first. Each
    /// incoming row then goes through AddToListAsync(det), which sets its MasterGuid but does not
    /// deduplicate. A null dets throws, and the error is logged and rethrown.
    /// </summary>
    public async Task AddRangeToListSanadAsync(List<TTMSDetBusiness> dets, bool appendCurrentItems = false)
    {
      try
      {
        if (_detList == null) _detList = new List<TTMSDetBusiness>();
        if (appendCurrentItems == false) ClearListSanad();

        foreach (var q in dets)
          await AddToListAsync(q);
      }
      catch (Exception e)
      {
        Log.Error(e,"");
        throw;
      }
    }

    
    public static Task<IEnumerable<TTMSReportBusiness>> GetAllReportAsync(string contextGuid, System.Threading.CancellationToken token = default,string tranName="")
    {
        // Reads report rows through the repository of the cache chosen by contextGuid; no instance
        // state is involved.
        return ClsCache.GetCache(contextGuid).CacheRepository.TTMS.GetAllReportAsync(token,tranName);
    }

    public static Task<TTMSBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,string tranName="")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.TTMS.GetAsync(guid,token,tranName);
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10,CancellationToken token = default,string tranName="")
    {
        // An empty tranName means this call owns the transaction and names it with a new Guid. A
        // caller-supplied name leaves beginning and finishing the transaction to that caller.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran) tranName = Guid.NewGuid().ToString();
        var ret=new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated=false;
        try
        {
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set only after the begin call returns, so the finally block finishes only a
                // transaction that was actually started.
                transactionHasBeenCreated=true;
            }
            // ret gathers results from every step. Exceptions never escape this method; they are
            // added to ret, so callers must check HasError.
            ret.AddReturnedValue((await ClsCache.GetCache(ContextGuid).CacheRepository.TTMS.SaveAsync(this, tryCount,token,tranName)));
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true));
        }

        return ret;
    }

    public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,CancellationToken token = default,string tranName="")
    {
      var ret = new ReturnedSaveFuncInfo();
      // The monitor is disposed in the outer finally, so it is closed on every path, including
      // errors.
      var monitor=new JaegerMonitor(nameof(RemoveAsync),60000);
      try
      {
        bool autoCommit = string.IsNullOrEmpty(tranName);
        if (autoCommit) tranName=Guid.NewGuid().ToString();
        
        try
        {
          if (autoCommit)
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
          // Removal is keyed by this header's Guid only; the in-memory detail list is not touched.
          ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TTMS.RemoveAsync(Guid, tryCount,token,tranName));

        }
        catch (Exception e)
        {
          Log.Error(e,"");
          ret.AddReturnedValue(e);

        }
        finally
        {
          if (autoCommit)
            ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName,ret.HasError,true));
        }

        return ret;
      }
      finally
      {
        monitor?.Dispose();
      }
    }

    /// <summary>
    /// لیست سفارشات فروش
    /// </summary>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public async Task<IEnumerable<OrderReportBusiness>> GetOrderSellsAsync(System.Threading.CancellationToken token = default,string tranName="")
    {
        try
        {
            // Returns null, not an empty sequence, when there are no rows or no SellOrder rows.
            // Rows with an empty AsGuid are skipped, reports are fetched one by one in list order,
            // and orders with no report are left out.
            if (_detList?.Any() != true) return null;
            var lstSells = _detList.Where(q => q.AsType == Document.SellOrder);
            if (lstSells == null || !lstSells.Any()) return null;
            var lstOrder = new List<OrderReportBusiness>();
            foreach (var itm in lstSells)
            {
                if(itm==null || itm.AsGuid == Guid.Empty)continue;
                var order = await OrderBusiness.GetReportAsync(ContextGuid,itm.AsGuid, token, tranName);
                if (order != null)
                    lstOrder.Add(order);
            }
            return lstOrder;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }
    /// <summary>
    /// لیست سفارشات برگشت فروش
    /// </summary>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public async Task<IEnumerable<OrderReportBusiness>> GetOrderBackSellsAsync(System.Threading.CancellationToken token = default,string tranName="")
    {
        try
        {
            // Same flow as the sell-order method, filtered on BackSellOrder.
            if (_detList?.Any() != true) return null;
            var lstSells = _detList.Where(q => q.AsType == Document.BackSellOrder);
            if (lstSells == null || !lstSells.Any()) return null;
            var lstOrder = new List<OrderReportBusiness>();
            foreach (var itm in lstSells)
            {
                if(itm==null || itm.AsGuid == Guid.Empty)continue;
                var order = await OrderBusiness.GetReportAsync(ContextGuid,itm.AsGuid, token, tranName);
                if (order != null)
                    lstOrder.Add(order);
            }
            return lstOrder;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }
    /// <summary>
    /// لیست سفارشات خرید
    /// </summary>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public async Task<IEnumerable<OrderReportBusiness>> GetOrderBuyAsync(System.Threading.CancellationToken token = default,string tranName="")
    {
        try
        {
            // Same flow as the sell-order method, filtered on BuyOrder.
            if (_detList?.Any() != true) return null;
            var lstSells = _detList.Where(q => q.AsType == Document.BuyOrder);
            if (lstSells == null || !lstSells.Any()) return null;
            var lstOrder = new List<OrderReportBusiness>();
            foreach (var itm in lstSells)
            {
                if(itm==null || itm.AsGuid == Guid.Empty) continue;
                var order = await OrderBusiness.GetReportAsync(ContextGuid,itm.AsGuid, token, tranName);
                if (order != null)
                    lstOrder.Add(order);
            }
            return lstOrder;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }
    /// <summary>
    /// لیست سفارشات برگشت خرید
    /// </summary>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public async Task<IEnumerable<OrderReportBusiness>> GetOrderBackBuyAsync(System.Threading.CancellationToken token = default,string tranName="")
    {
        try
        {
            // Same flow as the sell-order method, filtered on BackBuyOrder.
            if (_detList?.Any() != true) return null;
            var lstSells = _detList.Where(q => q.AsType == Document.BackBuyOrder);
            if (lstSells == null || !lstSells.Any()) return null;
            var lstOrder = new List<OrderReportBusiness>();
            foreach (var itm in lstSells)
            {
                if(itm==null || itm.AsGuid == Guid.Empty)continue;
                var order = await OrderBusiness.GetReportAsync(ContextGuid,itm.AsGuid, token, tranName);
                if (order != null)
                    lstOrder.Add(order);
            }
            return lstOrder;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }
    
    public async Task<IEnumerable<PacketParser.BusinessLayer.Models.OrderTtmsReport>> GetAllOrderAsync(System.Threading.CancellationToken token = default, string tranName="")
    {
        try
        {
            if (_detList?.Any() != true) return null;
            // Unlike the typed methods, this sends every row's AsGuid in a single call, whatever
            // its AsType and including empty Guids.
            return await OrderBusiness.GetOrderTtmsReportAsync(ContextGuid,_detList.Select(q=>q.AsGuid).ToList(), token, tranName);
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }
}
}
