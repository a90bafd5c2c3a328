/*
 * Kiosk screen where a customer picks how to sign in: card, subscription code, mobile or user
 * name, or continues as a guest. After construction, kiosk settings are loaded in the background
 * and any sign-in method they turn off is greyed and disabled. Picking a method opens the matching
 * login dialog; only an OK result moves on to the order form, with the customer Guid the dialog
 * returns. The OrderBusiness passed to the constructor is handed unchanged to that order form.
 */
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    public partial class frmKioskSelectAuthentication : AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// Set on the first Dispose call, so later calls (Close raising FormClosed, then the
        /// explicit Dispose) return at once.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Properties

        public OrderBusiness Order { get; private set; }
        /// <summary>
        /// True whenever the caller supplied an order; frmKioskOrder receives it as its scale-order
        /// flag.
        /// </summary>
        public bool IsScaleOrder => Order != null;
        /// <summary>
        /// Hides the base property so the wait loop in SetUiAsync also stops once this form's own
        /// flag is set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before anything is disposed, so a nested call made during
                // disposal also returns here.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task SetUiAsync()
        {
            try
            {
                // Allows 60000 ms for the window handle to appear; settings are fetched first,
                // without this token.
                var token = new System.Threading.CancellationTokenSource(60000).Token;
                var setting = await LocalSettingBusiness.GetKioskSettingsAsync(ContextGuid, default(System.Threading.CancellationToken));
                // The method starts on a pool thread from the constructor, before the handle may
                // exist, and BeginInvoke needs one, so it polls every 100 ms until the handle
                // exists, the form is disposed or the time runs out.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // Panel changes must run on the UI thread that owns the controls.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Each switched-off method gets a grey tile and a disabled panel; a
                        // disabled container disables its child image and label too, so neither
                        // click handler can fire.
                        if (!setting.AuthorizeByCard)
                        {
                            pnlCardMaster.Style.BackColor1.Color = System.Drawing.Color.Gray;
                            pnlCardMaster.Style.BackColor2.Color = System.Drawing.Color.Gray;
                            pnlCardMaster.Enabled = false;
                        }
                        if (!setting.AuthorizeByCode)
                        {
                            pnlCodeMaster.Style.BackColor1.Color = System.Drawing.Color.Gray;
                            pnlCodeMaster.Style.BackColor2.Color = System.Drawing.Color.Gray;
                            pnlCodeMaster.Enabled = false;
                        }
                        if (!setting.AuthorizeByUserName)
                        {
                            pnlUserNameMaster.Style.BackColor1.Color = System.Drawing.Color.Gray;
                            pnlUserNameMaster.Style.BackColor2.Color = System.Drawing.Color.Gray;
                            pnlUserNameMaster.Enabled = false;
                        }
                        if (!setting.AuthorizeByMobile)
                        {
                            pnlMobileMaster.Style.BackColor1.Color = System.Drawing.Color.Gray;
                            pnlMobileMaster.Style.BackColor2.Color = System.Drawing.Color.Gray;
                            pnlMobileMaster.Enabled = false;
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// The order form is modal, so this form closes only after the order form returns; a guest
        /// arrives here with Guid.Empty.
        /// </summary>
        private void ShowOrder(Guid cusGuid)
        {
            try
            {
                var frmOrder = new frmKioskOrder(ContextGuid, cusGuid, Order, IsScaleOrder);
                frmOrder.ShowDialog(this);
                this.Close();
                this.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #region Constructor

        /// <summary>
        /// The company-info setup and SetUiAsync are started on pool threads and not awaited, so
        /// the constructor returns before either finishes.
        /// </summary>
        public frmKioskSelectAuthentication(string contextGuid, OrderBusiness order) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Order = order;
                Task.Run(() => ucCompanyInfo.InitAsync(contextGuid));
                Task.Run(this.SetUiAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The designer wires this handler to both the card image and its label. Any result other
        /// than OK returns and leaves this form open so another method can be chosen.
        /// </summary>
        private void picCard_Click(object sender, EventArgs e)
        {
            try
            {
                // Card and user name use the password dialog; code and mobile use the number
                // dialog.
                var frmAuthenWithPass = new frmKioskLoginWithPassword(ContextGuid, AuthenticationType.Card);
                if (frmAuthenWithPass.ShowDialog(this) != DialogResult.OK)
                    return;
                frmAuthenWithPass.Dispose();
                ShowOrder(frmAuthenWithPass.CustomerGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void picCode_Click(object sender, EventArgs e)
        {
            try
            {
                var frmAuthenWithPass = new frmKioskLoginWithNumber(ContextGuid, AuthenticationType.Code);
                if (frmAuthenWithPass.ShowDialog(this) != DialogResult.OK)
                    return;
                frmAuthenWithPass.Dispose();
                ShowOrder(frmAuthenWithPass.CustomerGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void picMobile_Click(object sender, EventArgs e)
        {
            try
            {
                var frmAuthenWithPass = new frmKioskLoginWithNumber(ContextGuid, AuthenticationType.Mobile);
                if (frmAuthenWithPass.ShowDialog(this) != DialogResult.OK)
                    return;
                frmAuthenWithPass.Dispose();
                ShowOrder(frmAuthenWithPass.CustomerGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void picUserName_Click(object sender, EventArgs e)
        {
            try
            {
                var frmAuthenWithPass = new frmKioskLoginWithPassword(ContextGuid, AuthenticationType.UserName);
                if (frmAuthenWithPass.ShowDialog(this) != DialogResult.OK)
                    return;
                frmAuthenWithPass.Dispose();
                ShowOrder(frmAuthenWithPass.CustomerGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Skips authentication entirely.
        /// </summary>
        private void lblGuest_Click(object sender, EventArgs e)
        {
            ShowOrder(Guid.Empty);
        }
        private void lblExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel tells the caller that no order was started from this screen.
                DialogResult = DialogResult.Cancel;
                this.Close();
                this.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void frmKioskSelectAuthentication_Load(object sender, EventArgs e)
        {
            try
            {
                this.SuspendDrawing();
                // Background set at load time, between the suspend and resume calls, stretched to
                // fill the maximized form.
                this.BackgroundImage = Properties.Resources.KioskBackGroupdNew;
                this.BackgroundImageLayout = ImageLayout.Stretch;
                this.ResumeDrawing();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void frmKioskSelectAuthentication_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Repeated disposal after this is stopped by the _isDisposed guard.
            Dispose(true);
        }

        #endregion

        #endregion
    }
}
