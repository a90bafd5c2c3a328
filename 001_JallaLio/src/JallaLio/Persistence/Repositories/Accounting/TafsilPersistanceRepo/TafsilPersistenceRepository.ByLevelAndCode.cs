/*
 * Reads Tafsil rows from the accounting context, either every row in one Tafsil group or the row
 * with a given code. Each row is projected into a business object that carries this repository's
 * ContextGuid and a RaiseChange status. Both methods get their context through eot keyed by
 * tranName and run a single query. On a query failure they log the error and return null, and they
 * dispose the context only when no transaction name was supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
  internal partial class TafsilPersistenceRepository
  {





    public async Task<IEnumerable<TafsilBusiness>> GetAllByTafsilLevelAsync(Guid tfGuid, string tranName = "")
    {
      // The context is acquired outside the try, so a failure here reaches the caller instead of
      // being logged and turned into null.
      var _dataContext = (Acc_ModelContext)await eot.GetContextAsync(tranName, nameof(GetAllByTafsilLevelAsync)) ;
       
      // The monitor is declared in the method scope after the context, so it is disposed after the
      // finally block and its timing covers both the query and any context disposal.
      using var watcher_jm = new JaegerMonitor(nameof(GetAllByTafsilLevelAsync));
      try
      {

        // The projection runs in the database, and only ChangeStatus and ContextGuid come from
        // outside the row. A group with no rows yields an empty list, which differs from the null
        // returned on error.
        return await _dataContext.Tafsil.Where(x => x.TafsilGroupGuid == tfGuid).Select(u => new TafsilBusinessWithEmptyConstructor()
        {
          ChangeStatus = EntityChangeSt.RaiseChange,//باید دوباره به جدول ارسال بشود
          ContextGuid = ContextGuid,

          Status = u.Status,
          Guid = u.Guid,
          DeliveryMessage = u.DeliveryMessage,
          DeliveryShortMessage = u.DeliveryShortMessage,
          Account = u.Account,
          Code = u.Code,
          DateM = u.DateM,
          DeliveryDate = u.DeliveryDate,
          DeliveryId = u.DeliveryId,
          Description = u.Description,
          HType = u.HType,
          HostRefrenced = u.HostRefrenced,
          Modified = u.Modified,
          Name = u.Name,
          SerializedData = u.SerializedData,
          ServerStatus = u.ServerStatus,
          System = u.System,
          TafsilGroupGuid = u.TafsilGroupGuid
        }).ToListAsync();

      }

      catch (Exception e)
      {
        WebErrorLog.ErrorLogInstance.StartLog(e, LogCategoryStatic.Requested_Handler_Not_Found, nameof(GetAllByTafsilLevelAsync));
        return null;
      }
      finally
      {
        // With a non-empty tranName the context is left open, so its disposal falls to whatever
        // manages that name outside these methods.
        if (string.IsNullOrEmpty(tranName))
        {
          await _dataContext.DisposeAsync();
        }

      }
    }

    public async Task<TafsilBusiness> GetByCodeAsync(long tafsilCode, string tranName = "")
    {
      var _dataContext = (Acc_ModelContext)await eot.GetContextAsync(tranName, nameof(GetByCodeAsync));
      using var watcher_jm = new JaegerMonitor(nameof(GetByCodeAsync));
      try
      {

        // No ordering is applied, so if several rows share the code, the database decides which
        // one is returned.
        return await _dataContext.Tafsil.Where(x => x.Code == tafsilCode).Select(u => new TafsilBusinessWithEmptyConstructor()
        {
          ChangeStatus = EntityChangeSt.RaiseChange,//باید دوباره به جدول ارسال بشود
          ContextGuid = ContextGuid,
          Status = u.Status,
          Guid = u.Guid,
          DeliveryMessage = u.DeliveryMessage,
          DeliveryShortMessage = u.DeliveryShortMessage,
          Account = u.Account,
          Code = u.Code,
          DateM = u.DateM,
          DeliveryDate = u.DeliveryDate,
          DeliveryId = u.DeliveryId,
          Description = u.Description,
          HType = u.HType,
          HostRefrenced = u.HostRefrenced,
          Modified = u.Modified,
          Name = u.Name,
          SerializedData = u.SerializedData,
          ServerStatus = u.ServerStatus,
          System = u.System,
          TafsilGroupGuid = u.TafsilGroupGuid

        }).FirstOrDefaultAsync();

      }

      catch (Exception e)
      {
        WebErrorLog.ErrorLogInstance.StartLog(e, LogCategoryStatic.Requested_Handler_Not_Found, nameof(GetByCodeAsync));

        // A null here cannot be told apart from a code that matched no row.
        return null;
      }
      finally
      {
        // This follows the same rule as the group query: only a context fetched without a
        // transaction name is disposed here.
        if (string.IsNullOrEmpty(tranName))
        {
          await _dataContext.DisposeAsync();
        }
      }
    }

  }
}
