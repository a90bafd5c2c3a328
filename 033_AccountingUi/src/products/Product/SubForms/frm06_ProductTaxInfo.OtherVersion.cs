 /*
  * Wraps the tax-info user control as a product sub-form. LoadDataAsync hands the context and
  * shared Product to the control. FetchDataAsync copies the edited tax name and code back into the
  * product's metadata. Closing the form disposes it. The constructor must assign Product before
  * either method reads it.
  */
 using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser; 
using PacketParser.Entities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm06_ProductTaxInfo : frmProductBaseForm
    {
        #region -------------------------------------------------------------Props
        private bool _isDisposed;
        /// <summary>
        /// True as soon as Dispose has set the local flag, even if the base has not finished its
        /// own disposal.
        /// </summary>
        public bool IsDisposed => this._isDisposed || base.IsDisposed;
        #endregion
        #region -------------------------------------------------------------Functions
        public override Task LoadDataAsync(CancellationToken token)
        {
            
            try
            {
                // The started task is not awaited, so the method returns a completed task at once.
                // The catch below only sees errors raised while starting the task, not failures
                // inside InitAsync.
                Task.Run(() =>
                {
                    return ucProductTaxInfo1.InitAsync(base.ContextGuid, Product, token);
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
                // Both values are read from the control at fetch time, so whatever the user last
                // entered is stored under the TaxName and TaxCode keys.
                this.Product.AddMetaData(ProductMetaKey.TaxName, ucProductTaxInfo1.TaxName);
                this.Product.AddMetaData(ProductMetaKey.TaxCode, ucProductTaxInfo1.TaxCode);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag turns repeat calls into no-ops. The FormClosed handler disposes the
                // form, so any later disposal from the framework returns here.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                ucProductTaxInfo1?.Dispose();

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region -------------------------------------------------------------Constructor
        public frm06_ProductTaxInfo(string contextGuid, ProductBusiness prd) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Product = prd;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region -------------------------------------------------------------Events

        private void frm06_ProductTaxInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        #endregion
    }
}
