using EntityCache.Core;
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque.Pardakhtcheque
{
    /// <summary>
    /// Business object for a paid cheque's state record; it only reads through the company cache
    /// and has no save or remove of its own.
    /// </summary>
    public class PardakhtChequeSHA2reBusiness : Serializable<PardakhtChequeSHA2reBusiness>, IPardakhtChequeSHA2re, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        public bool Is_Enteghali { get; set; }
        public DateTime PardakhtDate { get; set; } = DateTime.Now;
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        /// <summary>
        /// The context string picks the per-company cache that every static and instance call on
        /// this object goes through.
        /// </summary>
        public PardakhtChequeSHA2reBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// این متد جهت دریافت صفحه چک صادره برگشت خورده و یا باز نشده مربوط به یک چک صالد شده خاص برای ویرایش صفحه
        /// می شود استفاده شود
        /// تکمیل شد
        /// </summary>
        /// <param name="Guid"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<PardakhtChequeSHA2reBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "")
        {
            // An empty transaction name is passed through unchanged; no transaction is opened
            // here.
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetA2reAsync(guid, tranName);
        }
        /// <summary>
        /// این متد جهت بررسی انتقالی بودن چک صالد در چک صادره ایجاد شده است
        /// تکمیل شد
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="Guid"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<bool> CheckSHA2re_ISEnteghaliAsync(string contextGuid, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.CheckSHA2re_ISEnteghaliAsync(guid, default, tranName);
        }
        /// <summary>
        /// One lock shared by every instance of this type, but no method in this type takes it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

    }
}
