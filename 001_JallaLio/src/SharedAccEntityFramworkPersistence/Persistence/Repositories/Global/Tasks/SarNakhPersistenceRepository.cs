/*
 * Persists SarNakh records through the base repository, supplying a two-way mapper that copies the
 * record's fields. The mapper also turns MetaData between a SarNakhMetaData object and a JSON
 * string. The constructor builds location, numbers and cashier-relation repositories on the same
 * ContextHolder. Dispose releases them along with the mapper before releasing the base. HasStatus
 * and HasModified report true, matching the Status, StatusId and Modified fields the mapper
 * carries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks
{
    internal class SarNakhPersistenceRepository : PersistenceRepository<SarNakhBusiness, Entities.Global.Tasks.SarNakh>, ISarNakhRepository
    {
        /// <summary>
        /// Child repositories share this repository's ContextHolder; each is created in the
        /// constructor and disposed and cleared in Dispose.
        /// </summary>
        SarNakhLocationPersistenceRepository _sarNakhLocation;
        SarNakhNumbersPersistenceRepository _sarNakhNumbers;
        SarNakhCashierRelationPersistenceRepository _cashierSarNakh;
        public bool IsDisposed { get; private set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #region Encapsulation
        public override IItemAsyncMapper<Entities.Global.Tasks.SarNakh, SarNakhBusiness> MapFromDatabase
        { get { return Mapper; } }
        public override IItemAsyncMapper<SarNakhBusiness, Entities.Global.Tasks.SarNakh> MapToDatabase { get { return Mapper; } }
        /// <summary>
        /// One instance serves both map properties; Dispose sets it to null, after which both
        /// properties return null.
        /// </summary>
        private mapper Mapper { set; get; } = new mapper();

        private class mapper :
            IItemAsyncMapper<SarNakhBusiness, Entities.Global.Tasks.SarNakh>,
            IItemAsyncMapper<Entities.Global.Tasks.SarNakh, SarNakhBusiness>
        {
            /// <summary>
            /// Business to entity: a null source yields a completed task holding null. Otherwise
            /// fields are copied onto the given or a new entity, and MetaData is written as JSON
            /// via Json.ToStringJson. The work runs inside a JaegerMonitor scope, and errors are
            /// logged and rethrown.
            /// </summary>
            public Task<Entities.Global.Tasks.SarNakh> MapAsync(string contextGuid, SarNakhBusiness source, Entities.Global.Tasks.SarNakh destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null) destination = new Entities.Global.Tasks.SarNakh();
                        destination.Guid = source.Guid;
                        destination.Company = source.Company;
                        destination.FullName = source.FullName;
                        destination.CreatorCashier = source.CreatorCashier;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.StatusId = source.StatusId;
                        destination.Description = source.Description;
                        // The entity stores MetaData as a string; the reverse mapping reads it
                        // back with Json.FromJson<SarNakhMetaData>.
                        destination.MetaData = Json.ToStringJson(source.MetaData);

                        return Task.FromResult(destination);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); throw; }
                }
            }
            /// <summary>
            /// Entity to business: a new SarNakhBusiness is built for contextGuid when no
            /// destination is given. ContextGuid is set again, so a passed-in destination is also
            /// bound to that context. The same null rule, monitor scope and log-then-rethrow
            /// handling apply.
            /// </summary>
            public Task<SarNakhBusiness> MapAsync(string contextGuid, Entities.Global.Tasks.SarNakh source, SarNakhBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    {
                        try
                        {
                            if (source == null)
                            {
                                destination = null;
                                return Task.FromResult(destination);
                            }
                            if (destination == null) destination = new SarNakhBusiness(contextGuid);
                            destination.ContextGuid = contextGuid;
                            destination.Guid = source.Guid;
                            destination.Company = source.Company;
                            destination.FullName = source.FullName;
                            destination.CreatorCashier = source.CreatorCashier;
                            destination.Status = source.Status;
                            destination.Modified = source.Modified;
                            destination.StatusId = source.StatusId;
                            destination.Description = source.Description;
                            destination.MetaData = Json.FromJson<SarNakhMetaData>(source.MetaData);
                            return Task.FromResult(destination);
                        }
                        catch (Exception ex)
                        { Log.Error(ex, ""); throw; }
                    }
                }
            }

            /// <summary>
            /// List forms delegate to MapperUtilities.MapListAsync with this mapper, the source and
            /// an optional destination list.
            /// </summary>
            public Task<List<Entities.Global.Tasks.SarNakh>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source, List<Entities.Global.Tasks.SarNakh> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<SarNakhBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Global.Tasks.SarNakh> source, List<SarNakhBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion

        /// <summary>
        /// The three child repositories are built in order. If one constructor throws, the error is
        /// only logged, and that field and any after it stay null, which Dispose handles through
        /// its null-conditional calls.
        /// </summary>
        public SarNakhPersistenceRepository(ContextHolder db) : base(db)
        {
            try
            {
                _sarNakhLocation = new SarNakhLocationPersistenceRepository(db);
                _sarNakhNumbers = new SarNakhNumbersPersistenceRepository(db);
                _cashierSarNakh = new SarNakhCashierRelationPersistenceRepository(db);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Runs once, guarded by IsDisposed set at the start. Each child is disposed and then
        /// cleared before base.Dispose. Any exception is logged and swallowed, so a failure in one
        /// child skips the remaining steps, including base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                _sarNakhLocation?.Dispose();
                _sarNakhLocation = null;
                _sarNakhNumbers?.Dispose();
                _sarNakhNumbers = null;
                _cashierSarNakh?.Dispose();
                _cashierSarNakh = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
