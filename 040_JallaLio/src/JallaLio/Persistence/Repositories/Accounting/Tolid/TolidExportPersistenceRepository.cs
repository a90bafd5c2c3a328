/*
 * Converts production export rows between the database entity TolidExport and the business object
 * TolidExportBusiness, in both directions. MapFromDatabase and MapToDatabase both return the same
 * nested mapper instance, and the base repository uses them to load and to save. Loading awaits
 * the business object's product setter with the accounting system. Saving reads the product back
 * with GetProductGuid and stamps Modified. List mapping hands each item back to this mapper
 * through MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Base;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using TolidExport = JallaLio.Entities.Accounting.Tolid.TolidExport;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidExportPersistenceRepository : PersistenceMasterRepository<TolidExportBusiness,
        TolidExport>, ITolidExportRepository
    {
        #region Constructor

        /// <summary>
        /// Only passes the context holder to the base repository. The mapper is created by its
        /// property initializer, not here.
        /// </summary>
        public TolidExportPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {

        }

        #endregion Constructor

        #region Dispose

        public override void Dispose()
        {
            try
            {
                // The flag makes a second Dispose call a no-op. It is set before cleanup, so a
                // failure in base.Dispose still leaves the repository marked as disposed.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // After this, both MapFromDatabase and MapToDatabase return null, so any mapping
                // through them must happen before disposal.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception e)
            {
                // Exceptions raised during disposal are logged and swallowed, never rethrown to
                // the caller.
                Log.Error(e, "");
            }
        }

        #endregion Dispose

        #region Mapper

        private mapper Mapper { get; set; } = new();

        public override IItemAsyncMapper<TolidExport, TolidExportBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TolidExportBusiness, TolidExport> MapToDatabase => Mapper;

        private class mapper :
            IItemAsyncMapper<TolidExport, TolidExportBusiness>,
            IItemAsyncMapper<TolidExportBusiness, TolidExport>
        {
            /// <summary>
            /// A null source yields null. Otherwise the given destination is overwritten field by
            /// field, or a new business object bound to contextGuid is created when none is passed.
            /// </summary>
            public async Task<TolidExportBusiness> MapAsync(string contextGuid, TolidExport source,
                TolidExportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new TolidExportBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    // Modified is copied from the stored record when loading; it is set to the
                    // time of mapping only when writing back to the database.
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // The product is set through an awaited setter that takes EnSystem.Acc, the
                    // token and the transaction name, rather than by plain assignment.
                    await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName);
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    // A null description becomes an empty string, so this mapper never hands the
                    // business layer a null Description.
                    destination.Description = source.Description ?? "";
                    destination.V2Guid = source.V2Guid;
                    destination.V2Price = source.V2Price;
                    destination.V2Qt = source.V2Qt;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.TolidFormulaIndex = source.TolidFormulaIndex;
                }
                catch (Exception e)
                {
                    // The error is logged and rethrown unchanged. A caller-supplied destination
                    // may already hold some copied fields at that point.
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// There is no awaited step, so the result is wrapped in Task.FromResult. In this
            /// direction contextGuid, tranName and token are accepted but not read.
            /// </summary>
            public Task<TolidExport> MapAsync(string contextGuid, TolidExportBusiness source,
                TolidExport destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TolidExport();

                    destination.Guid = source.Guid;
                    destination.Modified = DateTime.Now;
                    destination.MasterGuid = source.MasterGuid;
                    // GetProductGuid reads back the value that SetProductGuidAsync stored on load,
                    // giving a synchronous counterpart to it.
                    destination.ProductGuid = source.GetProductGuid();
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Description = source.Description ?? "";
                    destination.V2Guid = source.V2Guid;
                    destination.V2Price = source.V2Price;
                    destination.V2Qt = source.V2Qt;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.TolidFormulaIndex = source.TolidFormulaIndex;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<TolidExportBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidExport> source,
                List<TolidExportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cancellation token is not passed on. Only the source, context, this mapper,
                // the destination list and the transaction name reach MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TolidExport>> MapListAsync(string contextGuid, IEnumerable<TolidExportBusiness> source,
                List<TolidExport> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Mapper

    }

}
