/*
 * Shows how much of a sales order is still unpaid and lets the user cover it with a reception,
 * linked attachments or an installment group. The constructor starts two background tasks, each
 * with its own one-minute cancellation source. SetDataAsync loads the sums behind Remain and fills
 * the labels. SetAccessAsync decides whether the reception and installment buttons are enabled.
 * Both tasks wait until the window handle exists, then post their control updates to the UI thread
 * with BeginInvoke. After the reception, attachment or installment handler finishes, the data task
 * is cancelled and restarted so the labels and Remain show the change.
 */
using FormCustom;
using FormCustom.UC;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Aghsat;
using AccountingUi.Attachment;
using AccountingUi.Aghsat;
using AccountingUi.Aghsat.AghsatM;
using AccountingUi.Khazane;
using FormCustom.Cache;
using System.Linq;

namespace AccountingUi.Factor.Assistance
{
    public class frmOrderRemainManager: AccountingBaseForm
    {
        /// <summary>
        /// Set first thing in Dispose, so the background loops and callbacks already queued through
        /// BeginInvoke stop before touching disposed controls, and a second Dispose call returns at
        /// once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Belongs to the SetDataAsync run in progress; each action handler cancels it and installs
        /// a new source, so an older refresh cannot post stale values after a newer one starts.
        /// </summary>
        private CancellationTokenSource _setDataToken;
        private CancellationTokenSource _setAccessToken;
        private IContainer components;
        private Label label1;
        private UcButtons btnOk;
        private UcButtons btnReception;
        private UcButtons btnCancel;
        private UcButtons btnQest;
        private UcButtons btnAttachment;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label lblAghsatSum;
        private Label lblRemain;
        private Label lblAttachmentSum;
        private Label lblReceptionSum;
        private Label lblTotalSum;
        private Label label7;
        private Label lblBeforeAccount;
        private Label label8;
        private Label lblInstallments;
        /// <summary>
        /// Checked by the background tasks before every wait and every control update; the base
        /// flag alone would not show disposal that is still in progress.
        /// </summary>
        public bool IsDisposed => this._isDisposed || base.IsDisposed;

        public OrderBusiness Order { get; private set; }
        public IMenuAccess Access { get; private set; }

        public decimal AttachmentSum { get; private set; }
        public decimal AghsatSum { get; private set; }
        public decimal ReceptionSum { get; private set; }

        public decimal BeforeAccount { get; private set; }
        public decimal InstallmentsSum { get; private set; }

        /// <summary>
        /// Computed on each read from the cached sums, so it is current only after SetDataAsync has
        /// filled them. It can go negative, and the label then shows 0.
        /// </summary>
        public decimal Remain
        {
            get
            {
                // Example: TotalSum 1,000,000, ReceptionSum 300,000, AttachmentSum 100,000,
                // AghsatSum 200,000, BeforeAccount 50,000, InstallmentsSum 0 gives 700,000 −
                // 300,000 − 50,000 − 0 = 350,000.
                return (Order.TotalSum - ReceptionSum) - (AttachmentSum + AghsatSum) - BeforeAccount - InstallmentsSum;
            }
        }

