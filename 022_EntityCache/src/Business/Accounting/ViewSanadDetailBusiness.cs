/*
 * Represents one row of the sanad detail view, with its date, debit and credit amounts, account
 * guids, and delivery and sync fields. Each instance carries the context guid it was built with.
 * Static methods resolve the cache for a context guid and delegate queries to its ViewSanadDetail
 * repository. Only the out-of-period query also reads the accounting settings first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using PacketParser.Settings.Accounting;
using PacketParser.Settings;
using Serilog;
namespace EntityCache.Business.Accounting
{
    public class ViewSanadDetailBusiness : IViewSanadDetail , IHasGuid, IHasModified,IHasStatus, IHasJustGuid, ISyncFromClient2Server<ViewSanadDetailBusiness>, IDeliverableEntity, IEditableDelivery, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh
        {
            // Computed on every read by converting DateM to the Shamsi calendar. It has no setter,
            // so changing DateM is the only way to change it.
            get => Calendar.MiladiToShamsi(DateM);
        }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public decimal Qt { get; set; }
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid KolGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }
        public Guid? TafsilGuid4 { get; set; }
        public Guid CashierGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        /// <summary>
        /// Defaults to the local time of construction and Status to true, so a new instance counts
        /// as active and freshly modified until these are overwritten.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public string HostRefrenced { get; set ; }
        public string ContextGuid { get; set; }
        public string Serial { get; set; }

        /// <summary>
        /// The context guid is stored only on the instance. The static methods below ignore it and
        /// take their own contextGuid argument.
        /// </summary>
        public ViewSanadDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Reads the financial year start and end from the context's settings and passes them as
        /// the range bounds to the repository. Any exception, including one from loading settings,
        /// is logged and turns into a null result, so callers must treat null separately from an
        /// empty sequence.
        /// </summary>
        static public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(string contextGuid
            , CancellationToken token = default, string tranName = "")
        {
            try
            {
                AccGlobalSettings globalsetting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, "");
                DateTime miladiToday = globalsetting.MaliYearSettings.MaliyearStart;
                DateTime miladitomorrow = globalsetting.MaliYearSettings.MaliyearEnd;
                return await ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetAllSanadOutOfFinancialPeriodAsync(miladiToday, miladitomorrow, token: token,tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Has no try/catch, so faults reach the caller. An exception from ClsCache.GetCache is
        /// thrown directly rather than inside the returned task, because this method is not async.
        /// </summary>
        static public Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(string contextGuid
            , int sanadNo
            , CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetAllAsync(sanadNo, token: token,tranName);
        }

        /// <summary>
        /// Looks up the sanad number for the given guid through the same cache repository, with the
        /// same error behaviour as GetAllAsync.
        /// </summary>
        static public Task<int> GetSanadNoAsync(string contextGuid
            , Guid guid
            , CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetSanadNoAsync(guid, token: token,tranName);
        }

        /// <summary>
        /// Delegates the count of sanads relative to lastDate to the repository without changing
        /// the date.
        /// </summary>
        static public Task<int> GetFutureSanadCountAsync(string contextGuid
            , DateTime lastDate
            , CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetFutureSanadCountAsync(lastDate, token: token,tranName);
        }
    }
}
