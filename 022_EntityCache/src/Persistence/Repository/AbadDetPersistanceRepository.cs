/*
 * Stores and loads AbadDet records through the shared master repository base, converting between
 * the business object AbadDetBusiness and the database row AbadDet. A single nested mapper
 * instance serves both conversion directions, and the repository exposes it through the two
 * mapping properties the base class consumes. Each mapping copies the same nine fields, and only
 * the database-to-business direction also stamps the caller's context GUID. Disposal releases the
 * mapper before disposing the base, and errors in disposal or mapping are logged rather than
 * thrown.
 */
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class AbadDetPersistanceRepository : PersistenceMasterRepository<AbadDetBusiness, AbadDet>, IAbadDetRepository
    {
        private SQLiteAsyncConnection connectionAync;
     
        /// <summary>
        /// One object handles both directions; Dispose sets it to null, so both mapping properties
        /// return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public AbadDetPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
           base(asyncConnection, context)
        {
            connectionAync = asyncConnection;
        }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose runs, so a repeated call returns early even
                // if the first call failed partway; that failure is logged, not rethrown.
                if (this.IsDisposed)
                {
                    return;
                }

                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception err)
            {
                WebErrorLog.ErrorLogInstance.StartLog(err);
            }

        }

        /// <summary>
        /// Both properties return the same mapper instance, seen through its two interface
        /// implementations.
        /// </summary>
        public override IItemAsyncMapper<AbadDet, AbadDetBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<AbadDetBusiness, AbadDet> MapToDatabase => this.Mapper;


        private class mapper :
         IItemAsyncMapper<AbadDetBusiness, AbadDet>,
         IItemAsyncMapper<AbadDet, AbadDetBusiness>
        {
            public async Task<AbadDet> MapAsync(string contextGuid, AbadDetBusiness source, AbadDet destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was supplied; the caller's
                    // destination object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A supplied destination is updated in place; only when none is given is a new
                    // row created.
                    destination = destination ?? new AbadDet();
                    destination.X = source.X;
                    destination.Y = source.Y;
                    destination.Z = source.Z;
                    destination.Count = source.Count;
                    destination.ShapeType = source.ShapeType;
                    destination.ShapeInformation = source.ShapeInformation;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception err)
                {
                    // The error is swallowed, so the caller gets back the destination with
                    // whichever fields were copied before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(err);
                }

                return destination;
            }


            public async Task<AbadDetBusiness> MapAsync(string contextGuid, AbadDet source, AbadDetBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // Setting ContextGuid explicitly covers the case where an existing destination
                    // is reused, so it always carries the current context rather than an older
                    // one.
                    destination = destination ?? new AbadDetBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.X = source.X;
                    destination.Y = source.Y;
                    destination.Z = source.Z;
                    destination.Count = source.Count;
                    destination.ShapeType = source.ShapeType;
                    destination.ShapeInformation = source.ShapeInformation;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception err)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(err);
                }

                return destination;
            }

            public Task<List<AbadDet>> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness> source, List<AbadDet> destination, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Per-item work goes to MapperUtilities with this mapper; the overload chosen
                // there follows the element type of source.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<AbadDet> source, List<AbadDetBusiness> destination, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