        /// <summary>
        /// Awaits each query in turn and assigns the sum properties off the UI thread. It then
        /// posts a single label update, so Remain is read there only after every sum is assigned.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                ReceptionSum = await Order.ReceptionSumAsync(system, token);
                BeforeAccount = await Order.GetBeforeAccountAsync(system, token);
                var attachmentRecordList = await Order.GetLinkedSanadAsync(system, token);
                // The linked entry whose SanadGuid equals the order's ReceptionGuid is skipped,
                // because the reception is shown separately as ReceptionSum. A null list or null
                // child list yields 0.
                AttachmentSum = attachmentRecordList?.ChildList?.Where(q => q.SanadGuid != Order.ReceptionGuid).Sum(q => q.Price) ?? 0;
                var quest = new AghsatMFilter
                {
                    TafsilGuid = Order.TafsilGuid,
                    Status = EnAghsatMStatus.NotRecieved
                };
                var installmentList = await AghsatMBusiness.GetAllAsync(ContextGuid, system, quest, token);
                var ownGroupGuid = Order.AghsatGuid ?? Guid.Empty;
                // Counts unreceived installments for the same tafsil, minus those in this order's
                // own group, which AghsatSum covers. With no group (Guid.Empty), all of them
                // count. Example: own group A at 200 and other group B at 150 gives 150.
                InstallmentsSum = installmentList?.Where(q => ownGroupGuid == Guid.Empty || q.GuidGroup != ownGroupGuid).Sum(q => q.GetPrice()) ?? 0;
                // AghsatSum is assigned only when the order has a group; otherwise it keeps its
                // previous value, which starts at 0.
                if ((Order.AghsatGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var itemList = await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, Order.AghsatGuid.Value, token);
                    AghsatSum = itemList?.Sum(q => q.TotalPrice) ?? 0;
                }
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                // The outer loop runs at most once because of the break below; it only guards
                // against disposal or cancellation. The inner loop polls every 100 ms because
                // BeginInvoke cannot run before the window handle exists.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    // The callback checks disposal and the token again, since the form may close
                    // or a newer refresh may start between queuing and running.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            lblTotalSum.Text = Order.TotalSum.NpToString("N0");
                            lblReceptionSum.Text = ReceptionSum.NpToString("N0");
                            lblAttachmentSum.Text = AttachmentSum.NpToString("N0");
                            lblAghsatSum.Text = AghsatSum.NpToString("N0");
                            lblInstallments.Text = InstallmentsSum.NpToString("N0");
                            lblBeforeAccount.Text = BeforeAccount.AccountFormated();
                            // When nothing remains, all three action buttons are disabled. Nothing
                            // in this method enables them again; only SetAccessAsync sets btnQest
                            // and btnReception.
                            if (Remain > 0)
                                lblRemain.Text = Remain.NpToString("N0");
                            else
                            {
                                lblRemain.Text = "0";
                                btnAttachment.Enabled = btnQest.Enabled = btnReception.Enabled = false;
                            }

