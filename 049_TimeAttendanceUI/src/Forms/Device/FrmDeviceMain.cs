/*
 * Hosts one device control that fills the window. Construction starts the control's asynchronous
 * data load with a new cancellation token and hands the running task to a Waiter. OnLoad closes
 * the form if the current user lacks device access. Key presses are forwarded to the control's
 * insert, update and delete actions, or close the form, or open a calculator.
 */
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using FormCustom.Waiting;
using Serilog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Device
{
    public partial class FrmDeviceMain : BaseForm
    {
        #region Variable

        private bool _isDisposed;
        private CancellationTokenSource _loadDataToken;

        #endregion Variable

        #region Constructor

        public FrmDeviceMain(string contextGuid) : base(contextGuid, null)
        {
            try
            {
                InitializeComponent();
                _loadDataToken?.Cancel();
                // The token passed to LoadDataAsync is tied to _loadDataToken, so cancelling that
                // source stops the load.
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, ucDevice1.LoadDataAsync(token));
                ucDevice1.TxtSearch.Focus();
            }
            catch (Exception e)
            {
                // Construction failures are only logged, so the form is still created.
                Log.Error(e,"");
            }
        }

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion Constructor

        #region Event

        protected override void OnLoad(EventArgs e)
        {
            // The check runs before base.OnLoad, so Load handlers never fire for a user without
            // device access.
            if (!TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser.AccessLevelMerg.Device.DeviceMain)
            {
                Close();
                return;
            }

            base.OnLoad(e);
        }

        private async void FRMDeviceMain_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    e.Handled = true;
                    ucDevice1.Insert();
                    break;

                case Keys.F7:
                    e.Handled = true;
                    ucDevice1.UpDate();
                    break;

                case Keys.Delete:
                    e.Handled = true;
                    ucDevice1.Delete();
                    break;

                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;

                // The calculator is awaited before being disposed, so it is not disposed while
                // still showing.
                case Keys.F12:
                    e.Handled = true;
                    var frm = new FrmCalc(ContextGuid);
                    await frm.ShowAsync(this);
                    frm.Dispose();
                    break;
            }
        }

        #endregion Event

        /// <summary>
        /// Leaving from inside the control closes the form with Cancel, the same result as Escape.
        /// </summary>
        private void ucDevice1_Exit_UserControl()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ucDevice1_Load(object sender, EventArgs e)
        {
        }
    }
}
