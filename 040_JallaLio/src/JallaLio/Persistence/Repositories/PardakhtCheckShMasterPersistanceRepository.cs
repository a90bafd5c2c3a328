/*
 * Stores and loads cheque payment rows (PardakhtCheckSh) through the shared master repository
 * base, converting between the business object and the database entity with one private two-way
 * mapper. The same mapper instance serves both MapFromDatabase and MapToDatabase. SaveAsync first
 * reads each incoming item's stored copy through the abstract GetAsync and refuses the whole batch
 * if stored metadata would be lost, then hands the items to the base save. Subclasses supply the
 * reads (GetAsync, GetAllAsync, GetAllReportAsync). Dispose clears the mapper, so the mapping
 * properties return null after disposal.
 */
using JallaLio.Contexdb;
using JallaLio.Entities.Details;
using JallaLio.Persistence.Mapping;

using EntityCache.Business;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;

using Serilog;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal abstract class PardakhtCheckShMasterPersistanceRepository : PersistenceMasterRepository<PardakhtCheckShBusiness, PardakhtCheckSh>,
        Core.Repository.IPardakhtCheckShRepository
    {
        /// <summary>
        /// One instance handles both directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        private bool _isDisposed;


        #region IDisposable
        /// <summary>
        /// Reports disposed when either this class's flag is set or base.IsDisposed is true.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The flag is set before the mapper is cleared and base.Dispose runs, so a second call
        /// returns at once; any exception from the base is logged and swallowed, not passed to the
        /// caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion IDisposable



        #region Overrides of PersistenceMasterRepository

        public override IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase => Mapper;

        /// <summary>
        /// Errors, including the metadata check failing, are logged and added to the returned
        /// result rather than thrown. Because the check throws inside the loop, base.SaveAsync is
        /// not reached and no item of the batch is saved when any single item fails.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckShBusiness> items,
            Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty batch skips the check and goes straight to base.SaveAsync.
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        // One lookup per item, under the caller's transaction name. A null result
                        // (no stored copy) passes the check, as does a stored copy with no
                        // metadata.
                        var current = await GetAsync(item.Guid, token, tranName);
                        if (current?.MetaData != null && item.MetaData == null)
                            throw new Exception("metaData for aghsatM is removed!");
                    }
                }

                // The base result is merged into res, so success and failure come back the same
                // way.
                res.AddReturnedValue(await base.SaveAsync(items, masterGuid, trycount, token, tranName));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return res;
        }

        #endregion Overrides of PersistenceMasterRepository



        public PardakhtCheckShMasterPersistanceRepository(ContextHolder db) : base(db) { }



        /// <summary>
        /// SaveAsync relies on this to read each stored item; a null return is treated as "not
        /// stored yet".
        /// </summary>
        public abstract Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName);

        public abstract Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter,
            CancellationToken token, string tranName);

        public abstract Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter,
            CancellationToken token, string tranName);



        /// <summary>
        /// Copies each field one to one, with four exceptions: Description and RowDesc swap names,
        /// MetaData is serialized to a string and parsed back, ShortDescription is computed on the
        /// way out only, and Ordinal is set through SetOrdinal on the way in.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh>,
            IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness>
        {
            public async Task<PardakhtCheckSh> MapAsync(string contextGuid, PardakhtCheckShBusiness source,
                PardakhtCheckSh destination = null, string tranName = "", CancellationToken token = default)
            {
                // Because the method is async, the monitor is disposed only when the whole mapping
                // completes, so it also covers the awaited short description call.
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    // A null source yields null, and any supplied destination is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A supplied destination is updated in place; otherwise a new entity is
                    // created.
                    destination ??= new PardakhtCheckSh();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.DateSaresid = source.DateSaresid;
                    // A null RowDesc is stored as an empty string.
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
                    // Computed from the business object for EnSystem.KhazaneDari. The reverse
                    // mapper does not read it back.
                    destination.ShortDescription = await source.GetShortDescriptionAsync(EnSystem.KhazaneDari, token, tranName);
                    destination.ServerStatus = source.ServerStatus;
                    destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                    destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SayadiName = source.SayadiName;
                    destination.SayadiIdentity = source.SayadiIdentity;
                    destination.SayadiNationalCode = source.SayadiNationalCode;
                    // Null metadata is stored as an empty string; otherwise the ToString(false)
                    // text is stored, which the reverse mapper parses with Json.FromJson.
                    destination.MetaData = source.MetaData?.ToString(false) ?? "";
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.Ordinal = source.Ordinal;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    // Rethrown after logging, so the caller still sees the failure.
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Not async: the result is wrapped with Task.FromResult. An exception therefore
            /// escapes synchronously from the call itself rather than through a faulted task.
            /// </summary>
            public Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, PardakhtCheckSh source,
                PardakhtCheckShBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new PardakhtCheckShBusiness(contextGuid);
                    // Set even on a supplied destination, so a reused object takes the context
                    // passed in.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.DateSaresid = source.DateSaresid;
                    destination.RowDesc = source.Description;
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
                    destination.ServerStatus = source.ServerStatus;
                    destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                    destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SayadiName = source.SayadiName;
                    destination.SayadiIdentity = source.SayadiIdentity;
                    destination.SayadiNationalCode = source.SayadiNationalCode;
                    // Parses the stored metadata text. The SaveAsync check above compares this
                    // parsed value from the stored copy against the incoming item.
                    destination.MetaData = Json.FromJson<PardakhtChequeShMetaData>(source.MetaData);
                    destination.SayadiRegistered = source.SayadiRegistered;
                    // The ordinal goes through SetOrdinal for EnSystem.KhazaneDari, the same
                    // system the outbound short description uses.
                    destination.SetOrdinal(EnSystem.KhazaneDari, source.Ordinal);
                    // Marks the loaded object as unchanged, so change tracking starts clean after
                    // a read.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// MapperUtilities maps element by element, passing this mapper, so each item goes
            /// through the matching MapAsync above.
            /// </summary>
            public Task<List<PardakhtCheckSh>> MapListAsync(string contextGuid,
                IEnumerable<PardakhtCheckShBusiness> source, List<PardakhtCheckSh> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// The inbound list counterpart uses the same per-element path.
            /// </summary>
            public Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid,
                IEnumerable<PardakhtCheckSh> source, List<PardakhtCheckShBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


    }
}
