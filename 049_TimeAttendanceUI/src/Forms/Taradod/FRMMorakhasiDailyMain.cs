/*
 * Hosts the UCMorakhasiDaily control in a form and starts the control's data load from the
 * constructor. A CancellationTokenSource is kept in a field so that Dispose can cancel a load that
 * is still running. With KeyPreview on, the form gets key presses first and maps them to the
 * control's buttons. Escape, and the control's exit event, both close the form with a Cancel
 * result.
 */
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using FormCustom.Waiting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TimeAttendanceUI.UC.Base;

namespace TimeAttendanceUI.Forms.Taradod
{
    public partial class FrmMorakhasiDailyMain : BaseForm
    {

        #region Constructors

        public FrmMorakhasiDailyMain(string contextGuid, Font font, List<int> pid, DateTime date1, DateTime date2, string desc, bool isCalcSaati) : base(contextGuid)
        {
            try
            {
                Font = font;
                InitializeComponent();
                // The designer code sets isCalcSaati to false, so the caller's value must be
                // applied after InitializeComponent.
                ucMorakhasiDaily1.isCalcSaati = isCalcSaati;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var ct = _loadDataToken.Token;

                // LoadDataAsync starts the load here, and Waiter is given the resulting task.
                new Waiter("بارگذاری داده", this, ucMorakhasiDaily1.LoadDataAsync(pid, date1, date2, desc, ct));
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the form can still open with no data loaded.
                Log.Error(ex, "");
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The designer wires this to the control's Exit_UserControl event, and it has the same
        /// effect as pressing Escape.
        /// </summary>
        private void ucMorakhasiDaily1_Exit_UserControl()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion Methods
        private bool _isDisposed;
        private CancellationTokenSource _loadDataToken;

        #region Properties

        /// <summary>
        /// Reports true as soon as Dispose has set the flag, even before base disposal has
        /// finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion
        private async void FRMMorakhasiDailyMain_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    e.Handled = true;
                    ucMorakhasiDaily1.BtnAdd.PerformClick();
                    break;
                case Keys.F7:
                    e.Handled = true;
                    ucMorakhasiDaily1.BtnEdit.PerformClick();
                    break;
                // Focus moves to the grid before the edit button is clicked.
                case Keys.Enter:
                    e.Handled = true;
                    ucMorakhasiDaily1.DGrid.Focus();
                    ucMorakhasiDaily1.BtnEdit.PerformClick();
                    break;
                case Keys.Delete:
                    e.Handled = true;
                    ucMorakhasiDaily1.BtnDelete.PerformClick();
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.F12:
                    e.Handled = true;
                    // The calculator form is awaited and then disposed.
                    var frm = new FrmCalc(ContextGuid);
                    await frm.ShowAsync(this);
                    frm.Dispose();
                    break;

                // A plain P is left unhandled, so it still reaches the focused control.
                case Keys.P: //************** چاپ - کتل پی
                    if (e.Control)
                    {
                        ucMorakhasiDaily1.Print();
                    }
                    break;
            }

        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Because the flag is set before cleanup, repeated or re-entrant calls do nothing.
                if (_isDisposed) return;

                _isDisposed = true;

                // Cancelling before disposing lets a load that is still running see the
                // cancellation.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
