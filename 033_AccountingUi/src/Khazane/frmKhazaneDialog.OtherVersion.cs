/*
 * Lets the user choose how a treasury entry for Master is settled. The options are cash, bank, own
 * cheque, third-party cheque (not for receptions) or account transfer, picked by button, F1–F5, or
 * the arrow keys plus Enter. The button captions are filled in after construction by a background
 * task that waits for the window handle and then marshals to the UI thread, switching on
 * Master.Type. Each click handler takes a default amount from SetPrice, stores the matching detail
 * business object in KhazaneDetail and opens its sub-form modally. It then closes and disposes
 * this dialog with DialogResult OK whatever the sub-form returned; if the sub-form was not
 * confirmed, Price is first reset to UserPrice.
 */
using AccountingDal.Access.Interfaces;
using DevComponents.DotNetBar;
using EntityCache.Base;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.Base;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Khazane
{
    public class frmKhazaneDialog : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that a second Dispose call returns at its guard. It is also folded
        /// into IsDisposed for the polling loops.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Set by the first click handler and cleared only if that handler throws. SetPrice awaits,
        /// so the UI keeps pumping messages, and this guard stops another click or F-key from
        /// opening a second sub-form meanwhile.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Polled from a thread-pool thread by SetUiAsync and SetPrice while they wait for the
        /// window handle.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private decimal _price;
        public IBaseKhazane Master { get; private set; }
        public BaseKhazaneDetail KhazaneDetail { get; private set; }
        public List<string> ChequeList { get; private set; }
        public List<Guid> ChequeMGuidList { get; private set; }
        /// <summary>
        /// Starts equal to UserPrice, is overwritten by SetPrice, and is put back to UserPrice when
        /// a sub-form is not confirmed with OK.
        /// </summary>
        public decimal? Price { get; private set; }
        /// <summary>
        /// Amount supplied by the caller. When it is non-null, SetPrice skips the account lookup
        /// and works from Price instead.
        /// </summary>
        public decimal? UserPrice { get; private set; }
        public string MaxPoshtNomre { get; private set; }
        public string MaxSerial { get; private set; }

        public List<Guid> ChecklistSelected2InsertInPardakht;
        public IMenuAccess Access { get; private set; }

        private System.ComponentModel.IContainer components;
        private UcButtons btnNaghd;
        private UcButtons btnChequeSh;
        private UcButtons btnChequeM;
        private UcButtons btnHavale;
        private UcButtons btnEnteghal;
        private UcButtons btnExit;
        private PanelEx pnlHeader;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Runs via Task.Run from the constructor, so it polls IsHandleCreated every 100 ms. It
        /// gives up after 60 seconds or once the form is disposed, and only then touches controls
        /// on the UI thread.
        /// </summary>
        private async Task SetUiAsync()
        {
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs the handle checked above and moves the caption changes onto
                // the UI thread that owns the buttons.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Receptions hide the third-party cheque button, and the flow panel closes
                        // the gap it leaves. Every other type shows it with payment captions.
                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            btnChequeM.Visible = false;
                            btnNaghd.DisplayText = Utilities.GetTranslate("دریافت نقدی (F1)");
                            btnHavale.DisplayText = Utilities.GetTranslate("دریافت بانکی (F2)");
                            btnChequeSh.DisplayText = Utilities.GetTranslate("دریافت چک (F3)");
                        }
                        else
                        {
                            btnChequeM.Visible = true;
                            btnNaghd.DisplayText = Utilities.GetTranslate("پرداخت نقدی (F1)");
                            btnHavale.DisplayText = Utilities.GetTranslate("پرداخت حواله (F2)");
                            btnChequeSh.DisplayText = Utilities.GetTranslate("پرداخت چک شخصی (F3)");
                            btnChequeM.DisplayText = Utilities.GetTranslate("پرداخت چک اشخاص (F4)");
                        }
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                if (disposing)
                {
                    // Disposing the designer container releases its components. The _isDisposed
                    // guard above keeps this to a single call.
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>Processes a command key.</summary>
        /// <param name="msg">[in,out] A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>true if the keystroke was processed and consumed by the control; otherwise, false to allow further processing.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Arrow keys walk the buttons in flow-panel order: cash, bank, own cheque,
                // third-party cheque, transfer, exit. A key pressed while no button has focus
                // jumps to one end of that chain.
                switch (keyData)
                {
                    case Keys.Up:
                        // At the top of the chain, Up falls through to the default handling
                        // instead of wrapping.
                        if (btnNaghd.Focused)
                            return base.ProcessCmdKey(ref msg, keyData);
                        if (btnHavale.Focused)
                            btnNaghd.Focus();
                        else if (btnChequeSh.Focused)
                            btnHavale.Focus();
                        else if (btnChequeM.Focused)
                            btnChequeSh.Focus();
                        else if (btnEnteghal.Focused)
                        {
                            // Only Pardakht steps onto btnChequeM; any other type skips over it.
                            if (Master.Type == EnKhazaneMaster.Pardakht)
                                btnChequeM.Focus();
                            else
                                btnChequeSh.Focus();
                        }
                        else if (btnExit.Focused)
                            btnEnteghal.Focus();
                        else
                            btnExit.Focus();

                        break;
                    case Keys.Down:
                        // At the bottom of the chain, Down falls through to the default handling
                        // instead of wrapping.
                        if (btnExit.Focused)
                            return base.ProcessCmdKey(ref msg, keyData);
                        if (btnNaghd.Focused)
                            btnHavale.Focus();
                        else if (btnHavale.Focused)
                            btnChequeSh.Focus();
                        else if (btnChequeSh.Focused)
                        {
                            // Mirrors the Up case so that focus never lands on the third-party
                            // cheque button unless Master is a Pardakht.
                            if (Master.Type == EnKhazaneMaster.Pardakht)
                                btnChequeM.Focus();
                            else
                                btnEnteghal.Focus();
                        }
                        else if (btnChequeM.Focused)
                            btnEnteghal.Focus();
                        else if (btnEnteghal.Focused)
                            btnExit.Focus();
                        else
                            btnNaghd.Focus();
                        break;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            // Returning true marks the arrow key as handled, so the form's default focus movement
            // does not run after the move above. This also happens after an exception.
            return true;
        }

        /// <summary>
        /// Works out the amount to suggest to the sub-form, clamped at zero in every branch except
        /// the exception path. When there is no user amount, it asks Master for the prior account
        /// balance and keeps only the side that matches the document type. Price holds the result
        /// afterwards.
        /// </summary>
        private async Task<decimal?> SetPrice(CancellationToken token)
        {
            try
            {
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return default(decimal?);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return default(decimal?);

                // With a user amount, the suggestion is that amount minus what Master already
                // holds. For example, Price -1000 and Sum 300 give 700, while Sum 1200 gives -200,
                // which is returned as 0.
                if (UserPrice != null)
                {
                    Price = Math.Abs(Price.Value) - Master.Sum;
                    return Price < 0 ? 0 : Price;
                }

                // Reached only when UserPrice is null.
                Price = await Master.GetBeforeAccountAsync(system);

                // For a payment, a positive balance suggests 0. A negative one is turned into its
                // magnitude less Sum, so -500 with Sum 200 gives 300.
                if (Master.Type == EnKhazaneMaster.Pardakht)
                {
                    if (Price == -UserPrice)
                        return Math.Abs(Price.Value) - Master.Sum;
                    if (Price > 0)
                    {
                        Price = 0;
                        return Price;
                    }
                    Price = Math.Abs(Price.Value) - Master.Sum;
                    return Price < 0 ? 0 : Price;
                }

                // For a reception, the signs flip: a negative balance suggests 0, and 1000 with
                // Sum 300 gives 700.
                if (Price == -UserPrice)
                    return Math.Abs(Price.Value) - Master.Sum;
                if (Price < 0)
                {
                    Price = 0;
                    return Price;
                }
                Price = Math.Abs(Price.Value) - Master.Sum;
                return Price < 0 ? 0 : Price;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            // Reached only after an exception. It returns the magnitude of whatever Price holds at
            // that point, without subtracting Sum.
            return Math.Abs(Price.Value);
        }

        public frmKhazaneDialog(string contextGuid, IBaseKhazane _master, IMenuAccess menu, List<string> _listCheque, List<Guid> _guidChequeMList, decimal? price,
            string poshtNomre, string maxSerial) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                Master = _master;
                ChequeList = _listCheque;
                ChequeMGuidList = _guidChequeMList;
                UserPrice = price;
                Price = price;
                MaxPoshtNomre = poshtNomre;
                MaxSerial = maxSerial;
                // Captions cannot be set here because the handle may not exist yet, so SetUiAsync
                // is started and waits for it.
                Task.Run(SetUiAsync);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                // Close raises FormClosed, whose handler already disposes the form. The Dispose
                // call that follows then returns at the _isDisposed guard.
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ensures the form is disposed however it was closed, whether by the exit button,
            // Escape, or a click handler.
            Dispose(true);
        }

        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so these shortcuts fire whichever control has focus. F4 clicks
                // the third-party cheque button only when it is shown, i.e. not for receptions.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnExit.PerformClick();
                        break;
                    case Keys.F1:
                        btnNaghd.PerformClick();
                        break;
                    case Keys.F2:
                        btnHavale.PerformClick();
                        break;
                    case Keys.F3:
                        btnChequeSh.PerformClick();
                        break;
                    case Keys.F4:
                        if (Master.Type != EnKhazaneMaster.Reception)
                            btnChequeM.PerformClick();
                        break;
                    case Keys.F5:
                        btnEnteghal.PerformClick();
                        break;
                    case Keys.Enter:
                        // Enter clicks whichever button the arrow keys last focused.
                        if (ActiveControl is UcButtons btn)
                            btn.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private async void btnNaghd_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                // CancellationToken.None means the only ways out of the wait are the handle being
                // created or the form being disposed.
                var price = await SetPrice(CancellationToken.None);
                if (Master.Type == EnKhazaneMaster.Reception)
                    KhazaneDetail = new ReceptionNaghdBusiness(ContextGuid);
                else
                    KhazaneDetail = new PardakhtNaghdBusiness(ContextGuid);
                frmNaghd f = new frmNaghd(ContextGuid, KhazaneDetail, Master, price);
                // Any result other than OK restores the caller's amount, undoing the value
                // SetPrice wrote.
                if (f.ShowDialog(this) != DialogResult.OK)
                    Price = UserPrice;
                // DialogResult is OK even when the sub-form was cancelled, so the caller has to
                // look at KhazaneDetail and Price to see what happened.
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                _isBusy = false;
                Serilog.Log.Error(exception, "");
            }
        }

        private async void btnHavale_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                var price = await SetPrice(CancellationToken.None);
                if (Master.Type == EnKhazaneMaster.Reception)
                    KhazaneDetail = new ReceptionHavaleBusiness(ContextGuid);
                else
                    KhazaneDetail = new PardakhtBankBusiness(ContextGuid);

                KhazaneDetail.DateM = Master.DateM;

                frmHavale f = new frmHavale(ContextGuid, KhazaneDetail, Master, Access, price);

                if (f.ShowDialog(this) != DialogResult.OK)
                    Price = UserPrice;
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                _isBusy = false;
                Serilog.Log.Error(exception, "");
            }
        }

        private async void btnChequeSh_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                // Unlike the cash and bank handlers, the detail is created with an initial cheque
                // status before SetPrice runs. The own-cheque form also receives the known cheque
                // list and the caller's highest posht number and serial.
                if (Master.Type == EnKhazaneMaster.Reception)
                    KhazaneDetail = new ReceptionCheckBusiness(ContextGuid)
                        { Status = ENUMCheck.NaghdNashode };
                else
                    KhazaneDetail = new PardakhtCheckShBusiness(ContextGuid)
                    { Status = ENCheckSHStatus.Submitted_101 };
                var price = await SetPrice(CancellationToken.None);

                frmChequeSh f = new frmChequeSh(ContextGuid, KhazaneDetail, Master, Access, ChequeList, price, MaxPoshtNomre, MaxSerial);

                if (f.ShowDialog(this) != DialogResult.OK)
                    Price = UserPrice;
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                _isBusy = false;
                Serilog.Log.Error(exception, "");
            }
        }

        private void btnChequeM_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                // The third-party cheque path does not call SetPrice. It passes the caller's
                // cheque GUID list instead of an amount.
                KhazaneDetail = new PardakhtCheckMBusiness(ContextGuid);

                var f = new frmChequeM(ContextGuid, KhazaneDetail, Master, Access, ChequeMGuidList);

                if (f.ShowDialog(this) != DialogResult.OK)
                    Price = UserPrice;

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                _isBusy = false;
                Serilog.Log.Error(exception, "");
            }
        }

        private async void btnEnteghal_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                var price = await SetPrice(CancellationToken.None);
                // The document kind defaults to Pardakht and switches to Reception only for
                // reception masters.
                var doc = Document.Pardakht;
                if (Master.Type == EnKhazaneMaster.Reception)
                    doc = Document.Reception;
                KhazaneDetail = new Sanad_DetBusiness(ContextGuid, system, Master.Guid, doc, 0);
                // The cast holds because KhazaneDetail was set to a Sanad_DetBusiness just above.
                var f = new frmEnteghal(ContextGuid, (Sanad_DetBusiness)KhazaneDetail, Master, price, Access);
                if (f.ShowDialog(this) != DialogResult.OK)
                    Price = UserPrice;
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                _isBusy = false;
                Serilog.Log.Error(exception, "");
            }
        }

        private void frmKhazaneDialog_Load(object sender, EventArgs e)
        {
            // Starts arrow-key navigation at the top of the chain.
            btnNaghd.Focus();
        }

        /// <summary>
        /// Puts the five option buttons into a flow panel in navigation order. btnExit sits below
        /// them, directly on the header panel. Their captions are left empty for SetUiAsync to fill
        /// in, except transfer and exit. KeyPreview is set so that the F-key and Escape shortcuts
        /// reach the form's KeyDown handler first.
        /// </summary>
        private void InitializeComponent()
        {
            btnNaghd = new UcButtons();
            btnChequeSh = new UcButtons();
            btnChequeM = new UcButtons();
            btnHavale = new UcButtons();
            btnEnteghal = new UcButtons();
            btnExit = new UcButtons();
            pnlHeader = new PanelEx();
            flowLayoutPanel1 = new FlowLayoutPanel();
            pnlHeader.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnNaghd
            // 
            btnNaghd.BackColor = Color.Transparent;
            btnNaghd.CornerType = EnButtonCornerType.None;
            btnNaghd.DisplayText = "";
            btnNaghd.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnNaghd.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnNaghd.IsShowMoreDetails = false;
            btnNaghd.Location = new Point(6, 5);
            btnNaghd.Margin = new Padding(4, 5, 4, 5);
            btnNaghd.Name = "btnNaghd";
            btnNaghd.RightToLeft = RightToLeft.Yes;
            btnNaghd.Size = new Size(222, 37);
            btnNaghd.TabIndex = 0;
            btnNaghd.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnNaghd.Type = EnButtonType.Default;
            btnNaghd.OnClick += new UcButtons.OnClickEventHandler(btnNaghd_OnClick);
            // 
            // btnChequeSh
            // 
            btnChequeSh.BackColor = Color.Transparent;
            btnChequeSh.CornerType = EnButtonCornerType.None;
            btnChequeSh.DisplayText = "";
            btnChequeSh.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnChequeSh.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnChequeSh.IsShowMoreDetails = false;
            btnChequeSh.Location = new Point(6, 99);
            btnChequeSh.Margin = new Padding(4, 5, 4, 5);
            btnChequeSh.Name = "btnChequeSh";
            btnChequeSh.RightToLeft = RightToLeft.Yes;
            btnChequeSh.Size = new Size(222, 37);
            btnChequeSh.TabIndex = 2;
            btnChequeSh.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnChequeSh.Type = EnButtonType.Default;
            btnChequeSh.OnClick += new UcButtons.OnClickEventHandler(btnChequeSh_OnClick);
            // 
            // btnChequeM
            // 
            btnChequeM.BackColor = Color.Transparent;
            btnChequeM.CornerType = EnButtonCornerType.None;
            btnChequeM.DisplayText = "";
            btnChequeM.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnChequeM.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnChequeM.IsShowMoreDetails = false;
            btnChequeM.Location = new Point(6, 146);
            btnChequeM.Margin = new Padding(4, 5, 4, 5);
            btnChequeM.Name = "btnChequeM";
            btnChequeM.RightToLeft = RightToLeft.Yes;
            btnChequeM.Size = new Size(222, 37);
            btnChequeM.TabIndex = 3;
            btnChequeM.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnChequeM.Type = EnButtonType.Default;
            btnChequeM.OnClick += new UcButtons.OnClickEventHandler(btnChequeM_OnClick);
            // 
            // btnHavale
            // 
            btnHavale.BackColor = Color.Transparent;
            btnHavale.CornerType = EnButtonCornerType.None;
            btnHavale.DisplayText = "";
            btnHavale.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnHavale.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnHavale.IsShowMoreDetails = false;
            btnHavale.Location = new Point(6, 52);
            btnHavale.Margin = new Padding(4, 5, 4, 5);
            btnHavale.Name = "btnHavale";
            btnHavale.RightToLeft = RightToLeft.Yes;
            btnHavale.Size = new Size(222, 37);
            btnHavale.TabIndex = 1;
            btnHavale.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnHavale.Type = EnButtonType.Default;
            btnHavale.OnClick += new UcButtons.OnClickEventHandler(btnHavale_OnClick);
            // 
            // btnEnteghal
            // 
            btnEnteghal.BackColor = Color.Transparent;
            btnEnteghal.CornerType = EnButtonCornerType.None;
            btnEnteghal.DisplayText = "[انتقال حساب (F5)]";
            btnEnteghal.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnEnteghal.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnEnteghal.IsShowMoreDetails = false;
            btnEnteghal.Location = new Point(6, 193);
            btnEnteghal.Margin = new Padding(4, 5, 4, 5);
            btnEnteghal.Name = "btnEnteghal";
            btnEnteghal.RightToLeft = RightToLeft.Yes;
            btnEnteghal.Size = new Size(222, 37);
            btnEnteghal.TabIndex = 4;
            btnEnteghal.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnEnteghal.Type = EnButtonType.Default;
            btnEnteghal.OnClick += new UcButtons.OnClickEventHandler(btnEnteghal_OnClick);
            // 
            // btnExit
            // 
            btnExit.BackColor = Color.Transparent;
            btnExit.CornerType = EnButtonCornerType.None;
            btnExit.DisplayText = "[انصراف]";
            btnExit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnExit.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnExit.IsShowMoreDetails = false;
            btnExit.Location = new Point(24, 282);
            btnExit.Margin = new Padding(4, 5, 4, 5);
            btnExit.Name = "btnExit";
            btnExit.RightToLeft = RightToLeft.Yes;
            btnExit.Size = new Size(222, 37);
            btnExit.TabIndex = 1;
            btnExit.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            btnExit.Type = EnButtonType.Default;
            btnExit.OnClick += new UcButtons.OnClickEventHandler(btnExit_OnClick);
            // 
            // pnlHeader
            // 
            pnlHeader.CanvasColor = Color.Transparent;
            pnlHeader.Controls.Add(flowLayoutPanel1);
            pnlHeader.Controls.Add(btnExit);
            pnlHeader.DisabledBackColor = Color.Empty;
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Margin = new Padding(4, 5, 4, 5);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(263, 339);
            pnlHeader.Style.BackColor1.Color = Color.White;
            pnlHeader.Style.BackColor2.Color = Color.White;
            pnlHeader.Style.Border = eBorderType.SingleLine;
            pnlHeader.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            pnlHeader.Style.BorderWidth = 2;
            pnlHeader.Style.CornerDiameter = 10;
            pnlHeader.Style.CornerType = eCornerType.Rounded;
            pnlHeader.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(btnNaghd);
            flowLayoutPanel1.Controls.Add(btnHavale);
            flowLayoutPanel1.Controls.Add(btnChequeSh);
            flowLayoutPanel1.Controls.Add(btnChequeM);
            flowLayoutPanel1.Controls.Add(btnEnteghal);
            flowLayoutPanel1.Location = new Point(19, 12);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(232, 232);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // frmKhazaneDialog
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(263, 339);
            Controls.Add(pnlHeader);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmKhazaneDialog";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += new FormClosedEventHandler(frmBankActivityDialog_FormClosed);
            Load += new EventHandler(frmKhazaneDialog_Load);
            KeyDown += new KeyEventHandler(frmBankActivityDialog_KeyDown);
            pnlHeader.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
