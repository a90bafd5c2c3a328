/*
 * Report row for one movement of a product serial. Setting ProductGuid or CashierGuid starts a
 * background lookup of the product name and code or the cashier name. Each setter cancels the
 * previous lookup's token source, creates a new one that times out after 60 seconds, and runs the
 * lookup through SafeTask. The lookup waits a random delay, checks cancellation, fetches the
 * record from the cache chosen by ContextGuid, and stores the text. It then raises PropertyChanged
 * on the UI thread so bound views refresh. ContextGuid is set once in the constructor.
 */
using EntityCache.Business.Products;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class PrdSerialDetailReportBusiness : INotifyPropertyChanged
    {
        public Guid Guid { get; set; }

        public string Serial { get; set; }

        /// <summary>
        /// کد گارانتی
        /// </summary>
        public string GuarrantyCode { get; set; }
        /// <summary>
        /// تاریخ شروع تولید
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// تاریخ شروع تولید شمسی
        /// </summary>
        public string StartDateSh => StartDate.MiladiToCalture();
        /// <summary>
        /// تاریخ پایان اعتبار
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// تاریخ پایان اعتبار
        /// </summary>
        public string EndDateSh => EndDate.MiladiToCalture();
        /// <summary>
        /// شناسه محصول
        /// </summary>
        private Guid _prdGuid=Guid.Empty;
        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it stores the value and
        /// replaces the pending product lookup. For example, setting A and then B within a few
        /// hundred milliseconds cancels A's token, so A's task returns at its cancellation check if
        /// it is still in its delay.
        /// </summary>
        public Guid ProductGuid
        {
            get { return _prdGuid; }
            set
            {
                if (_prdGuid == value)
                {
                    return;
                }
                _prdGuid = value;

                // Cancelling the previous source stops an earlier lookup that has not yet passed
                // its delay, so rapid changes do not each query the product.
                _prdToken?.Cancel();
                // The 60000 ms timeout cancels this token on its own after one minute.
                _prdToken = new CancellationTokenSource(60000);
                var token = _prdToken.Token;
                // The lambda captures the local token, not the field, so replacing _prdToken later
                // does not change which token this task checks.
                SafeTask.Run(() => UpdateProductInfoAsync(token));

            }
        }
        private string _productName = "";

        public string ProductName => _productName;

        private string _productCode = "";

        public string ProductCode => _productCode;

        /// <summary>
        /// شماره ردیف اشاره گر
        /// </summary>
        public Guid DetailGuid { get; set; }
        /// <summary>
        /// نوع سند خرید برای این شماره سریال
        /// </summary>
        public Document AsType{ get; set; }
        public string TypeStr => AsType.GetDisplay().GetTranslate();
        /// <summary>
        /// آیا ورود است یا خروج
        /// </summary>
        public bool IsVorod{ get; set; }
        /// <summary>
        /// دفتر تحت نظر که می تواند برای صندوق داری باشد
        /// </summary>
        public Guid? OrderGuid { get; set; }
        /// <summary>
        /// زمان وقوع عملیات
        /// </summary>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// زمان وقوع عملیات
        /// </summary>
        public string OrderDateSh => OrderDate.MiladiToCalture();
        /// <summary>
        /// زمان وقوع عملیات- زمان
        /// </summary>
        public string OrderTime => $"{OrderDate.Hour}:{OrderDate.Minute}:{OrderDate.Second}";
        /// <summary>
        /// اشاره به نام صندوق مربوط به این سند
        /// </summary>
        public Guid CashierGuid
        {
            get { return _cashierGuid; }
            // Unlike ProductGuid, this setter has no equality check, so assigning the same Guid
            // runs the lookup again. Guid.Empty is stored but starts no lookup, and the previous
            // CashierName stays in place.
            set
            {
                _cashierGuid = value;
                if (_cashierGuid == Guid.Empty)
                {
                    return;
                }
                
                _cashierToken?.Cancel();
                _cashierToken = new CancellationTokenSource(60000);
                var token = _cashierToken.Token;
                SafeTask.Run(() => UpdateCashierInfoAsync(token));
            }

        }
        private Guid _cashierGuid = Guid.Empty;
        private string _cashierName = "";

        public string CashierName => _cashierName;
        /// <summary>
        /// شرح سند رخداد
        /// </summary>
        public string OrderDescription { get; set; }
        /// <summary>
        /// شماره انبار نگهداری
        /// </summary>
        public Guid? DepotGuid { get; set; }
        public string DepotName { get; set; }
        public string ContextGuid { get; private set; }


        /// <summary>
        /// These initial sources are never handed to a lookup, so the first setter call cancels a
        /// source that nothing is watching.
        /// </summary>
        private CancellationTokenSource _prdToken = new CancellationTokenSource();
        private CancellationTokenSource _cashierToken = new CancellationTokenSource();
        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// JsonIgnore keeps the image bytes out of serialized output.
        /// </summary>
        [JsonIgnore]
        public byte[] StatusImage => !IsVorod ? Utilities.ImageResourceManager.DownRed : Utilities.ImageResourceManager.UpGreen;

        public PrdSerialDetailReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        private async Task UpdateProductInfoAsync(CancellationToken token)
        {
            try
            {
                // The delay is between 0 and 499 ms. A Cancel that arrives in this window stops
                // the lookup before any fetch. Cancellation is checked only once, after the delay.
                await Task.Delay(new Random().Next(500)).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // A null result sets both text fields to null.
                var c = await ProductMicroBusiness.GetAsync(ContextGuid, ProductGuid, EnSystem.ClientWeb, token).ConfigureAwait(false);
                _productName = c?.Name;
                _productCode = c?.IdProduct;
                // The events are raised only when there is a subscriber and a UI invoker is
                // registered. The fields are updated either way.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() => {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProductCode)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProductName)));
                    });
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "UpdateProductInfoAsync");
            }
        }

        private async Task UpdateCashierInfoAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new Random().Next(500)).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                var c = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token).ConfigureAwait(false);
                _cashierName = c?.Name;
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    // The inner try is needed because this lambda runs later on the UI thread,
                    // outside the enclosing try block.
                    UiInvokerHolder.Instance.RunOnUiThread(() => {
                        try
                        {
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CashierName)));
                        }
                        catch (Exception ex)
                        {

                            WebErrorLog.Instance.StartLog(ex, "", "UpdateCashierInfoAsync");
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "UpdateCashierInfoAsync");
            }
        }
    }
}
