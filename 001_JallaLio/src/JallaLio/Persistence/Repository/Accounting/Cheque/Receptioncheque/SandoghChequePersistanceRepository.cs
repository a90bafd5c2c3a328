/*
 * Stores SandoghChequeBusiness objects as SandoghCheque database entities, leaving persistence to
 * the PersistenceRepository base and supplying a nested mapper that converts in both directions.
 * The same mapper instance is exposed to the base through both async mapping overrides, while the
 * synchronous mapping property throws. Mapping copies only Guid, Modified and UserGuid, and the
 * business side also receives the caller's context guid. Dispose runs its body once, and
 * exceptions from disposal or mapping are logged instead of rethrown.
 */
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository.Accounting.Cheque.Receptioncheque
{
    internal class SandoghChequePersistanceRepository : PersistenceRepository<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>, ISandoghChequeRepository
    {
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, so MapFromDatabase
        /// and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal SandoghChequePersistanceRepository(string connection, ContextHolder db) : base(db) { }
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // Later calls return here, so the mapper is cleared and base.Dispose runs at most
                // once.
                if (IsDisposed)
                    return;
                // The flag is set before base.Dispose, so if the base throws, the exception is
                // logged and the object still counts as disposed, with no second attempt.
                IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both this property and MapToDatabase return the same mapper, each typed as the interface
        /// for its own direction.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque> MapToDatabase => Mapper;
        /// <summary>
        /// There is no synchronous mapping; reading this property throws NotSupportedException.
        /// </summary>
        public override PacketParser.Mapping.IItemMapper<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        #region " ** MAPPING ** "

        /// <summary>
        /// Both directions use explicit interface implementations, so a caller must hold the mapper
        /// through the matching interface type to pick one.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>, PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness>
        {
            async Task<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque> PacketParser.Mapping.IItemAsyncMapper<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>.MapAsync(string contextGuid, SandoghChequeBusiness source, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque destination, string tranName, System.Threading.CancellationToken token)
            {
                // The monitor is disposed when the using block ends, including on the early null
                // return.
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields null even when a destination object was passed in.
                        if (source == null)
                        {
                            destination = null;
                            return (destination);
                        }

                        // A passed-in destination is updated in place, and any of its fields not
                        // copied below keep their values.
                        if (destination == null)
                            destination = new JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.UserGuid = source.UserGuid;

                    }
                    catch (Exception ex)
                    {
                        // After a failure the destination is still returned, possibly half filled,
                        // for example with Guid set but Modified not yet copied.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                    return (destination);
                }
            }

            async Task<SandoghChequeBusiness> PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness>.MapAsync(string contextGuid, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque source, SandoghChequeBusiness destination, string tranName, System.Threading.CancellationToken token)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return (destination);
                        }

                        // A new object gets contextGuid through its constructor, and the next line
                        // also sets it, so a reused destination is given the current context too.
                        if (destination == null)
                            destination = new SandoghChequeBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.UserGuid = source.UserGuid;

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                    return (destination);
                }
            }

            Task<List<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>> PacketParser.Mapping.IItemAsyncMapper<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>.MapListAsync(string contextGuid, IEnumerable<SandoghChequeBusiness> source, List<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque> destination, string tranName, System.Threading.CancellationToken token)
            {
                // Each item is mapped by passing this mapper to MapperUtilities, so list mapping
                // uses the same field copying as the single-item method above.
                return PacketParser.Mapping.MapperUtilities.MapListAsync<SandoghChequeBusiness, JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque>(source, contextGuid, this, destination, tranName);
            }

            Task<List<SandoghChequeBusiness>> PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness>.MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque> source, List<SandoghChequeBusiness> destination, string tranName, System.Threading.CancellationToken token)
            {
                // The reverse list direction works the same way, giving each business item the
                // contextGuid passed in here.
                return PacketParser.Mapping.MapperUtilities.MapListAsync<JallaLio.Entities.Accounting.Cheque.Receptioncheque.SandoghCheque, SandoghChequeBusiness>(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
    }
}
