/*
 * Converts between TafsilSelectedDetListBusiness objects and TafsilSelectedDetails records, and
 * hands that converter to the base PersistenceMasterRepository through the MapToDatabase and
 * MapFromDatabase overrides. One nested mapper instance handles both directions and both list
 * forms. Dispose clears that shared instance, so both mapping properties return null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;

using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using PacketParser.Entities;
using JallaLio.Entities.Accounting;
using System.Threading;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting;

internal class TafsilSelectedDetListPersistenceRepository : PersistenceMasterRepository<TafsilSelectedDetListBusiness,TafsilSelectedDetails>, ITafsilSelectedDetListRepository , IPersistenceMasterRepository<TafsilSelectedDetListBusiness>
{
	#region Mapper

	/// <summary>
	/// The one converter behind both mapping properties; Dispose sets it to null.
	/// </summary>
	private mapper Mapper { get; set; } = new();

    class mapper : IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetails>, IItemAsyncMapper<TafsilSelectedDetails, TafsilSelectedDetListBusiness>
    {
        #region ToSource

        /// <summary>
        /// A null source returns null even when a destination was passed; otherwise the destination
        /// (or a new record) gets six fields copied and is wrapped in a completed task.
        /// </summary>
        public Task<TafsilSelectedDetails> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source,
            TafsilSelectedDetails destination, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination supplied by the caller is filled in place rather than replaced.
                destination ??= new TafsilSelectedDetails();

                //Guid
                destination.Guid = source.Guid;

                // Modified
                destination.Modified = source.Modified;
                
                //HGuid
                destination.HGuid = source.HGuid;

                // HType
                destination.HType = source.HType;
                
                // MasterGuid
                destination.MasterGuid = source.MasterGuid;

                // Description
                destination.Description = source.Description;
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                // The bare throw rethrows the logged exception with its original stack trace.
                throw;
            }

            return Task.FromResult(destination);
        }

        #endregion ToSource

        #region ToDestination

        /// <summary>
        /// A null source returns null. HGuid goes through SetHGuidAsync, tagged
        /// EnSystem.Persistence, rather than plain assignment, and that call is awaited before the
        /// remaining fields are copied.
        /// </summary>
        public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, TafsilSelectedDetails source,
            TafsilSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new TafsilSelectedDetListBusiness(contextGuid);
                
                // Assigned even when the caller supplied the destination, so a reused object takes
                // on the new context.
                destination.ContextGuid = contextGuid;

                // Guid
                destination.Guid = source.Guid;

                // Modified
                destination.Modified = source.Modified;
                
                // HGuid
                await destination.SetHGuidAsync(source.HGuid, EnSystem.Persistence, token, tranName);

                // HType
                destination.HType = source.HType;
                
                // MasterGuid
                destination.MasterGuid = source.MasterGuid;

                // Description
                destination.Description = source.Description;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return destination;
        }

        #endregion ToDestination

        #region List


        public Task<List<TafsilSelectedDetails>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetListBusiness> source,
            List<TafsilSelectedDetails> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each item goes to this mapper's single-item MapAsync through MapperUtilities.
            return MapperUtilities.MapListAsync
            (
                source, contextGuid, this, destination, tranName,20
            );
        }


        public Task<List<TafsilSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetails> source,
            List<TafsilSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // This is the reverse list direction; each record is turned into a business object via
            // the awaited single-item overload.
            return MapperUtilities.MapListAsync
            (
                source, contextGuid, this, destination, tranName,20
            );
        }

        #endregion List
    }


    #endregion Mapper


    #region Constractor

    /// <summary>
    /// The ContextHolder goes straight to the base repository; this class adds no setup of its own.
    /// </summary>
    public TafsilSelectedDetListPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    #endregion Constractor

    #region private properties

    public bool IsDisposed { get; private set; }

    #endregion private properties
    
    #region Dispose

    public override void Dispose()
    {
        try
        {
            // The flag is set before cleanup, so a repeated call returns early even if the earlier
            // cleanup threw.
            if (IsDisposed)
                return;

	        IsDisposed = true;

	        Mapper = null;

	        base.Dispose();
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so Dispose never throws to its caller.
            Log.Error(ex,"");
        }

    }

    #endregion Dispose

    #region MapFromDatabase

    /// <summary>
    /// Returns the same instance as MapToDatabase, and null once the repository is disposed.
    /// </summary>
    public override IItemAsyncMapper<TafsilSelectedDetails, TafsilSelectedDetListBusiness>
        MapFromDatabase => Mapper;

    #endregion MapFromDatabase

    #region MapToDatabase

    public override IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetails>
        MapToDatabase => Mapper;

    #endregion MapToDatabase

}
