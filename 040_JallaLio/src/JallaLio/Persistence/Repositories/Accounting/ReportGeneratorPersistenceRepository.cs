/*
 * Stores report generator headers together with their detail rows, using a generic repository for
 * the headers and an injected detail repository for the rows. A read loads the header through the
 * base, then attaches the details fetched under the header's Guid. Removal deletes the details
 * before the header. Saving writes the header and then replaces its whole detail set, gathering
 * each step's outcome into one ReturnedSaveFuncInfo instead of throwing. A filtered query reads
 * the ReportGenerator table straight from the context and maps rows with a private two-way mapper,
 * the same one the base receives through the mapper properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using JallaLio.Persistence.Repository;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using System.Data;
using PacketParser.BusinessLayer;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories.Accounting;

internal class ReportGeneratorPersistenceRepository : PersistenceRepository<ReportGeneratorBusiness, ReportGenerator>,
    IReportGeneratorRepository
{
    #region properties

    /// <summary>
    /// This is fixed at true, and the mappers below do copy both Status and Modified.
    /// </summary>
    public override bool HasStatus
    {
        get
        {
            return true;
        }
    }

    public override bool HasModified
    {
        get
        {
            return true;
        }
    }


    /// <summary>
    /// This hides the base flag, so callers see the repository as disposed if either this class or
    /// the base has been disposed.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    private bool _isDisposed = false;
    private mapper Mapper { get; set; } = new();
    /// <summary>
    /// This class owns the detail repository: disposing this repository also disposes it.
    /// </summary>
    private ReportGeneratorDetPersistenceRepository _detailRepository;

    #endregion

    #region Methods

    public ReportGeneratorPersistenceRepository(ContextHolder db, ReportGeneratorDetPersistenceRepository detailRepository) : base(db)
    {
        _detailRepository = detailRepository;
    }


    /// <summary>
    /// Details are fetched only when the header exists, using the header's Guid as the parent key.
    /// A missing header returns null without calling the detail repository.
    /// </summary>
    public override async Task<ReportGeneratorBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        try
        {
            ReportGeneratorBusiness ret = await base.GetAsync(guid, token, tranName);
            if (ret is not null)
            {
                ret.DetList = await _detailRepository.GetAllAsync(guid, token, tranName);
            }

            return ret;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// This returns null, not an empty sequence, when there are no rows at all. The status filter
    /// is applied afterwards, in memory and lazily. For example, three inactive rows with status
    /// true give an empty sequence, while zero rows give null.
    /// </summary>
    public async Task<IEnumerable<ReportGeneratorBusiness>?> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
        try
        {
            var items = await GetAllAsync(token, tranName);
            if (items is null || !items.Any())
                return null;

            if (status is not null)
            {
                items = items?.Where(q => q.Status == status.Value);
            }

            return items;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Details are removed before the header, both under the same Guid. Each outcome is added to
    /// ret, and an exception is recorded there rather than thrown, so callers must inspect the
    /// returned info.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid,
        short tryCount,
        CancellationToken token,
        string tranName)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            ret.AddReturnedValue(await _detailRepository.RemoveAsync(guid, tryCount, token, tranName));
            ret.AddReturnedValue(await base.RemoveAsync(guid, tryCount, token, tranName));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Saving replaces the detail set: the header is written, every existing row under item.Guid is
    /// removed, and then item.DetList is written. Details left out of DetList are therefore
    /// deleted. An exception stops the remaining steps and is recorded in ret.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReportGeneratorBusiness item,
        short tryCount,
        CancellationToken token,
        string tranName)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            ret.AddReturnedValue(await base.SaveAsync(item, tryCount, token, tranName));
            ret.AddReturnedValue(await _detailRepository.RemoveAsync(item.Guid, tryCount, token, tranName));
            ret.AddReturnedValue(await _detailRepository.SaveAsync(item.DetList, item.Guid, tryCount, token, tranName));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Dispose sets its own flag first, so a repeat call returns early. It disposes the owned
    /// detail repository, clears the references and then disposes the base. Any error is logged and
    /// not rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            _detailRepository?.Dispose();
            _detailRepository = null;
            dbContext = null;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }


    public async Task<List<ReportGeneratorBusiness>> GetAllAsync(ReportGeneratorFilter filter,
        CancellationToken token,
        string tranName)
    {
        // The context is obtained before the try block so that the finally block can reach it.
        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var q = context.ReportGenerator.AsQueryable();

            // A null filter, or a null Type or Status inside it, leaves that criterion out, and
            // criteria that are set combine with AND. For example, a filter with Type set and
            // Status null filters by Type only.
            if (filter is not null)
            {
                if (filter.Type is not null)
                    q = q.Where(x => x.Type == filter.Type);
                if (filter.Status is not null)
                    q = q.Where(x => x.Status == filter.Status);
            }

            // The query runs while it is being mapped, inside the try block, so the context is
            // still open at that point. Unlike GetAsync, this path attaches no details.
            return await MapFromDatabase.MapListAsync(ContextGuid, q, null, tranName, token);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            // Only a context obtained with a null or empty tranName is disposed here. With a
            // transaction name, the context is left open.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }

    }

    #endregion

    #region Mappers

    private class mapper : IItemAsyncMapper<ReportGeneratorBusiness, ReportGenerator>,
        IItemAsyncMapper<ReportGenerator, ReportGeneratorBusiness>
    {
        public Task<ReportGenerator> MapAsync(string contextGuid,
            ReportGeneratorBusiness source,
            ReportGenerator destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task with a null result, and the caller's
                // destination is discarded.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination supplied by the caller is reused, so members not listed below keep
                // their values.
                destination ??= new ReportGenerator();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Rpt = source.Rpt;
                destination.Version = source.Version;
                destination.LastUpdate = source.LastUpdate;
                destination.Type = source.Type;
                destination.Document = source.Document;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination)!;
        }

        public Task<ReportGeneratorBusiness> MapAsync(string contextGuid,
            ReportGenerator source,
            ReportGeneratorBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // ContextGuid is assigned again below, so a destination supplied by the caller
                // also takes the current context.
                destination ??= new ReportGeneratorBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Rpt = source.Rpt;
                destination.Version = source.Version;
                destination.LastUpdate = source.LastUpdate;
                destination.Type = source.Type;
                destination.Document = source.Document;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination)!;
        }


        public Task<List<ReportGenerator>> MapListAsync(string contextGuid,
            IEnumerable<ReportGeneratorBusiness> source,
            List<ReportGenerator> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Each element is converted through this mapper's MapAsync by the list extension.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ReportGenerator> source,
            List<ReportGeneratorBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return source
                .MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }

    /// <summary>
    /// Both directions return the same stateless Mapper, and both become null once Dispose clears
    /// it.
    /// </summary>
    public override IItemAsyncMapper<ReportGenerator, ReportGeneratorBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<ReportGeneratorBusiness, ReportGenerator> MapToDatabase => Mapper;

    #endregion
}
