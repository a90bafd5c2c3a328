/*
 * Shows a small dialog where the user picks a status from a drop-down and gets back its Id. The
 * constructor builds the controls, stores the document type and starts loading statuses on a
 * worker thread without waiting. The loader waits until the window handle exists, then switches to
 * the UI thread and places the statuses, ordered by Id, in the binding source behind the combo
 * box. Confirming stores the selected value in StatusId and closes with OK, cancelling closes with
 * Cancel, and Esc and F5 press these buttons.
 */
using EntityCache.Business.Report;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport
{
    public partial class frmChangeSanadStatusReport : FormCustom.Cache.CacheBaseForm
    {
        private bool _isDisposed;
        /// <summary>
        /// This turns true as soon as Dispose starts here, so the background loader stops before
        /// the base flag is set.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public int? StatusId { get; private set; }
        public Document AsType { get; private set; }

        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                var sanadStatusList = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, AsType, true, default, "");

                // BeginInvoke needs a window handle, so this checks every 100 ms until one exists
                // and quits if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // With zero or one status there is nothing to choose, so the combo box is left
                // unfilled.
                if (sanadStatusList?.Any() != true || sanadStatusList?.Count() <= 1)
                    return;

                var items = sanadStatusList?.ToSortableBindingList(token);

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Ids 3, 1 and 2 would appear as 1, 2, 3.
                        StatusBindingSource.DataSource = items?.OrderBy(q => q.Id);
                    }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Stops a second call from disposing the components again.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        public frmChangeSanadStatusReport(string contextGuid, Document asType) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                AsType = asType;

                // The combo box fills later, after the form is shown.
                Task.Run(() => SetDataAsync());
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        private void btnSabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Stays null when nothing is selected, for example when the list was never filled.
                StatusId = cmbSanadType.SelectedValue == null ? null : (int?)cmbSanadType.SelectedValue;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        private void frmChangeSanadStatusReport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


    }
}
