using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TozieList;
using Serilog;
using System;

namespace EntityCache.Business.Accounting.TozieList
{
    /// <summary>
    /// جزئیات سند حسابداری
    /// </summary>
    public class TozieListDetailBusiness : Serializable<TozieListDetailBusiness>, ITozieListDetail
    {
        private bool _isDisposed = false;

        /// <summary>
        /// شماره خط تراکنش
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// کلید اصلی سند مالی
        /// </summary>
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// کلید حساب 
        /// </summary>
        public Guid AsGuid { get; set; }
        /// <summary>
        /// نوع حساب
        /// </summary>
        public Document AsType { get; set; }
        /// <summary>
        /// تاریخ تغییرات
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// حذف شده با خیر
        /// </summary>
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        /// <summary>
        /// Counts as disposed if either this class or the base marked it so.
        /// </summary>
        public bool IsDisposed { get { return base.IsDisposed || _isDisposed; } }

        public TozieListDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposing argument is ignored. Errors are logged and not thrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                // The flag is set before base.Dispose(), so any re-entry returns at once and the
                // base runs only once.
                _isDisposed = true;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
