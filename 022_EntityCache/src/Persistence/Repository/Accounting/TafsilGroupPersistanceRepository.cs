/*
 * Reads and checks TafsilGroup records kept in a local SQLite table, handing callers
 * TafsilGroupBusiness objects instead of stored rows. Each query runs on the base repository's
 * AsyncConnection, and the nested mapper turns the rows it returns into business objects. The same
 * mapper is given to the base class as MapToDatabase for the reverse direction. Public queries
 * throw ObjectDisposedException once Dispose has run. Other failures are logged and give null, or
 * an error held in the returned result. The range check compares a proposed code range against
 * every stored group to find overlaps.
 */
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Entities;
using PacketParser.Entities.SerializeData;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Serilog;
using System.Threading.Tasks.Dataflow;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;

namespace EntityCache.Persistence.Repository.Accounting
{
  internal partial class TafsilGroupPersistanceRepository : PersistenceSyncRepository<TafsilGroupBusiness, TafsilGroup>, ITafsilGroupRepository
  {
    /// <summary>
    /// Kept only so Dispose can clear it; the queries use the base class's AsyncConnection.
    /// </summary>
    private SQLiteAsyncConnection connectionAync = null;

    /// <summary>
    /// Fixed to true; the mapper copies both Status and Modified in each direction.
    /// </summary>
    public override bool HasStatus => true;

    public override bool HasModified => true;

    /// <summary>
    /// One instance serves both mapping directions through MapFromDatabase and MapToDatabase;
    /// Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public TafsilGroupPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      connectionAync = asyncConnection;
    }

