/*
 * Reads cheque rows from a local SQLite table through the inherited async connection and turns
 * them into business objects with a nested two-way mapper. Only GetAllAsync and GetSummaryAsync
 * touch the database. The cheque operations and the delivery and sync members throw
 * NotSupportedException, and the overloads that take a CancellationToken hand off to their
 * token-free forms. Both mapping properties return the one mapper instance, which copies the same
 * field set in each direction. Dispose sets a flag and drops the mapper, after which both reads
 * throw ObjectDisposedException. Otherwise the reads log any failure and return null instead of
 * throwing.
 */
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters.Configs;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using EntityCache.Core.Repository;
using EntityCache.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using System.Threading;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;


namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Stores ViewCheckM rows and hands out ViewCheckMBusiness objects, meeting
    /// IViewCheckMRepository mostly by refusing the operations it cannot perform on a read-only
    /// view.
    /// </summary>
    internal class ViewCheckMPersistenceRepository : PersistenceRepository<ViewCheckMBusiness, ViewCheckM>, IViewCheckMRepository
    {
        /// <summary>
        /// Both flags return true, and the stored rows do carry Status and Modified, which the
        /// mapper copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set once by Dispose and never cleared, and the two read methods check it before doing
        /// anything else.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One mapper instance serves both mapping directions, and Dispose sets it to null, so the
        /// mapping properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Each filter whose argument is null drops out, so passing all nulls returns every row,
        /// and both date bounds on DateCheckM are inclusive. For example, bounds on the 1st and the
        /// 31st keep cheques due on either of those days. tranName takes no part in the query.
        /// </summary>
        public async Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // The monitor is disposed when the block ends, both on the success path and after a
            // logged failure.
            using (var jm = new JaegerMonitor())
            {
                try
                {
                    // Table<ViewCheckM> only builds the query, and nothing is read until
                    // ToListAsync runs.
                    var query = AsyncConnection.Table<ViewCheckM>();

                    // The null checks sit inside the expression, so the whole filter is one Where
                    // sent with the query rather than separate calls chained on.
                    var val = await query.Where(x =>
                    (status == null || x.Status == status) &&
                    (pardazandeGuid == null || x.PardazandeTafsilGuid == pardazandeGuid) &&
                    (dateSarresid1 == null || x.DateCheckM >= dateSarresid1) &&
                    (dateSarresid2 == null || x.DateCheckM <= dateSarresid2)).ToListAsync();

                    // Each row becomes a business object tied to this repository's ContextGuid and
                    // marked Edited by the mapper.
                    return await MapFromDatabase.MapListAsync(ContextGuid, val);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Callers get null, not an empty list, when the query or the mapping throws,
                    // and the exception goes only to the log.
                    return null;
                }
            }


        }

        /// <summary>
        /// From here to ElamTahvilAsync every cheque operation throws NotSupportedException. These
        /// methods are not async, so the exception is thrown at the call itself rather than carried
        /// in a returned Task.
        /// </summary>
        public Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(Guid guidCheque, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveA2reAsync(ReceptionChequeMA2reBusiness item, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList, string tranName)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Both properties hand out the same mapper, seen through its two interfaces, and after
        /// Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<ViewCheckM, ViewCheckMBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<ViewCheckMBusiness, ViewCheckM> MapToDatabase { get => Mapper; }

        /// <summary>
        /// The delivery and send-tracking members below throw NotSupportedException in the same
        /// way.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            throw new NotSupportedException();
        }

        public Task<List<Guid>> GetAllNotSentAsync(string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The connection and context go to the base class, which supplies the AsyncConnection and
        /// ContextGuid used by the reads.
        /// </summary>
        public ViewCheckMPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context) { }

        /// <summary>
        /// A second call returns at once. The flag is set before base.Dispose runs, so even if the
        /// base throws, later calls do not try again. Any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Copies the same list of fields both ways between ViewCheckM and ViewCheckMBusiness. In
        /// each direction the counter c marks how far the copy got. A failure is logged with that
        /// value, and the partly filled destination is still returned.
        /// </summary>
        private class mapper : IItemAsyncMapper<ViewCheckMBusiness, ViewCheckM>, IItemAsyncMapper<ViewCheckM, ViewCheckMBusiness>
        {
            /// <summary>
            /// A null source yields null even when a destination was passed in. Otherwise the given
            /// destination is filled in place, or a new row is made.
            /// </summary>
            public async Task<ViewCheckM> MapAsync(string contextGuid, ViewCheckMBusiness source, ViewCheckM destination = default(ViewCheckM), string tranName = "", CancellationToken token = default)
            {
                int c = 0;
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // c moves in steps of five. An exception while copying Place, for example,
                    // happens after c = 15, so the log text ends in Line:15.
                    c = 5;
                    if (destination == null)
                    {
                        destination = new ViewCheckM();
                    }

                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;

                    destination.Price = source.Price;
                    c = 10;
                    destination.Status = source.Status;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    c = 15;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.IDSanad = source.IDSanad;
                    destination.GuidSanad = source.GuidSanad;
                    c = 20;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.Aval2re = source.Aval2re;
                    c = 25;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    // Modified and ServerStatus are copied as they are, and this direction sets no
                    // context or change status on the row.
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    c = 30;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Business=>Databse/Line:{0}", c));
                }
                return destination;
            }

            /// <summary>
            /// Copies the same fields in the other direction, and also sets ContextGuid and
            /// ChangeStatus, which only the business object has.
            /// </summary>
            public async Task<ViewCheckMBusiness> MapAsync(string contextGuid, ViewCheckM source, ViewCheckMBusiness destination = default(ViewCheckMBusiness), string tranName = "", CancellationToken token = default)
            {
                int c = 0;
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    c = 5;

                    if (destination == null)
                    {
                        destination = new ViewCheckMBusiness(contextGuid);
                    }

                    // Assigned even when a destination was passed in, so an existing business
                    // object is moved onto the given context.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;

                    destination.Price = source.Price;
                    c = 10;
                    destination.Status = source.Status;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    c = 15;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.IDSanad = source.IDSanad;
                    destination.GuidSanad = source.GuidSanad;
                    c = 20;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.Aval2re = source.Aval2re;
                    c = 25;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    c = 30;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    // Set last, so an object read from the database is marked Edited only when
                    // every field copied. After a failure it keeps whatever ChangeStatus it had
                    // before.
                    destination.ChangeStatus = EntityChangeSt.Edited;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Database=>Business//Line:{0}", c));
                }
                return destination;
            }

            /// <summary>
            /// List mapping goes through MapperUtilities with this mapper applied to each item, and
            /// the token is not passed on.
            /// </summary>
            public Task<List<ViewCheckM>> MapListAsync(string contextGuid, IEnumerable<ViewCheckMBusiness> source, List<ViewCheckM> destination = default(List<ViewCheckM>), string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ViewCheckMBusiness, ViewCheckM>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ViewCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckM> source, List<ViewCheckMBusiness> destination = default(List<ViewCheckMBusiness>), string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ViewCheckM, ViewCheckMBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => BargashtZadanAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => Bargashty2GhablAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = null) => Batel2MojoodAsync(checkList, tranName);
        public Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName = null) => CheckMA2re_ISEnteghaliAsync(guid, tranName);
        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = null) => EbtalAsync(checkList, tranName);
        public Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = null) => ElamTahvilAsync(checkList, tranName);
        /// <summary>
        /// The token is dropped here, so cancelling it does not stop the query that GetAllAsync
        /// runs.
        /// </summary>
        public Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName = null) => GetAllAsync(status, pardazandeGuid, dateSarresid1, dateSarresid2, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => Naghd2MojoodAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => NaghdKardanAsync(checkList, guid, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => OdatBargashtiAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => Vagozar2MojoodAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => VagozarKardanAsync(checkList, guid, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => Vosol2VagozarAsync(checkList, dateM, sanadNo, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = null) => VosolKardanAsync(checkList, dateM, sanadNo, tranName);



        /// <summary>
        /// Sync tracking is not supported by this repository, like the delivery members above.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A cheque operation, so not supported here like the others; the local view keeps no
        /// transfer bank either.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName = "")
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws like the other cheque operations.
        /// </summary>
        public Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName = "")
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Count and sum of the cached cheques per status, due between the dates (a null date
        /// leaves that end open). Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "")
        {
            // Checked outside the try, so a disposed repository throws instead of logging and
            // returning null.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            try
            {
                var query = AsyncConnection.Table<ViewCheckM>();
                // Each bound is copied into a plain DateTime local before the lambda, so the
                // expression compares against a non-nullable value. A missing date adds no Where
                // at all.
                if (date1.HasValue) { var d1 = date1.Value; query = query.Where(x => x.DateCheckM >= d1); }
                if (date2.HasValue) { var d2 = date2.Value; query = query.Where(x => x.DateCheckM <= d2); }
                // All matching rows are loaded first, and then grouped in memory.
                var rows = await query.ToListAsync();
                // Only statuses that occur in the range appear, and an empty range gives an empty
                // list, not null. For example, two rows of status A priced 100 and 50 and one of
                // status B priced 20 give A with count 2 and sum 150, and B with count 1 and sum
                // 20.
                return rows.GroupBy(x => x.Status)
                    .Select(g => new ChequeMSummaryViewModel { Status = g.Key, Count = g.Count(), Sum = g.Sum(x => x.Price) }).ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }

}
