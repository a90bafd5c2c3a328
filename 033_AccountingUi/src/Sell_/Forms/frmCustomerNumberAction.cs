/*
 * A dialog that looks up the phone number in Number through TafsilNumberBusiness, shows the
 * matched person's name, code and address, and offers four actions: add a new person, edit the
 * matched one, open a sell-invoice filter for the number, or confirm the match. The constructor
 * starts a background load under a 60-second CancellationTokenSource. Each action that can change
 * data cancels that source and starts a fresh load, so _loadDataToken holds the latest load's
 * source. LoadDataAsync fetches off the UI thread, waits for the window handle, then applies
 * results through BeginInvoke. Closing the form disposes it, which cancels any pending load, and
 * confirming returns OK with Model left for the caller to read.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using static PacketParser.Utilities;
using System;
using System.Threading;
using System.Windows.Forms;

namespace AccountingUi.Sell_.Forms
{
    public class frmCustomerNumberAction : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so that a second call returns early, and so background
        /// checks through IsDisposed see disposal as soon as it begins.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Source for the load currently running; it is replaced on each reload and times out after
        /// 60000 ms, which also ends the handle-wait loop in LoadDataAsync.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private System.ComponentModel.IContainer components = null;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcButtons btn_cancel;
        private System.Windows.Forms.Label lblNaghd;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblAddress;
        private FormCustom.UC.UcButtons btnAddNew;
        private FormCustom.UC.UcButtons btnEdit;
        private FormCustom.UC.UcButtons btnShowOrders;
        private FormCustom.UC.UcButtons btnSetTafsilGuid;
        public OrderBusiness Order { get; private set; }
        public string Number { get; private set; }
        /// <summary>
        /// Null until a load completes, and stays null when no match is found; it is written from
        /// the background load and read by every button handler.
        /// </summary>
        public PacketParser.BusinessLayer.Models.Account.TafsilNumberModel Model { get; private set; }
        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
        /// <summary>
        /// Combines the local flag with the base flag, so checks made during Dispose already report
        /// true before base.Dispose runs.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private async System.Threading.Tasks.Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                // An empty Number skips the lookup entirely, leaving Model null, the labels at
                // "---" and the buttons in their designer state.
                if (string.IsNullOrEmpty(Number)) return;
                Model = await TafsilNumberBusiness.GetModelAsync(ContextGuid, Number, token);
                if (IsDisposed || token.IsCancellationRequested) return;

                // The load can start before the form is shown, and BeginInvoke needs a window
                // handle, so this polls every 100 ms until one exists, bailing out on disposal or
                // on cancellation (including the 60-second timeout).
                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // Control updates must run on the UI thread, and the form may be disposed between
                // queuing and running, hence the repeated check inside.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        lblName.Text = Model?.Name ?? "---";
                        // A missing code shows "0" rather than "---", unlike the name and address.
                        lblCode.Text = (Model?.Code ?? 0).ToString();
                        lblAddress.Text = (Model?.Address ?? "---").Trim();
                        // Example: with no match (Model null), Add is enabled while Edit and Show
                        // Orders are disabled. With a match whose CustomerMotefareqe is false, Add
                        // is disabled, Edit is enabled, and Show Orders follows Access.ReportSell.
                        btnAddNew.Enabled = Model == null || (Model != null && Model.CustomerMotefareqe);
                        btnEdit.Enabled = Model != null && Model.CustomerMotefareqe == false;
                        btnShowOrders.Enabled = Model != null && Access.ReportSell;
                    }
                    catch (OperationCanceledException)
                    {

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Cancelling before disposing the source lets a running LoadDataAsync observe
        /// cancellation. Any exception here is logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Number and Access must be assigned before Task.Run, because LoadDataAsync reads Number
        /// to query and Access to enable Show Orders.
        /// </summary>
        public frmCustomerNumberAction(string contextGuid, OrderBusiness order, string number, AccountingDal.Access.Interfaces.IMenuAccess access) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Number = number;
                Access = access;
                Order = order;
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmCustomerNumberAction_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing always disposes the form, so an instance cannot be shown again after it
            // closes.
            Dispose(true);
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmCustomerNumberAction_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape goes through the cancel button's click, so both paths set
                // DialogResult.Cancel the same way.
                if (e.KeyCode == Keys.Escape) btn_cancel.PerformClick();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnEdit_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while the async work runs to block re-entry; the finally
                // block turns it back on.
                if (btnEdit.Enabled == false) { return; }
                // Nothing to edit without a loaded person Guid.
                if ((Model?.Guid ?? Guid.Empty) == Guid.Empty) { return; }
                btnEdit.Enabled = false;
                var _cusBusiness = await EntityCache.Business.CusBusiness.GetAsync(ContextGuid, system, Model.Guid);
                if (_cusBusiness == null)
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("شخص مورد یافت نشد"), "خطا");
                    return;
                }
                else if (await _cusBusiness.CanUpdateAsync() == false)
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کاربرگرامی، شما دسترسی مورد نیاز جهت اصلاح اطلاعات اشخاص را ندارد"), "خطا");
                    return;
                }
                // After a confirmed edit the old load is cancelled and a new one started, so the
                // labels show the saved data.
                if (await new AccountingUi.Customers.Customers.frmCustomerNewMaster(ContextGuid, _cusBusiness).ShowAsync(this) == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));
                }
                _cusBusiness = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                btnEdit.Enabled = true;
                Focus();
            }
        }

        private async void btnAddNew_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (btnAddNew.Enabled == false) { return; }
                btnAddNew.Enabled = false;
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // The new person is prefilled from the lookup (name into Family, plus address) and
                // gets its own Guid, which the number records below use as TafsilGuid.
                var customer = new CusBusiness(ContextGuid)
                {
                    Family = Model?.Name,
                    Address1 = Model?.Address,
                    Guid = Guid.NewGuid(),
                };

                //دسترسی تعریف شخص
                if (await customer.CanInsertAsync() == false)
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کاربرگرامی، شما دسترسی مورد نیاز جهت افزودن شخص جدید را ندارد"), "خطا");
                    return;
                }

                //گروه پیش فرض مشتریان
                if (setting.Customers.DefaultGroupGuid != Guid.Empty)
                {
                    customer.GroupGuid = setting.Customers.DefaultGroupGuid;
                    var NextCode = await CusBusiness.GetNextCodeAsync(ContextGuid, customer.GroupGuid);
                    await customer.SetCodeAsync(system, NextCode);
                }


                //عنوان شخص پیش فرض
                if (setting.Customers.DefaultTitleGuid != Guid.Empty)
                {
                    customer.TitleGuid = setting.Customers.DefaultTitleGuid;
                }

                // Ordinal++ yields 1 for the Number record and leaves 2 for the phone record. If
                // Number is empty, the phone record gets 1.
                short Ordinal = 1;
                if (!string.IsNullOrEmpty(Number))
                {
                    // The same parsed Number is stored as both the calculated and the original
                    // value.
                    customer.AddTafsilNumbers(new TafsilNumberBusiness(ContextGuid)
                    {
                        ContextGuid = ContextGuid,
                        CalcedNumber = PacketParser.Utilities.ParseToLong(Number),
                        Guid = Guid.NewGuid(),
                        Ordinal = Ordinal++,
                        OriginalNumber = PacketParser.Utilities.ParseToLong(Number),
                        TafsilGuid = customer.Guid,
                        Title = PacketParser.Utilities.GetTranslate("همراه")
                    });
                }

                // Model null counts as phone 0, so a fixed-line record is added only for a
                // positive phone from a match.
                if ((Model?.Phone ?? 0) > 0)
                {
                    customer.AddTafsilNumbers(new TafsilNumberBusiness(ContextGuid)
                    {
                        ContextGuid = ContextGuid,
                        CalcedNumber = Model.Phone,
                        Guid = Guid.NewGuid(),
                        Ordinal = Ordinal,
                        OriginalNumber = Model.Phone,
                        TafsilGuid = customer.Guid,
                        Title = PacketParser.Utilities.GetTranslate("ثابت")
                    });
                }

                // Reload after a confirmed save, so the new person shows as the match.
                if (await new AccountingUi.Customers.Customers.frmCustomerNewMaster(ContextGuid, customer).ShowAsync(this) == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));
                }
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                btnAddNew.Enabled = true;
                Focus();
            }
        }

        private async void btnShowOrders_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (btnShowOrders.Enabled == false) return;
                btnShowOrders.Enabled = false;
                // The filter opens on sell documents for this number as tafsil code, with no
                // tafsil Guid. Only an OK result triggers a reload.
                var result = await new Report.Filter_Forms.FRMFilterFactor(ContextGuid, Access, showTafsil: true, tafsilGuid: Guid.Empty, showTafsilnumber: true, tafsilcode: ParseToLong(Number), document: PacketParser.Entities.Document.sell).ShowAsync(this);
                if (result != DialogResult.OK) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                btnShowOrders.Enabled = true;
                Focus();
            }
        }

        private void btnSetTafsilGuid_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Confirming needs a matched person Guid; otherwise an error is shown and the
                // dialog stays open.
                if ((Model?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("شخص انتخاب شده متفرقه می باشد"));
                    return;
                }
                // OK tells the caller to take Model as the invoice's counterparty.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds a fixed 500x567 right-to-left layout and wires the button clicks, FormClosed and
        /// KeyDown to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.lblNaghd = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.btnAddNew = new FormCustom.UC.UcButtons();
            this.btnEdit = new FormCustom.UC.UcButtons();
            this.btnShowOrders = new FormCustom.UC.UcButtons();
            this.btnSetTafsilGuid = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(2, 2);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(482, 481);
            this.ucGroupBox1.TabIndex = 2;
            this.ucGroupBox1.Title = "[مشخصات مشتری]";
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btn_cancel.BackColor = System.Drawing.SystemColors.Control;
            this.btn_cancel.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btn_cancel.DisplayText = "[انصراف](Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.Id = 0;
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(13, 493);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(199, 30);
            this.btn_cancel.TabIndex = 1096;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = default(FormCustom.UC.EnButtonType);
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // lblNaghd
            // 
            this.lblNaghd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblNaghd.AutoSize = true;
            this.lblNaghd.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblNaghd.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNaghd.Font = new System.Drawing.Font("B Yekan", 11F);
            this.lblNaghd.ForeColor = System.Drawing.Color.FromArgb(81, 82, 82);
            this.lblNaghd.Location = new System.Drawing.Point(392, 42);
            this.lblNaghd.Name = "lblNaghd";
            this.lblNaghd.Size = new System.Drawing.Size(80, 23);
            this.lblNaghd.TabIndex = 1097;
            this.lblNaghd.Text = "[کد شخص]:";
            // 
            // lblCode
            // 
            this.lblCode.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblCode.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCode.Font = new System.Drawing.Font("B Yekan", 11F);
            this.lblCode.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblCode.Location = new System.Drawing.Point(282, 42);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(104, 23);
            this.lblCode.TabIndex = 1097;
            this.lblCode.Text = "---";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.Font = new System.Drawing.Font("B Yekan", 11F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(81, 82, 82);
            this.label2.Location = new System.Drawing.Point(206, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 23);
            this.label2.TabIndex = 1097;
            this.label2.Text = "[نام شخص]:";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.Font = new System.Drawing.Font("B Yekan", 11F);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(81, 82, 82);
            this.label5.Location = new System.Drawing.Point(411, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 23);
            this.label5.TabIndex = 1097;
            this.label5.Text = "[آدرس]:";
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblName.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblName.Font = new System.Drawing.Font("B Yekan", 11F);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblName.Location = new System.Drawing.Point(15, 42);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(185, 23);
            this.lblName.TabIndex = 1097;
            this.lblName.Text = "---";
            // 
            // lblAddress
            // 
            this.lblAddress.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblAddress.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblAddress.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAddress.Font = new System.Drawing.Font("B Yekan", 11F);
            this.lblAddress.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblAddress.Location = new System.Drawing.Point(15, 69);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(371, 77);
            this.lblAddress.TabIndex = 1097;
            this.lblAddress.Text = "---";
            // 
            // btnAddNew
            // 
            this.btnAddNew.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnAddNew.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnAddNew.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddNew.DisplayText = "[افزودن شخص جدید]";
            this.btnAddNew.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAddNew.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnAddNew.Id = 0;
            this.btnAddNew.IsShowMoreDetails = false;
            this.btnAddNew.Location = new System.Drawing.Point(15, 184);
            this.btnAddNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAddNew.Size = new System.Drawing.Size(456, 42);
            this.btnAddNew.TabIndex = 1098;
            this.btnAddNew.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnAddNew.Type = default(FormCustom.UC.EnButtonType);
            this.btnAddNew.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAddNew_OnClick);
            // 
            // btnEdit
            // 
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnEdit.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.DisplayText = "[ویرایش اطلاعات شخص جاری]";
            this.btnEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEdit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnEdit.Id = 0;
            this.btnEdit.IsShowMoreDetails = false;
            this.btnEdit.Location = new System.Drawing.Point(15, 230);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnEdit.Size = new System.Drawing.Size(456, 42);
            this.btnEdit.TabIndex = 1098;
            this.btnEdit.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnEdit.Type = default(FormCustom.UC.EnButtonType);
            this.btnEdit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnEdit_OnClick);
            // 
            // btnShowOrders
            // 
            this.btnShowOrders.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnShowOrders.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnShowOrders.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowOrders.DisplayText = "[مشاهده لیست فاکتورهای شخص جاری]";
            this.btnShowOrders.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOrders.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnShowOrders.Id = 0;
            this.btnShowOrders.IsShowMoreDetails = false;
            this.btnShowOrders.Location = new System.Drawing.Point(15, 276);
            this.btnShowOrders.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnShowOrders.Name = "btnShowOrders";
            this.btnShowOrders.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnShowOrders.Size = new System.Drawing.Size(456, 42);
            this.btnShowOrders.TabIndex = 1098;
            this.btnShowOrders.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnShowOrders.Type = default(FormCustom.UC.EnButtonType);
            this.btnShowOrders.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnShowOrders_OnClick);
            // 
            // btnSetTafsilGuid
            // 
            this.btnSetTafsilGuid.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnSetTafsilGuid.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnSetTafsilGuid.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSetTafsilGuid.DisplayText = "[انتخاب به عنوان طرف حساب فاکتور]";
            this.btnSetTafsilGuid.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSetTafsilGuid.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSetTafsilGuid.Id = 0;
            this.btnSetTafsilGuid.IsShowMoreDetails = false;
            this.btnSetTafsilGuid.Location = new System.Drawing.Point(15, 323);
            this.btnSetTafsilGuid.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSetTafsilGuid.Name = "btnSetTafsilGuid";
            this.btnSetTafsilGuid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSetTafsilGuid.Size = new System.Drawing.Size(456, 42);
            this.btnSetTafsilGuid.TabIndex = 1098;
            this.btnSetTafsilGuid.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnSetTafsilGuid.Type = default(FormCustom.UC.EnButtonType);
            this.btnSetTafsilGuid.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSetTafsilGuid_OnClick);
            // 
            // frmCustomerNumberAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 528);
            this.Controls.Add(this.btnSetTafsilGuid);
            this.Controls.Add(this.btnShowOrders);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblNaghd);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 567);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 567);
            this.Name = "frmCustomerNumberAction";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[مشخصات مشتری]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCustomerNumberAction_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCustomerNumberAction_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
