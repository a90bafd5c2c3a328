/*
 * Shows the date of a master record and of its first purchase, partial-withdrawal or sale detail,
 * and lets the user copy one date onto the other. The constructor fills the labels, F5, F6 and
 * Escape are routed to the three buttons, and each confirm button writes one DateM onto the other
 * object, sets DialogResult.OK and closes. Closing the form calls Dispose, and the _isDisposed
 * flag makes any later Dispose call return at once.
 */
using EntityCache.Interfaces;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public partial class frmKhazaneChangeDate : AccountingBaseForm
    {
        public IBaseKhazane Master { get; private set; }
        /// <summary>
        /// Evaluated on every read, so each access re-scans DetailList; it yields null when Master,
        /// its DetailList or a matching type is missing.
        /// </summary>
        public EntityCache.Business.Accounting.BaseKhazaneDetail Detail => Master?.DetailList?.FirstOrDefault(q => q.Type == KhazaneType.خرید || q.Type == KhazaneType.برداشت_جزع || q.Type == KhazaneType.فروش);
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || this._isDisposed;
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose, for example from FormClosed followed by a caller's own
                // Dispose, stops here before touching components or the base form.
                if (this._isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmKhazaneChangeDate(string contextGuid, IBaseKhazane master) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Master = master;

                // A null Detail throws here; the catch only logs it, so the form opens with the
                // remaining labels still blank.
                lblDetailTitle.Text = Utilities.GetTranslate("تاریخ " + Detail.TypeStr + ":");
                btnDetailDate.DisplayText = Utilities.GetTranslate("تایید تاریخ " + Detail.TypeStr + " (F6)");

                // The time and the Shamsi-converted DateM are joined by three spaces.
                lblDetailDate.Text = Detail.Time + "   " + Calendar.MiladiToShamsi(Detail.DateM);

                lblMasterDate.Text = Master.Time + "   " + Calendar.MiladiToShamsi(Master.DateM);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmKhazaneChangeDate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnMasterDate.PerformClick();
                        break;

                    case Keys.F6:
                        btnDetailDate.PerformClick();
                        break;

                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMasterDate_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Only DateM is copied; the detail's Time is left unchanged.
                Detail.DateM = Master.DateM;
                DialogResult = DialogResult.OK;

                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnDetailDate_OnClick(object sender, EventArgs e)
        {
            try
            {
                // This is the reverse of the F5 path: the master takes the detail's DateM.
                Master.DateM = Detail.DateM;
                DialogResult = DialogResult.OK;

                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmKhazaneChangeDate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close means the caller can read DialogResult and the Master and Detail
            // values, but not reuse this form instance.
            Dispose(true);
        }
    }
}
