/*
 * Converts scale weight readings between the stored entity Scale_ScaleWeight and the business
 * object Scale_ScaleWeightBusiness for a repository built on PersistenceRepository. One nested
 * mapper instance serves both directions: MapFromDatabase and MapToDatabase both return it, and
 * its list methods pass that same instance to the shared MapperUtilities helper. Both item
 * mappings copy the same properties by hand, so a new property must be added to both. After
 * Dispose, both mapping properties return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Core.Repository.Scale;
using EntityCache.Business.Scale;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using PacketParser.Mapping;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore;


namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    #region Base

    /// <summary>
    /// The constructor only forwards the ContextHolder to the base repository. The class adds the
    /// mapper wiring, two flags that are always true, and guarded disposal.
    /// </summary>
    internal class Scale_ScaleWeightPersistenceRepository : PersistenceRepository<Scale_ScaleWeightBusiness, Scale_ScaleWeight>, IScale_ScaleWeightRepository
    {

        #region Mapper

        /// <summary>
        /// The mapper has no fields, so one instance can back both direction properties and be
        /// reused across calls without carrying data from one call to the next.
        /// </summary>
        private mapper Mapper {get;set;}= new mapper();

        #region mapping

        #region MapFromDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_ScaleWeight , Scale_ScaleWeightBusiness> MapFromDatabase=> Mapper;
        #endregion

        #region MapToDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_ScaleWeightBusiness, Scale_ScaleWeight> MapToDatabase=> Mapper;
        #endregion

        #endregion

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public Scale_ScaleWeightPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set before anything else, so base.Dispose runs at most once, even if it
        /// throws. Any exception here is logged and swallowed, not passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper : IItemAsyncMapper<Scale_ScaleWeight , Scale_ScaleWeightBusiness>, IItemAsyncMapper<Scale_ScaleWeightBusiness, Scale_ScaleWeight>
            {
            #region Scale_ScaleWeight To Scale_ScaleWeightBusiness

            /// <summary>
            /// The work is synchronous and the result is wrapped in a completed task. Because the
            /// method is not async, an exception leaves the call itself instead of faulting the
            /// returned task.
            /// </summary>
            public Task<Scale_ScaleWeightBusiness> MapAsync(string contextGuid, Scale_ScaleWeight source, Scale_ScaleWeightBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
     

                    // A null source gives null even when a destination was supplied, so the
                    // caller's destination is not handed back in that case.
                    if (source == null)
{
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    
                    // A supplied destination has its properties overwritten in place and the same
                    // instance is returned. Otherwise a new business object is built around
                    // contextGuid.
                    if (destination == null)
                        destination = new Scale_ScaleWeightBusiness(contextGuid);
                    

destination.ScaleGuid = source.ScaleGuid;
destination.Date = source.Date;
destination.UnitPrice = source.UnitPrice;
destination.UnitPriceText = source.UnitPriceText;
destination.Weight = source.Weight;
destination.WeightText = source.WeightText;
destination.Totalprice = source.Totalprice;
destination.TotalPriceText = source.TotalPriceText;
destination.Guid = source.Guid;

                }
                catch(OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains either phrase, for example "Invalid
                    // operation. The connection is closed.", becomes a new
                    // OperationCanceledException. It is not logged and the original is not
                    // attached. Other exceptions are logged and rethrown with their stack intact.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion


            #region Scale_ScaleWeightBusiness to Scale_ScaleWeight

            public Task< Scale_ScaleWeight> MapAsync(string contextGuid, Scale_ScaleWeightBusiness source, Scale_ScaleWeight destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Unlike the opposite direction, the new entity is created without
                    // contextGuid.
                    if (destination == null)
                        destination = new Scale_ScaleWeight();


destination.ScaleGuid = source.ScaleGuid;
destination.Date = source.Date;
destination.UnitPrice = source.UnitPrice;
destination.UnitPriceText = source.UnitPriceText;
destination.Weight = source.Weight;
destination.WeightText = source.WeightText;
destination.Totalprice = source.Totalprice;
destination.TotalPriceText = source.TotalPriceText;
destination.Guid = source.Guid;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion

            
            #region list


            #region Scale_ScaleWeight To Scale_ScaleWeightBusiness

         

            /// <summary>
            /// Passes this mapper, together with contextGuid, destination and tranName, to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public  Task<List<Scale_ScaleWeightBusiness>> MapListAsync(string contextGuid, IEnumerable< Scale_ScaleWeight> source , List<Scale_ScaleWeightBusiness> destination = null, string tranName = "", CancellationToken token = default)
{
    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
}

        #endregion


            #region Scale_ScaleWeightBusiness to Scale_ScaleWeight

         

            public  Task<List<Scale_ScaleWeight>> MapListAsync(string contextGuid, IEnumerable< Scale_ScaleWeightBusiness> source , List< Scale_ScaleWeight> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion


            #endregion
        }
        #endregion

    }

    #endregion

}