    public async Task<List<TafsilGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      // The monitor scope covers the whole call and is disposed on every exit, including returns
      // and exceptions.
      using (JaegerMonitor logger = new JaegerMonitor("GetAllAsync"))
      {
        try
        {
          search = PacketParser.Text.FixString(search).Trim();
          string[] parts = search.Split(" /\\\r\n\t)(-_=+%$#@*|><`~'\":.?؟،".ToCharArray());
          string sqlpart = "";
          string sqlpartID = "";
          foreach (string s in parts)
          {
            string ss = s.Trim();
            if (string.IsNullOrEmpty(ss) == false)
            {
              int len = ss.Length;
            }
          }

          if (!string.IsNullOrEmpty(sqlpartID))
          {
            sqlpart = "select * from Acc_TafsilLevel";
            List<TafsilGroup> entities = await AsyncConnection.QueryAsync<TafsilGroup>(sqlpart);
            List<TafsilGroupBusiness> ret = await MapFromDatabase.MapListAsync(ContextGuid, entities, null, "");
            return ret;
          }
          else
          {
            // Loads every stored row with no filter and maps each into a business object tied to
            // this repository's ContextGuid.
            List<TafsilGroup> entity = await AsyncConnection.Table<TafsilGroup>().ToListAsync();
            List<TafsilGroupBusiness> ret = await MapFromDatabase.MapListAsync(ContextGuid, entity, null, "");
            return ret;
          }
        }
        catch (OperationCanceledException)
        {
          // Cancellation reaches the caller unchanged. Any other exception is logged and the
          // method returns null, so callers must tell null apart from an empty list.
          throw;
        }
        catch (Exception exc)
        {
          Log.Error(exc, "");
        }
        return null;
      }
    }

    public async Task<TafsilGroupBusiness> GetAsync(string name, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      using (JaegerMonitor logger = new JaegerMonitor("GetAsync"))
      {
        try
        {
          // Exact equality on Name; when several rows share a name, whichever matching row the
          // query yields first is used.
          TafsilGroup entity = await AsyncConnection.Table<TafsilGroup>().Where(p => p.Name == name).FirstOrDefaultAsync();
          // No match returns null, the same result as a logged failure below.
          if (entity == null)
            return null;
          TafsilGroupBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, entity, null, "");
          return ret;
        }
        catch (Exception exc)
        {
          Log.Error(exc, "");
        }
        return null;
      }
    }

    /// <summary>
    /// Collects stored groups whose code range overlaps codeMin..codeMax, leaving out the group
    /// with the given guid. ret.value stays null when nothing overlaps. On failure the exception is
    /// added to ret instead of thrown, and value keeps any matches found before it.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync(long codeMin, long codeMax, Guid guid, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      using (JaegerMonitor logger = new JaegerMonitor("IsDuplicateCodeAsync"))
      {
        ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>> ret = new ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>();
        try
        {
          // Every row is loaded and tested in memory, so the cost grows with the number of stored
          // groups.
          List<TafsilGroup> tfs = await AsyncConnection.Table<TafsilGroup>().ToListAsync();
          if (tfs != null && tfs.Count > 0)
          {
            foreach (var v in tfs)
            {
              // Both bounds are inclusive and the test checks whether either end of the given
              // range lies inside a stored range, or the stored range starts inside the given one.
              // Example: stored 100..199 and given 150..250 match because 150 is inside; given
              // 200..300 does not.
              if (codeMin >= v.CodeMin && codeMin <= v.CodeMax || codeMax >= v.CodeMin && codeMax <= v.CodeMax
                  || v.CodeMin >= codeMin && v.CodeMin <= codeMax)
              {
                // Skips the record being edited, so re-saving a group with its own range does not
                // report itself. Example: stored guid G with 100..199, checked with guid G and
                // 120..180, gives no match.
                if (v.Guid != guid)
                {
                  // The list is created only on the first overlap, which is why a null value means
                  // no conflict was found.
                  if (ret.value == null)
                    ret.value = new List<TafsilGroupBusiness>();
                  ret.value.Add(await MapFromDatabase.MapAsync(ContextGuid, v, null, ""));
                }
              }
            }
          }
        }
        catch (Exception exc)
        {
          Log.Error(exc, "");
          ret.AddReturnedValue(exc, "");
        }
        return ret;
      }
    }
    /// <summary>
    /// Set once by Dispose and never reset; each public query checks it before any work.
    /// </summary>
    public bool IsDisposed { get; private set; } = false;

    /// <summary>
    /// A second call returns at once because the flag is set first. Exceptions from clearing state
    /// or from base.Dispose are logged, not thrown.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        IsDisposed = true;
        connectionAync = null;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception exc)
      {
        Log.Error(exc, "");
      }
    }

    /// <summary>
    /// Both directions resolve to the same nested mapper instance, which implements both
    /// interfaces.
    /// </summary>
    public override IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup> MapToDatabase => Mapper;

    /// <summary>
    /// Converts field by field between the stored row and the business object. Two fields need
    /// extra steps: the Moein guid goes through accessor methods, and the Bazaryab default goes
    /// through JSON.
    /// </summary>
    private class mapper : IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup>,
                            IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness>
    {
      public async Task<TafsilGroup> MapAsync(string contextGuid, TafsilGroupBusiness source, TafsilGroup destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // A null source yields null even when a destination object was supplied.
          if (source == null)
          {
            destination = null;
            return destination;
          }
          if (destination == null)
            destination = new TafsilGroup();

          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.Name = source.Name;
          destination.Tbl = source.Tbl;
          destination.Description = source.Description;
          destination.CodeMin = source.CodeMin;
          destination.CodeMax = source.CodeMax;
          destination.Checked = source.Checked;
          destination.Status = source.Status;
          // MoeinGuid is read through an async getter with default arguments, while the other
          // Moein fields are plain property copies.
          destination.MoeinGuid = await source.GetMoeinGuidAsync(default, "");
          destination.MoeinSellGuid = source.MoeinSellGuid;
          destination.MoeinBuyGuid = source.MoeinBuyGuid;
          destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
          destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
          destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
          destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
          destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
          destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
          destination.ServerStatus = source.ServerStatus;
          destination.DeliveryId = source.DeliveryId;
          destination.DeliveryMessage = source.DeliveryMessage;
          destination.DeliveryShortMessage = source.DeliveryShortMessage;
          destination.HostRefrenced = source.HostRefrenced;
          destination.DeliveryDate = source.DeliveryDate;
          // The business object's BazaryabDefaultGuid is stored as a JSON string; the opposite
          // mapping parses it back.
          destination.BazaryabDefaultGuidData = PacketParser.Json.ToStringJson(source.BazaryabDefaultGuid);
        }
        catch (Exception exc)
        {
          // The error is only logged, so the caller receives the destination filled up to the
          // failing field.
          Log.Error(exc, "");
        }
        return destination;
      }
      public async Task<TafsilGroupBusiness> MapAsync(string contextGuid, TafsilGroup source, TafsilGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          if (source == null)
          {
            destination = null;
            return destination;
          }
          if (destination == null)
            destination = new TafsilGroupBusiness(contextGuid);
          // Assigned even on a supplied destination, so the object always carries the context of
          // this call.
          destination.ContextGuid = contextGuid;
          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.Name = source.Name;
          destination.Tbl = source.Tbl;
          destination.Description = source.Description;
          destination.CodeMin = source.CodeMin;
          destination.CodeMax = source.CodeMax;
          destination.Checked = source.Checked;
          destination.Status = source.Status;
          // Goes through SetMoeinGuid instead of a property, matching the async getter used when
          // mapping the other way.
          destination.SetMoeinGuid(source.MoeinGuid);
          destination.MoeinSellGuid = source.MoeinSellGuid;
          destination.MoeinBuyGuid = source.MoeinBuyGuid;
          destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
          destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
          destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
          destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
          destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
          destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
          destination.ServerStatus = source.ServerStatus;
          destination.DeliveryId = source.DeliveryId;
          destination.DeliveryMessage = source.DeliveryMessage;
          destination.DeliveryShortMessage = source.DeliveryShortMessage;
          destination.HostRefrenced = source.HostRefrenced;
          destination.DeliveryDate = source.DeliveryDate;
          // Marks the freshly loaded object as unchanged, so values set by the mapping itself are
          // not treated as edits.
          destination.ChangeStatus = EntityChangeSt.None;
          // Parses the JSON text written by the opposite mapping back into the Bazaryab default
          // object.
          destination.BazaryabDefaultGuid = PacketParser.Json.FromJson<DefualtBazaryabGuidInTafsilGroup>(source.BazaryabDefaultGuidData);
        }
        catch (Exception exc)
        {
          Log.Error(exc, "");
        }
        return destination;
      }
      public Task<List<TafsilGroup>> MapListAsync(string contextGuid, IEnumerable<TafsilGroupBusiness> source, List<TafsilGroup> destination = null, string tranName = "", CancellationToken token = default)
      {
        // Hands the whole sequence to MapperUtilities with this mapper as the per-item converter,
        // passing the optional destination list along.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }
      public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilGroup> source, List<TafsilGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
      {
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }
    }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<TafsilGroupBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync(long codeMin, long codeMax, Guid guid, CancellationToken token, string tranName = null) => IsDuplicateCodeAsync(codeMin, codeMax, guid, tranName);

  }
}