                            // OK is refused only when the local setting forbids outstanding orders
                            // and a positive amount remains; in every other case it is enabled.
                            if (setting.Factors.Outstanding_Order == ReturnedState.NotPermission && Remain > 0)
                            {
                                btnOk.Enabled = false;
                            }
                            else
                            {
                                btnOk.Enabled = true;
                            }
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
                    }));
                    break;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }


        /// <summary>
        /// No reception leaves the reception button disabled. A reception with a zero or negative
        /// sum needs insert rights, and any other reception needs update rights. The installment
        /// button follows the current cashier user's Sell_GhestBandi access.
        /// </summary>
        private async Task SetAccessAsync(CancellationToken token)
        {
            bool enableReception = false;
            UserAccBusiness user;
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                user = await cashier.GetUserAsync(token);
                var reception = await Order.GetReceptionAsync(EnSystem.Sell);
                if (reception != null)
                {
                    if (reception.Sum <= decimal.Zero)
                        enableReception = await reception.CanInsertAsync(default);
                    else
                        enableReception = await reception.CanUpdateAsync(EnSystem.Sell);
                }

                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            btnQest.Enabled = user.UserAccess.Sell.Sell_GhestBandi;
                            btnReception.Enabled = enableReception;
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
                    }));
                    break;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }



        /// <summary>
        /// Cancels each token source before disposing it, so running tasks see cancellation rather
        /// than a disposed source. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;
                _setAccessToken?.Cancel();
                _setAccessToken?.Dispose();
                _setAccessToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }

        /// <summary>
        /// A null order throws outside the try, so the caller gets the ArgumentException. Other
        /// setup failures are only logged.
        /// </summary>
        public frmOrderRemainManager(string contextGuid, OrderBusiness order, IMenuAccess menu): base(contextGuid)
        {
            if (order == null)
                throw new ArgumentException();

            try
            {
                InitializeComponent();
                this.Order = order;
                this.Access = menu;

                // The one-minute timeout cancels the load on its own if it hangs. The tasks are
                // not awaited; they wait for the handle before touching controls.
                this._setDataToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = this._setDataToken.Token;
                Task.Run(() => SetDataAsync(token));

                this._setAccessToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var accessToken = this._setAccessToken.Token;
                Task.Run(() => this.SetAccessAsync(accessToken));
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }

        /// <summary>
        /// Releases the token sources as soon as the form closes; the _isDisposed flag turns any
        /// later Dispose call into a no-op.
        /// </summary>
        private void frmOrderRemainManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        private void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Enabled is checked here as well as on the button, so the Return/F5 shortcut that
                // goes through PerformClick is held to the same outstanding-order rule.
                if (!btnOk.Enabled)
                    return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Maps Return/F5 to OK, F6 to attachment, F7 to reception, F8 to installments and Escape
        /// to cancel, each through PerformClick.
        /// </summary>
        private void frmKardexNotice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                    case Keys.F5:
                        this.btnOk.PerformClick();
                        break;

                    case Keys.F6:
                        this.btnAttachment.PerformClick();
                        break;

                    case Keys.F7:
                        this.btnReception.PerformClick();
                        break;

                    case Keys.F8:
                        this.btnQest.PerformClick();
                        break;

                    case Keys.Escape:
                        this.btnCancel.PerformClick();
                        break;
                }
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
        }

        private async void btnReception_OnClick(object sender, EventArgs e)
        {
            // The early return for a disabled button still reaches finally, so a refresh is
            // restarted on every path.
            using var monitor = new JaegerMonitor(timeout: 60000);

            try
            {
                if (!this.btnReception.Enabled)
                    return;

                var reception = await Order.GetReceptionAsync(EnSystem.Sell);
                // The guid is taken before the dialog so the unlink at the end uses the
                // reception's original identity.
                var receptionGuid = reception.Guid;
                // Remain is passed both as a constructor argument and as FactorSum, which gives
                // the cash dialog the amount still owed.
                var frm = new frmKhazane(this.ContextGuid, reception, this.Access, true, this.Remain, showDateSWT: false, showVisitorTime: false)
                {
                    FactorSum = this.Remain
                };
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                // The order takes the dialog's tafsil only when one was chosen and it differs from
                // the current one.
                if (frm.KhazaneItem.TafsilGuid != Guid.Empty && frm.KhazaneItem.TafsilGuid != Order.TafsilGuid)
                    await Order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system, false, token: default);

                // The order date is moved to the reception date only when they differ by more than
                // 30 seconds, so small clock differences are ignored.
                if (Math.Abs((reception.Date - Order.GetDate()).TotalSeconds) > 30)
                    await Order.SetDateAsync(reception.Date, system);

                var linkedList = await Order.GetLinkedSanadAsync(system);
                if (linkedList == null)
                    await Order.AddToLinkedSanadsAsync(reception.Guid, Document.Reception, reception.Sum);
                else
                {
                    // Any existing link to this reception is removed and then added again, so the
                    // linked amount matches the reception's current Sum.
                    if (linkedList?.ChildList?.FirstOrDefault(q => q.SanadGuid == reception.Guid && q.SanadType ==
                            Document.Reception) != null)
                    {
                        Order.RemoveFromLinkedSanad(reception.Guid, Document.Reception);
                    }
                    await Order.AddToLinkedSanadsAsync(reception.Guid, Document.Reception, reception.Sum);
                }

                // A reception saved with no detail rows is unlinked again, so an empty reception
                // does not stay attached to the order.
                if (!(reception?.DetailList?.Any() ?? false))
                    Order.RemoveFromLinkedSanad(receptionGuid, Document.Reception);
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
            finally
            {
                // Runs on success, cancel and exception alike, restarting SetDataAsync with a
                // fresh one-minute token.
                this._setDataToken?.Cancel();
                this._setDataToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = this._setDataToken.Token;
                Task.Run(() => SetDataAsync(token));
            }
        }

        private async void btnAttachment_OnClick(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(timeout: 60000);
            
            try
            {
                // Blocked when nothing remains, which also covers reaching this through F6 while
                // the button is disabled.
                if (this.Remain <= decimal.Zero)
                {
                    await this.ShowErrorAsync("امکان ثبت پیوست به سند بدون مبلغ وجود ندارد".GetTranslate());
                    return;
                }

                var frm = new frmLinkedAttachments(ContextGuid, Access, this.Order, null, null);
                this.CheckVisibility();
                await frm.ShowAsync(this);
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
            finally
            {
                this._setDataToken?.Cancel();
                this._setDataToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = this._setDataToken.Token;
                Task.Run(() => SetDataAsync(token));
            }
        }

        private async void btnQest_OnClick(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(timeout: 60000);

            try
            {
                if (!this.btnQest.Enabled)
                    return;

                // An order that already has a group with items gets the group edit form instead of
                // a new group. No new group is created in that case, though finally still
                // refreshes.
                if ((this.Order.AghsatGuid ?? Guid.Empty) != Guid.Empty)
                {
                    if ((await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, this.Order.AghsatGuid.Value))?.Any() == true)
                    {
                        var aghsatMGroup = new AghsatMRecord
                        {
                            GroupGuid = this.Order.AghsatGuid.Value
                        };
                        var editForm = new FRMAghsamM_GroupEdit(ContextGuid, aghsatMGroup, Access);
                        editForm.ShowDialog(this);
                        return;
                    }
                    // Reached only when the order carries a group guid that has no items.
                    if (Remain <= 0)
                    {
                        this.ShowError("هیچ مانده ای جهت قسط بندی وجود ندارد".GetTranslate());
                        return;
                    }
                }
                // The new group is priced at Remain as it stands now; for example, a Remain of
                // 350,000 creates a group of 350,000 for the order's tafsil.
                var installmentGroup = new PacketParser.Records.Aghsat.AghsatMGroupRecord
                {
                    Price = Remain,
                    TafsilGuid = Order.TafsilGuid,
                    Description = $"{"بابت فروش".GetTranslate()} ({await this.Order.GetId2Async(system)})"
                };
                var frm = new frmInstallmentGroup(ContextGuid, installmentGroup, Access, false);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Storing the group guid makes the refresh in finally count this group as
                    // AghsatSum and leave it out of InstallmentsSum.
                    Order.AghsatGuid = frm.GuidGroup;
                }
            }
            catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
            finally
            {
                this._setDataToken?.Cancel();
                this._setDataToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = this._setDataToken.Token;
                Task.Run(() => SetDataAsync(token));
            }
        }

        /// <summary>
        /// Builds the labels and five buttons. The only behavior wired here is each button's
        /// OnClick handler plus the form's FormClosed and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmOrderRemainManager));
            this.label1 = new Label();
            this.btnOk = new UcButtons();
            this.btnReception = new UcButtons();
            this.btnCancel = new UcButtons();
            this.btnQest = new UcButtons();
            this.btnAttachment = new UcButtons();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.lblAghsatSum = new Label();
            this.lblRemain = new Label();
            this.lblAttachmentSum = new Label();
            this.lblReceptionSum = new Label();
            this.lblTotalSum = new Label();
            this.label7 = new Label();
            this.lblBeforeAccount = new Label();
            this.label8 = new Label();
            this.lblInstallments = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(431, 98);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Round;
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.DisplayText = "[تایید و ادامه](F5)";
            this.btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.Id = 0;
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(13, 376);
            this.btnOk.Margin = new Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(429, 55);
            this.btnOk.TabIndex = 157;
            this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // btnReception
            // 
            this.btnReception.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnReception.BackColor = Color.Transparent;
            this.btnReception.CornerType = EnButtonCornerType.Round;
            this.btnReception.Cursor = Cursors.Hand;
            this.btnReception.DisplayText = "[صدور دریافت](F7)";
            this.btnReception.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReception.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnReception.Id = 0;
            this.btnReception.IsShowMoreDetails = false;
            this.btnReception.Location = new Point(12, 439);
            this.btnReception.Margin = new Padding(4, 5, 4, 5);
            this.btnReception.Name = "btnReception";
            this.btnReception.RightToLeft = RightToLeft.Yes;
            this.btnReception.Size = new Size(215, 55);
            this.btnReception.TabIndex = 158;
            this.btnReception.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReception.Type = EnButtonType.Primary;
            this.btnReception.OnClick += new UcButtons.OnClickEventHandler(this.btnReception_OnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.Round;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف](Esc)";
            this.btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.Id = 0;
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(13, 566);
            this.btnCancel.Margin = new Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(429, 55);
            this.btnCancel.TabIndex = 159;
            this.btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = EnButtonType.Default;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnQest
            // 
            this.btnQest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnQest.BackColor = Color.Transparent;
            this.btnQest.CornerType = EnButtonCornerType.Round;
            this.btnQest.Cursor = Cursors.Hand;
            this.btnQest.DisplayText = "[تقسیط مانده حساب](F8)";
            this.btnQest.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnQest.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnQest.Id = 0;
            this.btnQest.IsShowMoreDetails = false;
            this.btnQest.Location = new Point(13, 503);
            this.btnQest.Margin = new Padding(4, 5, 4, 5);
            this.btnQest.Name = "btnQest";
            this.btnQest.RightToLeft = RightToLeft.Yes;
            this.btnQest.Size = new Size(429, 55);
            this.btnQest.TabIndex = 157;
            this.btnQest.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnQest.Type = EnButtonType.Primary;
            this.btnQest.OnClick += new UcButtons.OnClickEventHandler(this.btnQest_OnClick);
            // 
            // btnAttachment
            // 
            this.btnAttachment.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnAttachment.BackColor = Color.Transparent;
            this.btnAttachment.CornerType = EnButtonCornerType.Round;
            this.btnAttachment.Cursor = Cursors.Hand;
            this.btnAttachment.DisplayText = "[الصاق پیوست](F6)";
            this.btnAttachment.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnAttachment.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnAttachment.Id = 0;
            this.btnAttachment.IsShowMoreDetails = false;
            this.btnAttachment.Location = new Point(231, 439);
            this.btnAttachment.Margin = new Padding(4, 5, 4, 5);
            this.btnAttachment.Name = "btnAttachment";
            this.btnAttachment.RightToLeft = RightToLeft.Yes;
            this.btnAttachment.Size = new Size(211, 55);
            this.btnAttachment.TabIndex = 158;
            this.btnAttachment.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnAttachment.Type = EnButtonType.Primary;
            this.btnAttachment.OnClick += new UcButtons.OnClickEventHandler(this.btnAttachment_OnClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label2.Location = new Point(345, 118);
            this.label2.Name = "label2";
            this.label2.Size = new Size(95, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "[جمع کل فاکتور]:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label3.Location = new Point(359, 154);
            this.label3.Name = "label3";
            this.label3.Size = new Size(81, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "[جمع دریافت]:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label4.Location = new Point(311, 190);
            this.label4.Name = "label4";
            this.label4.Size = new Size(129, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "[جمع اسناد پیوست شده]:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label5.Location = new Point(302, 226);
            this.label5.Name = "label5";
            this.label5.Size = new Size(138, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "[جمع اقساط فاکتور جاری]:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label6.ForeColor = Color.Red;
            this.label6.Location = new Point(306, 335);
            this.label6.Name = "label6";
            this.label6.Size = new Size(137, 29);
            this.label6.TabIndex = 0;
            this.label6.Text = "[الباقی قابل دریافت]:";
            // 
            // lblAghsatSum
            // 
            this.lblAghsatSum.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblAghsatSum.Location = new Point(13, 226);
            this.lblAghsatSum.Name = "lblAghsatSum";
            this.lblAghsatSum.Size = new Size(283, 23);
            this.lblAghsatSum.TabIndex = 0;
            this.lblAghsatSum.Text = "0";
            // 
            // lblRemain
            // 
            this.lblRemain.Font = new Font("B Titr", 14F, FontStyle.Bold);
            this.lblRemain.ForeColor = Color.Red;
            this.lblRemain.Location = new Point(13, 332);
            this.lblRemain.Name = "lblRemain";
            this.lblRemain.Size = new Size(283, 36);
            this.lblRemain.TabIndex = 0;
            this.lblRemain.Text = "0";
            // 
            // lblAttachmentSum
            // 
            this.lblAttachmentSum.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblAttachmentSum.Location = new Point(13, 190);
            this.lblAttachmentSum.Name = "lblAttachmentSum";
            this.lblAttachmentSum.Size = new Size(283, 23);
            this.lblAttachmentSum.TabIndex = 0;
            this.lblAttachmentSum.Text = "0";
            // 
            // lblReceptionSum
            // 
            this.lblReceptionSum.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblReceptionSum.Location = new Point(13, 154);
            this.lblReceptionSum.Name = "lblReceptionSum";
            this.lblReceptionSum.Size = new Size(283, 23);
            this.lblReceptionSum.TabIndex = 0;
            this.lblReceptionSum.Text = "0";
            // 
            // lblTotalSum
            // 
            this.lblTotalSum.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblTotalSum.Location = new Point(13, 118);
            this.lblTotalSum.Name = "lblTotalSum";
            this.lblTotalSum.Size = new Size(283, 23);
            this.lblTotalSum.TabIndex = 0;
            this.lblTotalSum.Text = "0";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label7.Location = new Point(360, 263);
            this.label7.Name = "label7";
            this.label7.Size = new Size(80, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "[مانده از قبل]:";
            // 
            // lblBeforeAccount
            // 
            this.lblBeforeAccount.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblBeforeAccount.Location = new Point(13, 263);
            this.lblBeforeAccount.Name = "lblBeforeAccount";
            this.lblBeforeAccount.Size = new Size(283, 23);
            this.lblBeforeAccount.TabIndex = 0;
            this.lblBeforeAccount.Text = "0";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label8.Location = new Point(297, 299);
            this.label8.Name = "label8";
            this.label8.Size = new Size(143, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "[جمع اقساط سررسید نشده]:";
            // 
            // lblInstallments
            // 
            this.lblInstallments.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblInstallments.Location = new Point(13, 299);
            this.lblInstallments.Name = "lblInstallments";
            this.lblInstallments.Size = new Size(283, 23);
            this.lblInstallments.TabIndex = 0;
            this.lblInstallments.Text = "0";
            // 
            // frmOrderRemainManager
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(455, 627);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblTotalSum);
            this.Controls.Add(this.lblReceptionSum);
            this.Controls.Add(this.lblAttachmentSum);
            this.Controls.Add(this.lblRemain);
            this.Controls.Add(this.lblInstallments);
            this.Controls.Add(this.lblBeforeAccount);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblAghsatSum);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnQest);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnAttachment);
            this.Controls.Add(this.btnReception);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrderRemainManager";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[تعیین مانده فاکتور]";
            this.FormClosed += new FormClosedEventHandler(this.frmOrderRemainManager_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmKardexNotice_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
