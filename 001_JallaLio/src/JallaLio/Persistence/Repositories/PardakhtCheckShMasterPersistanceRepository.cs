/*
 * Defines the shared persistence layer for PardakhtCheckSh rows that belong to a master record. A
 * single nested mapper converts between PardakhtCheckShBusiness objects and PardakhtCheckSh
 * database entities in both directions, and the inherited master repository reaches it through
 * MapToDatabase and MapFromDatabase. Single-row lookup and report queries are left abstract for
 * subclasses, while report refresh is delegated to ChequeShReport. Saving first checks each item
 * against its stored copy with GetAsync, stamps it, and only then hands the batch to the base
 * save. Dispose clears the mapper, so both mapping properties return null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;
using JallaLio.Entities.Details;

namespace JallaLio.Persistence.Repositories
{
    internal abstract class PardakhtCheckShMasterPersistanceRepository :
        PersistenceMasterRepository<PardakhtCheckShBusiness, PardakhtCheckSh>, IPardakhtCheckShRepository
    {
        #region Mapping

        /// <summary>
        /// Shared instance serving both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Implements both IItemAsyncMapper directions in one class with no fields, so
        /// MapToDatabase and MapFromDatabase can hand out the same object.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh>, IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness>
        {
            #region Implementation of IMapper

            /// <summary>
            /// Builds or fills the database entity from the business object; a null source yields
            /// null, and a supplied destination is overwritten in place rather than replaced. The
            /// only awaited step is the short description lookup, which receives the token and
            /// transaction name.
            /// </summary>
            public async Task<PardakhtCheckSh> MapAsync(string contextGuid, PardakhtCheckShBusiness source, PardakhtCheckSh destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var _monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtCheckSh();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    // A null RowDesc is stored as an empty string; the reverse mapping copies
                    // Description back unchanged.
                    destination.Description = source.RowDesc ?? "";
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                    destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                    destination.ShortDescription = await source.GetShortDescriptionAsync(EnSystem.Sherkat, token, tranName).ConfigureAwait(false);
                    destination.ServerStatus = source.ServerStatus;
                    destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                    destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SayadiName = source.SayadiName;
                    destination.SayadiIdentity = source.SayadiIdentity;
                    destination.SayadiNationalCode = PacketParser.Utilities.ParseToLong(source.SayadiNationalCode);
                    // MetaData is serialized with ToString(false), or stored as empty text when
                    // absent; the reverse MapAsync reads it back with FromJson.
                    destination.MetaData = source.MetaData?.ToString(false) ?? "";
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.Ordinal = source.Ordinal;
                    // DateUtc is derived from DateSaresid: a value of Kind Local or Unspecified is
                    // converted as local time, while one already of Kind Utc is kept as is.
                    destination.DateUtc = destination.DateSaresid.ToUniversalTime();
                }
                catch (OperationCanceledException)
                {
                    // Genuine cancellations pass through untouched and are not logged.
                    throw;
                }
                catch (Exception _exc)
                {
                    // Exceptions whose message contains either of these texts are reported as a
                    // new OperationCanceledException without logging; all others are logged and
                    // rethrown with their original stack.
                    if (_exc.Message.Contains("Operation cancelled by user.") ||
                        _exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(_exc);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Rebuilds the business object from a stored entity and sets ContextGuid even when a
            /// destination is passed in, so a reused object takes the caller's context.
            /// </summary>
            public async Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, PardakhtCheckSh source, PardakhtCheckShBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var _monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PardakhtCheckShBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSaresid = source.DateSaresid;
                    destination.RowDesc = source.Description;
                    destination.Number = source.Number;
                    // Price goes through a setter method tied to EnSystem.Sherkat instead of plain
                    // assignment, as Ordinal does further down.
                    destination.SetPrice(EnSystem.Sherkat, source.Price);
                    destination.Status = source.Status;
                    destination.BankTafsilGuid = source.BankTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.Aval2re = source.Aval2re;
                    // When Aval2re is true both A2re guids must hold values, since .Value on an
                    // empty nullable throws InvalidOperationException, which the catch below logs
                    // and rethrows; when false the destination keeps whatever those fields already
                    // held.
                    if (source.Aval2re)
                    {
                        destination.A2re_TafsilGuid = source.A2re_TafsilGuid.Value;
                        destination.A2re_MoeinGuid = source.A2re_MoeinGuid.Value;
                    }
                    destination.ServerStatus = source.ServerStatus;
                    // Nullable columns collapse to defaults here: Guid.Empty for the two debit
                    // guids and 0 for SanadNo.
                    destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid ?? Guid.Empty;
                    destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid ?? Guid.Empty;
                    destination.SanadNo = source.SanadNo ?? 0;
                    destination.SayadiName = source.SayadiName;
                    destination.SayadiIdentity = source.SayadiIdentity;
                    destination.SayadiNationalCode = source.SayadiNationalCode.ToString();
                    destination.MetaData = source.MetaData.FromJson<PardakhtChequeShMetaData>();
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.SetOrdinal(EnSystem.Sherkat, source.Ordinal);
                    // Marks the freshly mapped object as unchanged, so it starts out matching the
                    // stored row.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    // DateUtc is copied as stored rather than recomputed from DateSaresid.
                    destination.DateUtc = source.DateUtc;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception _exc)
                {
                    if (_exc.Message.Contains("Operation cancelled by user.") ||
                        _exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(_exc);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Both list overloads hand the sequence to the MapListAsync extension together with
            /// this mapper and the transaction name.
            /// </summary>
            public async Task<List<PardakhtCheckSh>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckShBusiness> source,
                List<PardakhtCheckSh> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default) => await source.MapListAsync(contextGuid, this, destination, tranName).ConfigureAwait(false);

            public async Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckSh> source, List<PardakhtCheckShBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
                => await source.MapListAsync(contextGuid, this, destination, tranName).ConfigureAwait(false);

            #endregion
        }

        #endregion

        #region Properties

        private bool _isDisposed;
        /// <summary>
        /// Hides the base IsDisposed and reports true once either this class or the base has been
        /// disposed.
        /// </summary>
        public new bool IsDisposed { get => _isDisposed || base.IsDisposed; }
        #endregion Properties

        #region methods

        public PardakhtCheckShMasterPersistanceRepository(ContextHolder db) : base(db) {}

        #region Implementation of IRepository<PardakhtCheckShBusiness>

        /// <summary>
        /// Subclasses supply the single-row lookup; SaveAsync relies on it to compare each incoming
        /// item with its stored version.
        /// </summary>
        public abstract Task<PardakhtCheckShBusiness> GetAsync(Guid guid, System.Threading.CancellationToken token, string tranName);

        public abstract Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter, System.Threading.CancellationToken token, string tranName);

        /// <summary>
        /// Refreshes report data for one cheque by passing this repository's dbContext and the guid
        /// to ChequeShReport.UpdateAsync.
        /// </summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(System.Guid chequeGuid, System.Threading.CancellationToken token, string tranName = null) =>
            JallaLio.Persistence.Repositories.Accounting.Cheque.ChequeShReport.UpdateAsync(dbContext, chequeGuid, token, tranName);

        public abstract Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, System.Threading.CancellationToken token, string tranName);

        #endregion

        #region Implementation of IDisposable

        public override void Dispose()
        {
            try
            {
                // The flag makes Dispose idempotent: a second call returns before touching the
                // mapper or the base.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception _exc)
            {
                // Failures during disposal are logged and not rethrown.
                WebErrorLog.Instance.StartLog(_exc);
            }
        }

        #endregion

        /// <summary>
        /// Stamps every item before delegating to the base save and reports the outcome, including
        /// failures, through a ReturnedSaveFuncInfo instead of throwing.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckShBusiness> items, Guid masterGuid,
            System.Threading.CancellationToken token, string tranName)
        {
            var _res = new ReturnedSaveFuncInfo();
            try
            {
                // items is enumerated by Any, by this loop and again by the base save, so it must
                // yield the same objects each time for the stamps below to reach the database.
                if (items?.Any() == true)
                    foreach (var _itm in items)
                    {
                        // Each item costs one GetAsync round trip; a null result passes the
                        // MetaData check.
                        var dbTaiish = await GetAsync(_itm.Guid, token, tranName).ConfigureAwait(false);
                        // Dropping MetaData from an already stored row is refused: the exception
                        // jumps to the catch, so nothing in the batch reaches base.SaveAsync,
                        // including items checked earlier.
                        if (dbTaiish?.MetaData != null && _itm.MetaData == null)
                            throw new Exception("metaData for aghsatM is removed!");

                        // ServerStatus and Modified are set on the caller's objects, so the caller
                        // sees these changes even if the save later fails.
                        _itm.ServerStatus = ServerStatusForClient.Sended;
                        _itm.Modified = DateTime.Now;
                    }

                _res.AddReturnedValue(await base.SaveAsync(items, masterGuid, token, tranName).ConfigureAwait(false), ReturnedState.Succeeded);
            }
            catch (Exception _exc)
            {
                WebErrorLog.Instance.StartLog(_exc);
                // The exception is recorded in the result with an empty message, so callers
                // inspect the returned value rather than catching.
                _res.AddReturnedValue(_exc, "");
            }
            return _res;
        }

        /// <summary>
        /// Both mapping properties expose the same Mapper instance, which is null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        public override IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase
        {
            get => Mapper;
        }

        #endregion methods
    }
}
