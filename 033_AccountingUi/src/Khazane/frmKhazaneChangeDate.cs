/*
 * Dialog for a case where a Khazane record and one of its detail rows carry different dates: it
 * shows both, then copies one date onto the other or cancels. Detail is found again from Master's
 * DetailList on each access, so both buttons change objects the caller still holds. F5, F6 and
 * Escape act as the three buttons, and closing the form disposes it at once.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Khazane
{
    public partial class frmKhazaneChangeDate : FormCustom.AccountingBaseForm
    {
        private bool _isDisposed;
        public EntityCache.Interfaces.IBaseKhazane Master { get; private set; }

        /// <summary>
        /// Takes the first detail row whose Type is CustomerKhazane, VndKhazane or PuseCommission,
        /// and yields null when Master, its DetailList or any such row is missing.
        /// </summary>
        public EntityCache.Business.Accounting.BaseKhazaneDetail Detail =>
            Master?.DetailList?.FirstOrDefault(q =>
                q.Type == KhazaneType.CustomerKhazane || q.Type == KhazaneType.VndKhazane ||
                q.Type == KhazaneType.PuseCommission);

        /// <summary>
        /// Hides the base property so it also reports true once this class's Dispose has run.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true), so this flag makes any later Dispose call return
                // without disposing twice.
                if (_isDisposed) return;
                _isDisposed = true;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public frmKhazaneChangeDate(string contextGuid, EntityCache.Interfaces.IBaseKhazane master) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Master must be set before Detail is read, because Detail is found from Master;
                // if Detail is null, the exception is logged and the labels keep their designer
                // text.
                Master = master;
                lblDetailTitle.Text = Utilities.GetTranslate("تاریخ " + Detail.TypeStr + ":");
                btnDetailDate.DisplayText = Utilities.GetTranslate("تایید تاریخ " + Detail.TypeStr + " (F6)");
                // Each date label shows the time, three spaces, then DateM converted by
                // Calendar.MiladiToShamsi.
                lblDetailDate.Text = Detail.Time + "   " + Calendar.MiladiToShamsi(Detail.DateM);
                lblMasterDate.Text = Master.Time + "   " + Calendar.MiladiToShamsi(Master.DateM);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private void frmKhazaneChangeDate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Any other key is ignored; the keys match the hints shown on the buttons.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.F5:
                        btnMasterDate.PerformClick();
                        break;
                    case System.Windows.Forms.Keys.F6:
                        btnDetailDate.PerformClick();
                        break;
                    case System.Windows.Forms.Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void btnMasterDate_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Both date buttons return OK, so the caller learns which date was kept only from
                // the changed Master or Detail.
                Detail.DateM = Master.DateM;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void btnDetailDate_OnClick(object sender, EventArgs e)
        {
            try
            {
                Master.DateM = Detail.DateM;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Cancel leaves both dates as they were.
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void frmKhazaneChangeDate_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Disposes on close, so the form cannot be shown again afterwards.
            Dispose(true);
        }
    }
}
