/*
 * Reads department category rows for one department from the Adv_ModelContext and converts them to
 * and from DepartmentCategoryBusiness objects. GetAllAsync builds a query filtered by department
 * and, when a status is given, by status too. It then runs the query and maps the rows through the
 * nested mapper. That mapper copies Guid, Status, Modified, DepartmentGuid and the three level
 * fields in both directions. Dispose releases the mapper once, which leaves both mapper properties
 * null.
 */
#region Using Directives

using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using Microsoft.EntityFrameworkCore;

using Serilog;

using System.Linq;
using Accdb = JallaLio.Entities.Advertise;

#endregion

namespace JallaLio.Persistence.Repositories.Advertise;

internal class DepartmentCategoryPersistenceRepository : PersistenceRepository<DepartmentCategoryBusiness, Accdb.DepartmentCategory>, IDepartmentCategoryRepository
{
    #region Properties

    public override bool HasStatus => true;
    public override bool HasModified => true;

    /// <summary>
    /// Kept in a settable property so that Dispose can release it; MapFromDatabase and
    /// MapToDatabase return whatever it holds.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    #endregion

    internal DepartmentCategoryPersistenceRepository(ContextHolder db) : base(db) { }


    #region Public Methods
    /// <summary>
    /// Returns every category row whose DepartmentGuid equals depGuid, optionally narrowed by
    /// status, mapped with this repository's ContextGuid.
    /// </summary>
    public async Task<IEnumerable<DepartmentCategoryBusiness>?> GetAllAsync(Guid depGuid, bool? status, string? tranName)
    {
        // A null or empty tranName yields a context that this method disposes itself in the
        // finally block.
        var dbContext = await this.dbContext.GetContextAsync(tranName);
        var entity = (Adv_ModelContext)dbContext;
        using var monitor = new JaegerMonitor();
        try
        {
            // The filter only builds a query here; nothing reaches the database until ToList
            // below.
            var per = entity.DepartmentCategories?.Where(q => q.DepartmentGuid == depGuid);
            // A null status keeps both active and inactive rows. For example, status false keeps
            // only rows whose Status is false.
            if (status != null)
            {
                per = per?.Where(q => q.Status == status);
            }

            // Runs the query; if the context exposes no DepartmentCategories set, null is passed
            // on to the list mapper.
            var depCatcateDbs = per?.ToList();
            return await this.MapFromDatabase.MapListAsync(this.ContextGuid, depCatcateDbs);
        }
        catch (Exception Err)
        {
            // Every failure here, cancellation included, is logged and then rethrown.
            Log.Error(Err, "");
            throw;
        }
        finally
        {
            // Disposed only when no transaction name was given; a named transaction's context
            // stays open after this call.
            if (string.IsNullOrEmpty(tranName))
                await entity.DisposeAsync();
        }
    }
    #endregion

    #region IDisposable

    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // The flag is set before base.Dispose, so repeat calls are no-ops even if the first
            // base.Dispose threw.
            if (IsDisposed == true)
                return;

            IsDisposed = true;
            this.Mapper = null;

            base.Dispose();
        }
        catch (Exception Err)
        {
            Log.Error(Err, "");
            throw;
        }
    }

    #endregion


    #region Mappers

    public override IItemAsyncMapper<Accdb.DepartmentCategory, DepartmentCategoryBusiness>? MapFromDatabase => this.Mapper;
    public override IItemAsyncMapper<DepartmentCategoryBusiness, Accdb.DepartmentCategory> MapToDatabase => this.Mapper;

    /// <summary>
    /// No synchronous mapper is offered, so reads must go through the async MapFromDatabase.
    /// </summary>
    public override IItemMapper<Accdb.DepartmentCategory, DepartmentCategoryBusiness>? MapFromDatabaseNoneAsync => null;

    private class mapper : IItemAsyncMapper<DepartmentCategoryBusiness, Accdb.DepartmentCategory>,
                   IItemAsyncMapper<Accdb.DepartmentCategory, DepartmentCategoryBusiness>
    {
        public Task<Accdb.DepartmentCategory?> MapAsync(string contextGuid, DepartmentCategoryBusiness? source, Accdb.DepartmentCategory? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null and discards any destination that was passed in.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Reusing a passed-in entity lets an existing row object be updated in place
                // instead of replaced.
                destination ??= new Accdb.DepartmentCategory();

                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.DepartmentGuid = source.DepartmentGuid;
                destination.FirstLevel = source.FirstLevel;
                destination.SecondLevel = source.SecondLevel;
                destination.ThirdLevel = source.ThirdLevel;

            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<DepartmentCategoryBusiness?> MapAsync(string contextGuid, Accdb.DepartmentCategory? source, DepartmentCategoryBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new DepartmentCategoryBusiness(contextGuid);
                // Set even on a reused destination, so the business object always carries the
                // context it was mapped in.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.DepartmentGuid = source.DepartmentGuid;
                destination.FirstLevel = source.FirstLevel;
                destination.SecondLevel = source.SecondLevel;
                destination.ThirdLevel = source.ThirdLevel;

            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Accdb.DepartmentCategory>?> MapListAsync(string contextGuid, IEnumerable<DepartmentCategoryBusiness>? source, List<Accdb.DepartmentCategory>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Both list overloads hand this mapper to MapperUtilities; the one used is chosen by the
        /// element type of source.
        /// </summary>
        public Task<List<DepartmentCategoryBusiness>?> MapListAsync(string contextGuid, IEnumerable<Accdb.DepartmentCategory>? source, List<DepartmentCategoryBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }



    #endregion
}
