/*
 * Converts cheque view records between the business type ViewCheckShBusiness and the stored
 * ViewCheckSh row for a SQLite-backed sync repository. The repository gives the base class one
 * private mapper instance for both directions and drops it on disposal. Each single-item map
 * copies fields one by one into a supplied or new object, logs any exception and still returns
 * whatever it has built. The list maps pass the whole sequence and this same mapper to a shared
 * utility. Mapping into business objects also stamps the context guid and marks the result as
 * unchanged.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque.Pardakhtcheque;
using EntityCache.Core.Repository;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal partial class ViewCheckShPersistenceRepository : PersistenceSyncRepository<ViewCheckShBusiness, ViewCheckSh>, IViewCheckShRepository
    {
        public ViewCheckShPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Both flags report true for this entity, and the mapper below copies the Status and
        /// Modified fields in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        #region Disposing
        /// <summary>
        /// IsDisposed is set before any teardown, so a repeated call returns at once even if the
        /// first call threw inside base.Dispose. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Clearing the mapper means MapFromDatabase and MapToDatabase return null after
                // disposal.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        #region Methods
        #region Mapping
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Both properties return the same object, which implements both mapping interfaces. Which
        /// overload runs is chosen by the source and destination types.
        /// </summary>
        public override IItemAsyncMapper<ViewCheckSh, ViewCheckShBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ViewCheckShBusiness, ViewCheckSh> MapToDatabase => Mapper;
        #endregion
        #endregion

        #region Helper Classes
        private class mapper : IItemAsyncMapper<ViewCheckShBusiness, ViewCheckSh>, IItemAsyncMapper<ViewCheckSh, ViewCheckShBusiness>
        {
            /// <summary>
            /// This method has no await, so its task completes synchronously.
            /// </summary>
            public async Task<ViewCheckSh> MapAsync(string contextGuid, ViewCheckShBusiness source, ViewCheckSh destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // A null source yields null even when a destination was passed in, and that
                // destination is left untouched.
                if (source == null) return destination = null;
                try
                {
                    if (destination == null)
                        destination = new ViewCheckSh();
                    #region Execute
                    // The copy covers the stored columns only. No change-tracking state goes into
                    // the database row.
                    destination.Guid = source.Guid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.DateSarresid = source.DateSarresid;
                    destination.BankName = source.BankName;
                    destination.ST = source.ST;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.IDSanad = source.IDSanad;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    #endregion
                }
                catch (Exception ex)
                {
                    // If a property throws, the fields assigned before it keep their new values
                    // and the partly filled destination is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// This is the database-to-business direction. It follows the same null, create and log
            /// rules as the method above.
            /// </summary>
            public async Task<ViewCheckShBusiness> MapAsync(string contextGuid, ViewCheckSh source, ViewCheckShBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null) return destination = null;
                try
                {
                    // A new business object gets the context guid through its constructor, and it
                    // is assigned again below so that a supplied destination carries it too.
                    if (destination == null)
                        destination = new ViewCheckShBusiness(contextGuid);
                    #region Execute
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.BankName = source.BankName;
                    // DateSarresid and ST are read from DateSarresidM and ChequeStatus; the stored
                    // state is the Status column, so ChequeStatus takes it too.
                    destination.ChequeStatus = source.Status;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.IDSanad = source.IDSanad;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // A record just read from the database holds no pending edits. Marking it None
                    // keeps freshly loaded objects from being treated as changed.
                    destination.ChangeStatus = EntityChangeSt.None;

                    #endregion
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
            public Task<List<ViewCheckSh>> MapListAsync(string contextGuid, IEnumerable<ViewCheckShBusiness> source, List<ViewCheckSh> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The shared utility receives this mapper, so each element follows the single-item
                // rules above, including null handling and logging.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ViewCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckSh> source, List<ViewCheckShBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion

    }
}
