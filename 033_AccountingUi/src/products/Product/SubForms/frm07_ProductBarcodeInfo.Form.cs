 /*
  * Hosts the barcode user control for one product and syncs its barcode list into a dictionary
  * that is shared with the caller and keyed by product Guid. The caller passes the product and the
  * dictionary to the constructor and may set BarcodeForEdit. LoadDataAsync then fills the control,
  * and FetchDataAsync writes the control's current list back under the product's key. Closing the
  * form disposes both the form and its control.
  */
 using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser; 
using PacketParser.Entities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm07_ProductBarcodeInfo : frmProductBaseForm
    {
        #region -------------------------------------------------------------Props
        private bool _isDisposed;
        public bool IsDisposed => this._isDisposed || base.IsDisposed;
        /// <summary>
        /// Contains barcodes
        /// key = product that barcodes are belong to
        /// value = List of barcodes
        /// </summary>
        public Dictionary<Guid,List<BarcodeBusiness>> BarcodeDictionary { get; private set; }
        /// <summary>
        /// بارکد جاری مورد ویرایش در گرید کالا
        /// </summary>
        public string BarcodeForEdit { get; set; }

        #endregion
        #region -------------------------------------------------------------Functions
        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                Task.Run(() =>
                {
                    // BarcodeForEdit is read when this lambda runs, so it must be set before
                    // LoadDataAsync is called. The third argument is always null. The task is not
                    // awaited, so the returned task completes before the control finishes loading.
                    return ucProductBarcodeInfo1.InitAsync(base.ContextGuid, Product, null, token, BarcodeForEdit);
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        /// <param name="token"></param>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                if (BarcodeDictionary.TryGetValue(this.Product.Guid, out var currentBarcodes))
                {
                    // Dictionary.Add throws ArgumentException on an existing key, so any earlier
                    // entry for this product is removed first. For example, fetching twice for the
                    // same product leaves one entry holding the latest list.
                    BarcodeDictionary.Remove(this.Product.Guid);
                }

                BarcodeDictionary.Add(this.Product.Guid, ucProductBarcodeInfo1.BarcodeList);
            }
            catch (Exception ex)
            {
                // A null BarcodeDictionary or Product ends up here and is only logged, so the
                // caller gets a completed task either way.
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeat calls return early, so the cleanup runs once even though both the
                // FormClosed handler and the framework may call Dispose.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                ucProductBarcodeInfo1?.Dispose();

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region -------------------------------------------------------------Constructor
        public frm07_ProductBarcodeInfo(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<BarcodeBusiness>> barcodeDictionary) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Product = prd;
                this.BarcodeDictionary = barcodeDictionary;

               
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region -------------------------------------------------------------Events

        private void frm07_ProductBarcodeInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        #endregion
    }
}
