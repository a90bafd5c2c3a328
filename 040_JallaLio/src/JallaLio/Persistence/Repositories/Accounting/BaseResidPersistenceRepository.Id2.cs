/*
 * Reads every receipt row with a given sequence number and maps each one to its business form. The
 * context comes from the transaction name and is disposed at the end only when that name is null
 * or empty; errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
  internal abstract partial class BaseResidPersistenceRepository
  {
    /// <summary>
    /// Every receipt with the sequence number ID2 (several can share one), as GetAsync(Id2) reads the first.
    /// </summary>
    public async Task<List<ResidBusiness>> GetResidsById2Async(long Id2, string tranName)
    {
      var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
      using var monitor = new JaegerMonitor();

      try
      {
        // All matching rows load in one query; when none match, the method returns an empty list.
        var entities = await c.Resid.Where(p => p.ID2 == Id2).ToListAsync();
        var result = new List<ResidBusiness>();
        // Each mapping is awaited before the next starts, so results keep the query's row order.
        foreach (var entity in entities)
          result.Add(await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, default));
        return result;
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
