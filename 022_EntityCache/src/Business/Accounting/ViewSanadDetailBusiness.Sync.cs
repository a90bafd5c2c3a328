/*
 * Describes one accounting detail row: its amounts, its document number and status, its
 * account-level keys and its delivery fields. The row carries the context string it was built
 * with. Static helpers take a context string, fetch that context's cache through ClsCache.GetCache
 * and hand the query to its ViewSanadDetail repository. The client-to-server sync members are
 * present only to meet the interface, and each one throws.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.Accounting
{
    public class ViewSanadDetailBusiness : IViewSanadDetail, ISyncFromClient2Server<ViewSanadDetailBusiness>, IHasContext
    {
        #region impl
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Calendar.MiladiToShamsi computes this on every read from DateM and the value is never
        /// stored, so changing DateM changes DateSh at once.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// Defaults to the local clock at construction time and keeps that value until a caller
        /// overwrites it.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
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

        /// <summary>
        /// New rows start with Status true unless the caller sets it otherwise.
        /// </summary>
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
    
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public string ContextGuid { get; set; }
        /// <summary>
        /// This is the only constructor, so every instance needs a context string. It is stored as
        /// given, with no null check.
        /// </summary>
        public ViewSanadDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        


        /// <summary>
        /// Resend, delivery, save-result and send each throw NotSupportedException, so sync code
        /// must not drive this type through ISyncFromClient2Server.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid,CancellationToken token, string tranName, short maxparalelTask)
        {
            throw new NotSupportedException();
        }
        public string Serial { get; set; }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            throw new NotSupportedException();
        }
        #endregion impl
        /// <summary>
        /// Reads the financial year's start and end from the context's settings and asks the
        /// repository for rows outside that range. The repository decides how the boundary dates
        /// themselves are treated. Any failure is logged with an empty message and rethrown by
        /// "throw;", which keeps the original stack trace.
        /// </summary>
        public static async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(string contextGuid,CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The settings read gets an empty transaction name, not the caller's tranName.
                AccGlobalSettings globalSettings = await LocalSettingBusiness.GetSettingAsync(contextGuid,token,"");
                DateTime start = globalSettings.MaliYearSettings.MaliyearStart;
                DateTime end = globalSettings.MaliYearSettings.MaliyearEnd;
                return await ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetAllSanadOutOfFinancialPeriodAsync(start, end, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The document lines with a second, third or fourth level detail account but no first (data check 56).
        /// </summary>
        public static Task<IEnumerable<ViewSanadDetailBusiness>> GetAllTafsilConflictAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetAllTafsilConflictAsync(token, tranName);
        /// <summary>
        /// These delegators are not async and add no logging, unlike the method above. An exception
        /// from GetCache is thrown straight to the caller rather than stored in the returned Task.
        /// </summary>
        public static Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(string contextGuid, int sanadNo, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetAllAsync(sanadNo, token, tranName);
        /// <summary>
        /// Returns the document number the repository finds for the given row Guid.
        /// </summary>
        public static Task<int> GetSanadNoAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetSanadNoAsync(guid, token, tranName);
        /// <summary>
        /// Passes lastDate to the repository unchanged, and the repository does the date comparison
        /// behind the count.
        /// </summary>
        public static Task<int> GetFutureSanadCountAsync(string contextGuid, DateTime lastDate, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetail.GetFutureSanadCountAsync(lastDate, token, tranName);

    }

}
