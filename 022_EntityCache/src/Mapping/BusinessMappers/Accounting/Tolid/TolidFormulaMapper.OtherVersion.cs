/*
 * Copies one TolidFormulaBusiness onto a new or supplied one. Header fields are copied first, then
 * the Mavad, Hazine and Export lists are added under EnSystem.Current, skipping any list that is
 * missing or empty. List mapping goes through MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Extensions;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid;

public class TolidFormulaMapper : IItemAsyncMapper<TolidFormulaBusiness, TolidFormulaBusiness>
{
    /// <summary>
    /// Shared instance; the mapper holds no instance state.
    /// </summary>
    public static TolidFormulaMapper Instance { get; private set; } = new();
    /// <summary>
    /// Both the Mavad and Export lists are fetched from the source before anything is added. The
    /// two list adds pass detached: true along with the transaction name and token.
    /// </summary>
    public async Task<TolidFormulaBusiness> MapAsync(string contextGuid, TolidFormulaBusiness source, TolidFormulaBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source gives null and leaves a caller-supplied destination unchanged.
            if (source == null)
                return destination = null;
            destination ??= new TolidFormulaBusiness(contextGuid);

            destination.DateM = source.DateM;
            destination.Title = source.Title;
            destination.Description = source.Description;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ContextGuid = contextGuid;


            var resultAvard = await source.GetMavadListAsync(EnSystem.Current, tranName, token);
            var resultExport = await source.GetExportListAsync(EnSystem.Current, tranName, token);
            IReadOnlyList<IBaseHazineBusiness> hazine = source.HazineList;
            // The ?. chain compared with == true treats a null result, a null ListKala and an
            // empty list alike as nothing to add.
            if (resultAvard?.ListKala?.Any() == true)
                await destination.AddMavadListAsync(EnSystem.Current, resultAvard.ListKala, detached: true, tranName: tranName, token: token);
            // AddHazineListAsync receives default as its last argument rather than the caller's
            // token.
            if(hazine?.Any() ==true)
                await destination.AddHazineListAsync(hazine, EnSystem.Current, default);
            if(resultExport?.ListKala?.Any() == true)
                await destination.AddExportListAsync(EnSystem.Current, resultExport.ListKala, detached: true, tranName: tranName, token: token);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        return destination;
    }

    public Task<List<TolidFormulaBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaBusiness> source, List<TolidFormulaBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
}
