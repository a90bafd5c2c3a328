/*
 * Reads Resid rows through an Entity Framework context and turns them into ResidBusiness objects,
 * and supplies the two-way mapper that the PersistenceRepository base uses. Each query method gets
 * its context from dbContext by transaction name, runs one query and maps the row with the nested
 * mapper. It disposes the context only when no transaction name was given. Dispose clears the
 * settable Mapper property, so MapFromDatabase and MapToDatabase return null once the repository
 * is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Report;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
  internal abstract partial class BaseResidPersistenceRepository : PersistenceRepository<ResidBusiness, Entities.Accounting.Resid>, IResidRepository
  {
    public override bool HasStatus => true;
    public override bool HasModified => true;
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// One mapper instance serves both directions, and every call shares it; the mapper class has
    /// no fields, so no state carries from one call to the next.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public override IItemAsyncMapper<Entities.Accounting.Resid, ResidBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<ResidBusiness, Entities.Accounting.Resid> MapToDatabase => Mapper;
    public override IItemMapper<Entities.Accounting.Resid, ResidBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
    internal BaseResidPersistenceRepository(ContextHolder db) : base(db) { }
    /// <summary>
    /// Returns the first row whose ID2 equals Id2, mapped under this repository's ContextGuid. When
    /// no row matches, the mapper receives null and the result is null.
    /// </summary>
    public async Task<ResidBusiness> GetAsync(long Id2, CancellationToken token, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
      using var monitor = new JaegerMonitor();

      try
      {
        var entity = await c.Resid.FirstOrDefaultAsync(p => p.ID2 == Id2);
        return await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
      finally
      {
        // With a transaction name the context is left open; only a call without one disposes the
        // context it received here.
        if (string.IsNullOrEmpty(tranName))
        {
          await c.DisposeAsync();
        }
      }

    }

    public override Task<IEnumerable<ResidBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
      throw new NotImplementedException();
    }

    public virtual Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(ResidFilter filter, CancellationToken token, string tranName)
    {
      throw new NotImplementedException();
    }

    public async Task<long> GetNextId2Async(CancellationToken token, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
      using var monitor = new JaegerMonitor();

      try
      {
        // Takes the row with the highest ID2 and adds one. If the largest ID2 is 41 the result is
        // 42, and an empty table gives 0 + 1 = 1.
        var entity = await c.Resid.OrderByDescending(x => x.ID2).Take(1).SingleOrDefaultAsync(token);
        return (entity?.ID2 ?? 0) + 1;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
      finally
      {
        if (string.IsNullOrEmpty(tranName))
        {
          await c.DisposeAsync();
        }
      }
    }

    #region Dispose
    /// <summary>
    /// Runs once, because the IsDisposed flag makes repeat calls return at once. Any exception from
    /// clearing the mapper or from the base Dispose is logged and swallowed rather than rethrown.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
        {
          return;
        }

        IsDisposed = true;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }
    #endregion
    #region Mapper

    /// <summary>
    /// Copies Resid fields between the database entity and ResidBusiness in both directions. A null
    /// source gives a null result even when a destination was passed, and the passed destination is
    /// left untouched. Otherwise a passed destination is updated in place, and a new object is
    /// created only when none is given.
    /// </summary>
    private class mapper : IItemAsyncMapper<ResidBusiness, Entities.Accounting.Resid>, IItemAsyncMapper<Entities.Accounting.Resid, ResidBusiness>
    {
      public Task<Entities.Accounting.Resid> MapAsync(string contextGuid, ResidBusiness source, Entities.Accounting.Resid destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          if (source == null)
          {
            destination = null;
            return Task.FromResult(destination);
          }

          destination ??= new Entities.Accounting.Resid();
          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.ID2 = source.ID2;
          destination.DateM = source.DateM;
          destination.Description = source.Description;
          destination.Date1 = source.Date1;
          destination.Date2 = source.Date2;
          destination.GuidVahed = source.GuidVahed;
          destination.Price = source.Price;
          destination.Qt = source.Qt;
          destination.Mandeh = source.Mandeh;
          // Unlike the other fields, the product Guid is read through GetPrdGuid() rather than
          // through a plain property.
          destination.PrdGuid = source.GetPrdGuid();
          destination.PrdModel = source.PrdModel;
          destination.PrdColor = source.PrdColor;
          destination.PrdSerial = source.PrdSerial;
          destination.TafsilGuid = source.TafsilGuid;
          destination.Problems = source.Problems;
          destination.Darkhast = source.Darkhast;
          destination.StatusId = source.StatusId;
          destination.CashierGuid = source.CashierGuid;
          destination.ReceptionGuid = source.ReceptionGuid;
          destination.OrderGuid = source.OrderGuid;
          destination.Reserve = source.Reserve;
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
          throw;
        }

        return Task.FromResult(destination);
      }

      public async Task<ResidBusiness> MapAsync(string contextGuid, Entities.Accounting.Resid source, ResidBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          if (source == null)
          {
            destination = null;
            return destination;
          }

          if (destination == null)
          {
            destination = new ResidBusiness(contextGuid);
          }

          // ContextGuid is assigned even on a supplied destination, so a reused object takes the
          // caller's context.
          destination.ContextGuid = contextGuid;
          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.ID2 = source.ID2;
          destination.DateM = source.DateM;
          destination.Description = source.Description;
          destination.Date1 = source.Date1;
          destination.Date2 = source.Date2;
          // GuidVahed, PrdGuid and TafsilGuid go through awaited setters, the last two with
          // EnSystem.Acc. This direction must therefore be awaited before the object is complete;
          // the other fields are plain copies.
          await destination.SetGuidVahedAsync(source.GuidVahed);
          destination.Price = source.Price;
          destination.Qt = source.Qt;
          destination.Mandeh = source.Mandeh;
          await destination.SetPrdGuidAsync(source.PrdGuid, EnSystem.Acc);
          destination.PrdModel = source.PrdModel;
          destination.PrdColor = source.PrdColor;
          destination.PrdSerial = source.PrdSerial;
          await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Acc);
          destination.Problems = source.Problems;
          destination.Darkhast = source.Darkhast;
          destination.StatusId = source.StatusId;
          destination.CashierGuid = source.CashierGuid;
          destination.ReceptionGuid = source.ReceptionGuid;
          destination.OrderGuid = source.OrderGuid;
          destination.Reserve = source.Reserve;
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
          throw;
        }

        return destination;
      }

      /// <summary>
      /// Both list overloads hand each item to this mapper through the MapListAsync extension,
      /// passing destination and tranName on.
      /// </summary>
      public Task<List<Entities.Accounting.Resid>> MapListAsync(string contextGuid, IEnumerable<ResidBusiness> source, List<Entities.Accounting.Resid> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);

      public Task<List<ResidBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Resid> source, List<ResidBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
    }

    #endregion
  }
}
