/*
 * Adds lookups to the Resid repository: fetching one Resid by its order Guid or reception Guid,
 * and gathering the non-empty text values of six columns across all rows into one suggestion list.
 * Like the other queries, each method takes its context from dbContext by transaction name. It
 * disposes that context only when the name is null or empty.
 */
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
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
  partial class BaseResidPersistenceRepository
  {
    public async Task<ResidBusiness> GetByOrderGuidAsync(Guid guid, CancellationToken token, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
      using var monitor = new JaegerMonitor();

      try
      {
        // When several rows share the Guid, only the first one the database returns is mapped.
        // When nothing matches, null is returned without calling the mapper.
        var entity = await c.Resid.FirstOrDefaultAsync(x => x.OrderGuid == guid, token);
        if (entity == null)
        {
          return null;
        }
        return await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token);
      }
      catch (Exception dbEx)
      {
        Log.Error(dbEx, "");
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

    public async Task<ResidBusiness> GetByReceptionGuidAsync(Guid guid, CancellationToken token, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
      using var monitor = new JaegerMonitor();

      try
      {
        // Same lookup as GetByOrderGuidAsync, matched on ReceptionGuid instead.
        var entity = await c.Resid.FirstOrDefaultAsync(x => x.ReceptionGuid == guid, token);
        if (entity == null)
        {
          return null;
        }
        return await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token);
      }
      catch (Exception dbEx)
      {
        Log.Error(dbEx, "");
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

    public async Task<List<String>> GetSuggestionListAsync(CancellationToken token, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

      try
      {
        var entity = c.Resid;
        // An empty Resid table returns null, not an empty list, so callers must check for null.
        if (entity == null || !entity.Any())
        {
          return null;
        }

        var ret = new List<string>();
        // Each local name differs from the column it reads: fromProblems holds PrdModel,
        // fromDescription PrdColor, fromRepairType PrdSerial, fromReference Problems, fromActions
        // Darkhast and fromCommands Reserve.
        var fromProblems = entity.Select(q => q.PrdModel)?.Where(q => !string.IsNullOrEmpty(q));
        var fromDescription = entity.Select(q => q.PrdColor)?.Where(q => !string.IsNullOrEmpty(q));
        var fromRepairType = entity.Select(q => q.PrdSerial)?.Where(q => !string.IsNullOrEmpty(q));
        var fromReference = entity.Select(q => q.Problems)?.Where(q => !string.IsNullOrEmpty(q));
        var fromActions = entity.Select(q => q.Darkhast)?.Where(q => !string.IsNullOrEmpty(q));
        var fromCommands = entity.Select(q => q.Reserve)?.Where(q => !string.IsNullOrEmpty(q));

        // Values are appended in that column order, null or empty ones are dropped, and duplicates
        // are kept. For example, two rows with PrdModel "X1" and one Problems value "noise" give
        // ["X1", "X1", "noise"].
        if (fromProblems != null && fromProblems.Any())
        {
          ret.AddRange(fromProblems);
        }

        if (fromDescription != null && fromDescription.Any())
        {
          ret.AddRange(fromDescription);
        }

        if (fromRepairType != null && fromRepairType.Any())
        {
          ret.AddRange(fromRepairType);
        }

        if (fromReference != null && fromReference.Any())
        {
          ret.AddRange(fromReference);
        }

        if (fromActions != null && fromActions.Any())
        {
          ret.AddRange(fromActions);
        }

        if (fromCommands != null && fromCommands.Any())
        {
          ret.AddRange(fromCommands);
        }

        return ret;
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
  }
}
