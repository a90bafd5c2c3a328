/*
 * Supplies the base repository with a mapper between the HesabTypes entity and HesabTypeBusiness
 * and defines no queries of its own. The nested mapper copies only Guid, Name and Code in each
 * direction. It is created in the constructor and shared by both mapping properties until Dispose
 * sets it to null.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.Mapping;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class HesabTypePersistenceRepository : PersistenceRepository<HesabTypeBusiness, Entities.Accounting.HesabTypes>, IHesabTypeRepository
    {
        /// <summary>
        /// Both flags are false here, in line with the mapper, which carries neither a status nor a
        /// modified value.
        /// </summary>
        public override bool HasStatus => false;

        public override bool HasModified => false;

        public HesabTypePersistenceRepository(ContextHolder db) : base(db)
        {
            // Created here instead of by a field initializer; it must exist before either mapping
            // property is read.
            Mapper = new mapper();
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Guarded by IsDisposed so repeated calls do nothing; an exception during cleanup is
        /// logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // After this both MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        private mapper Mapper { get; set; }
        public override IItemAsyncMapper<Entities.Accounting.HesabTypes, HesabTypeBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<HesabTypeBusiness, Entities.Accounting.HesabTypes> MapToDatabase => Mapper;




        #region Mapper

        private class mapper : IItemAsyncMapper<HesabTypeBusiness, Entities.Accounting.HesabTypes>,
            IItemAsyncMapper<Entities.Accounting.HesabTypes, HesabTypeBusiness>
        {
            /// <summary>
            /// Fills destination from the business object, or a new entity if none was given; a
            /// supplied destination is changed in place. A null source returns null.
            /// </summary>
            public Task<Entities.Accounting.HesabTypes> MapAsync(string contextGuid, HesabTypeBusiness source,
                Entities.Accounting.HesabTypes? destination = null,
                string tranName = "",
                CancellationToken token = default)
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

                        destination ??= new();


                        destination.Guid = source.Guid;
                        destination.Name = source.Name;
                        // The cast narrows Code to short, so only values from -32768 to 32767 are
                        // stored unchanged.
                        destination.Code = (short)source.Code;
                    }
                    catch (OperationCanceledException oexp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(exp);
                        throw;
                    }
                    // Reached only when the try block finishes normally, since every catch path
                    // rethrows.
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Maps an entity to a business object; a null source yields null regardless of
            /// destination.
            /// </summary>
            public Task<HesabTypeBusiness> MapAsync(string contextGuid, Entities.Accounting.HesabTypes source,
                HesabTypeBusiness? destination = null,
                string tranName = "",
                CancellationToken token = default)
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

                        // A new object is built with contextGuid, and ContextGuid is assigned as
                        // well, so a reused destination is bound to the caller's context.
                        destination ??= new(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Name = source.Name;
                        destination.Code = source.Code;
                    }
                    catch (OperationCanceledException oexp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(exp);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Both list overloads map item by item through MapperUtilities.MapListAsync, using
            /// this mapper for each element.
            /// </summary>
            public Task<List<Entities.Accounting.HesabTypes>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source,
                List<Entities.Accounting.HesabTypes>? destination = null,
                string tranName = "",
                CancellationToken token = default)

                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.HesabTypes> source,
                List<HesabTypeBusiness>? destination = null,
                string tranName = "",
                CancellationToken token = default)

                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            #endregion Mapper
        }
    }
}
