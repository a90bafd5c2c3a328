/*
 * Stores and loads instalment rows through SQLite, converting between AghsatMBusiness objects and
 * AghsatM rows with one nested mapper that the MapFromDatabase and MapToDatabase overrides expose.
 * On the way to the database, most fields are copied from the business object. The account,
 * ledger, cashier, count and sum come from the object's group, fetched with GetGroupAsync whenever
 * GuidGroup is not empty. On the way back, a smaller set of fields is copied and the result is
 * marked unchanged. Dispose runs once, drops the mapper and then disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using EntityCache.Entities.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Entities;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    public partial class AghsatMPersistanceRepository :
        PersistenceSyncRepository<AghsatMBusiness, AghsatM>,
        IAghsatMRepository
    {
        /// <summary>
        /// Holds the same connection that the constructor also hands to the base constructor.
        /// </summary>
        SQLiteAsyncConnection connectionAync;
        #region Constructor

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, so both mapper
        /// properties return null afterwards.
        /// </summary>
        MapperCalss Mapper { get; set; } = new MapperCalss();

        public AghsatMPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            // The local flag is still false here, so this check reflects only the state reported
            // by base.IsDisposed.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }

        #endregion
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public bool IsDisposed
        {
            get
            {
                // True once either this class or the base has been disposed.
                return _isDisposed || base.IsDisposed;
            }
        }

        bool _isDisposed = false;

        public override void Dispose()
        {
            try
            {
                // Makes repeated calls no-ops; the flag is set before base.Dispose, so a base
                // failure still leaves this object marked disposed.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);               
            }
        }

        #region Mapper

        /// <summary>
        /// Both properties return the same object, because MapperCalss implements both mapping
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<AghsatM, AghsatMBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AghsatMBusiness, AghsatM> MapToDatabase => Mapper;

        #region private class

        private class MapperCalss : IItemAsyncMapper<AghsatMBusiness, AghsatM>,
            IItemAsyncMapper<AghsatM, AghsatMBusiness>
        {
            public async Task<AghsatM> MapAsync(string contextGuid, AghsatMBusiness source, AghsatM destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A supplied destination is updated in place, and fields not assigned below
                    // keep their earlier values.
                    if (destination == null)
                        destination = new AghsatM();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    // Account, ledger, cashier and totals belong to the instalment group the row is part of.
                    var group = source.GuidGroup == Guid.Empty ? null : await source.GetGroupAsync(token, tranName);
                    // When GuidGroup is empty, or the lookup gives no group, the group-based
                    // fields fall back to Guid.Empty here and to 0 for Count and PriceSum.
                    destination.TafsilGuid = group?.TafsilGuid ?? Guid.Empty;
                    destination.MoeinGuid = group?.MoeinGuid ?? Guid.Empty;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.UserGuid = group?.CashierGuid ?? Guid.Empty;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    // The stored price comes from GetPrice(), while loading copies the column
                    // straight back into Price, so the two directions are not symmetric.
                    destination.Price = source.GetPrice();
                    destination.ReceptionSum = source.ReceptionSum;
                    destination.Checked = source.Checked;
                    destination.UserName = source.UserName;
                    // Code and FullCode both receive TafsilCode.
                    destination.FullCode = source.TafsilCode;
                    destination.Code = source.TafsilCode;
                    destination.FullName = source.FullName;
                    destination.ReceptionDateSh = source.ReceptionDateSh;
                    destination.DateSh = source.DateSh;
                    destination.DateSarResidSh = source.DateSarResidSh;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.Count = group?.Count ?? 0;
                    destination.GuidGroup = source.GuidGroup;
                    // PriceSum and Count describe the whole group, not this row; for example,
                    // every row of a group whose Sum is 1200 and Count is 12 stores 1200 and 12.
                    destination.PriceSum = group?.Sum ?? 0;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Errors in this direction are logged and then rethrown, unlike the loading
                    // direction below.
                    throw;
                }

                return destination;
            }
            /// <summary>
            /// Only the row's own columns return to the business object; group-derived and display
            /// fields such as TafsilGuid, UserGuid, FullName and PriceSum are not copied back.
            /// </summary>
            public async Task<AghsatMBusiness> MapAsync(string contextGuid, AghsatM source, AghsatMBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new AghsatMBusiness(contextGuid);

                    // ContextGuid is overwritten even on a supplied destination, so it always
                    // matches the contextGuid argument.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.Checked = source.Checked;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.GuidGroup = source.GuidGroup;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // A freshly loaded object is marked as having no pending change.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the partly filled destination is
                    // returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);                  
                }

                return destination;

            }
            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this mapper for each item; the
            /// cancellation token is not passed on.
            /// </summary>
            public Task<List<AghsatM>> MapListAsync(string contextGuid, IEnumerable<AghsatMBusiness> source, List<AghsatM> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM> source, List<AghsatMBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
        #endregion
    }
}
