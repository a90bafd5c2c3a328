/*
 * A dialog that shows one ticket and lets the user post a reply to it. The constructor keeps the
 * ticket and builds the controls, and OnLoad wires the OK and cancel handlers and the status
 * hints. On OK, GetDataAsync fills a TicketDetBusiness from the ticket and the description box,
 * the reply is validated, and then it is saved under the ticket's Guid before the form closes. The
 * follow-up checkbox, the quick-offset list and OnKeyDown together fill the next-date box.
 */
using EntityCache.Business.Tickets;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Ticket
{
    public partial class FrmTicketDet : FormCustom.FormExtention
    {
        /// <summary>
        /// Static, so every instance of this form shares these two values. GetDataAsync uses
        /// SourceType only when Source parses as a Guid.
        /// </summary>
        static TicketTargetEnum SourceType { get; set; }
        static string Source { get; set; }
        /// <summary>
        /// Created on the first OK and reused on later clicks, so a retry after a failed validation
        /// fills the same object again.
        /// </summary>
        public TicketDetBusiness _currTicketDet { get; private set; }
        List<TicketDetBusiness> _ticketDetLists;
        /// <summary>
        /// The ticket given to the constructor. Its Guid becomes the reply's MasterGuid and the
        /// parent key for SaveAsync, and its TargetGuid is copied to the reply.
        /// </summary>
        TicketBusiness _currTicket;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv TxtNextTime;
        private System.Windows.Forms.Label labelX2;
        private FormCustom.CurrencyTextBox.DateBoxFa TxtNextDate;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ListBox LstBxNextDate;
        private AccountingUi.Desc.DescriptionTextBox TxtTicketDetDesc;
        private DevComponents.DotNetBar.ButtonX BtnOk;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx txtTicketStatus;
        private System.Windows.Forms.Label labelX5;
        private System.Windows.Forms.Label labelX6;
        private System.Windows.Forms.BindingSource ticketDetBusinessBindingSource;
        private System.Windows.Forms.Label LblDesc;
        private System.Windows.Forms.DataGridView DGrid;
        private FormCustom.CurrencyTextBox.DateBoxFa txtTicketDate;
        private System.Windows.Forms.Label labelX1;
        private System.Windows.Forms.Label labelX9;
        private DevComponents.DotNetBar.Controls.TextBoxX txtTicketTitle;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelTaradod;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn masterGuidDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceNameDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn descDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nextDateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nextDateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        /// <summary>
        /// Created when the fields are initialized, before the constructor body runs, so they
        /// already exist when InitializeComponent adds them to the inherited statusStrip1.
        /// </summary>
        private readonly System.Windows.Forms.ToolStripStatusLabel StatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
        private readonly System.Windows.Forms.ToolStripStatusLabel StatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();

        /// <summary>
        /// If InitializeComponent throws, the error is logged and swallowed, and the form is left
        /// partly built.
        /// </summary>
        public FrmTicketDet(string contextGuid, TicketBusiness ticket)
            : base(contextGuid, true, true)
        {
            _currTicket = ticket;
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handlers are attached after base.OnLoad. ResetControlChanged runs once setup is done,
        /// and focus then goes to the description box so the user can type right away.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                OK_Click += new FormExtention.CrmEventHandler(BtnOk_Click);
                BtnCancel.Click += BtnCancel_Click;
                statusStrip1.BackColor = panelEx1.Style.BackColor2.Color;

                base.Cancel_Click += base.BtnCancel_Click;

                StatusLabel2.Text = "در کادر توضیحات : خط بعد = Ctrl+Enter";
                StatusLabel1.Text = ", متن های پیش فرض درعنوان و توضیحات = F2";
                ResetControlChanged();

                TxtTicketDetDesc.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The steps run in order: read the controls, validate, save, reset, then close with
        /// DialogResult.OK. Any exception is stored in ret and shown from the finally block.
        /// </summary>
        private async void BtnOk_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A default-constructed CancellationToken can never be cancelled.
                var token = new System.Threading.CancellationToken();
                var send2server = true;
                ret.AddReturnedValue(await GetDataAsync(), ReturnedState.None);

                if (!ret.HasError)
                {

                    var inBusinessState = await _currTicketDet.CheckValidationAsync(EnSystem.User, true);
                    // A warning alone shows the message and then saves anyway. An error shows the
                    // message and returns, leaving the form open. In that case ret itself holds no
                    // error, so the finally block shows nothing more.
                    if (inBusinessState.HasError || inBusinessState.HasWarning)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(inBusinessState, "خطا");
                        if (inBusinessState.HasError)
                            return;
                    }

                    await _currTicketDet.SaveAsync(EnSystem.User, _currTicket.Guid, send2server, token);
                    ResetControlChanged();
                    this.DialogResult = DialogResult.OK;

                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }
            finally
            {
                // Close may already have disposed the form, so the message is shown only while the
                // form is alive and only when ret carries an error from GetDataAsync or a caught
                // exception.
                if (!IsDisposed && ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "ارسال تیکت");
                }
            }
        }

        /// <summary>
        /// Reads the reply from the window: a new message of the ticket, from the window's sender to the
        /// ticket's target, with the description typed.
        /// </summary>
        private System.Threading.Tasks.Task<ReturnedSaveFuncInfo> GetDataAsync()
        {
            // The work runs synchronously and the result is wrapped with Task.FromResult.
            // Exceptions are caught into ret rather than faulting the task.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _currTicketDet ??= new TicketDetBusiness(ContextGuid);
                _currTicketDet.MasterGuid = _currTicket.Guid;
                // With no sender named, the reply is the signed-in user's (the cashier the login chose).
                var named = Guid.TryParse(Source, out var source);
                // For example, if Source is null or "abc", TryParse fails, so SourceType becomes
                // Cashier and SourceGuid comes from CashierBusiness.GetCurrentCashierGuid.
                _currTicketDet.SourceType = named ? SourceType : TicketTargetEnum.Cashier;
                _currTicketDet.SourceGuid = named ? source : EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                _currTicketDet.TargetGuid = _currTicket.TargetGuid;
                _currTicketDet.Description = TxtTicketDetDesc.Text;
                // The reply's time is local time when OK is pressed, not when the form was opened.
                _currTicketDet.DateM = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return System.Threading.Tasks.Task.FromResult(ret);
        }

        /// <summary>
        /// While the quick-offset list has focus, Return keeps the date already set by
        /// SelectedIndexChanged, and Escape resets it to now. Both keys hide the list, move to the
        /// time box and are suppressed so they don't reach the base form. While the checkbox has
        /// focus, no key reaches base.OnKeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                if (LstBxNextDate.Focused == true)
                {
                    switch (e.KeyData)
                    {
                        case Keys.Return:
                            LstBxNextDate.Visible = false;
                            TxtNextTime.Focus();
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            break;

                        case Keys.Escape:
                            TxtNextDate.MiladiDate = DateTime.Now;
                            LstBxNextDate.Visible = false;
                            TxtNextTime.Focus();
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            break;
                    }
                }
                else if (checkBox1.Focused == false)
                {
                    base.OnKeyDown(e);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void TxtDesc_Enter(object sender, EventArgs e)
        {
            // Moves the caret to the end of the text. SelectionStart values past the text length
            // are clamped to the length.
            TxtTicketDetDesc.SelectionStart = 9999;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Unchecking only disables the boxes and keeps their values. Checking fills an
                // empty date with today's Shamsi date and opens the offset list.
                TxtNextDate.Enabled = checkBox1.Checked;
                TxtNextTime.Enabled = checkBox1.Checked;
                if (checkBox1.Checked == true)
                {
                    if (TxtNextDate.Text == "")
                        TxtNextDate.Text = Calendar.MiladiToShamsi(DateTime.Now);
                    LstBxNextDate.Visible = true;
                    LstBxNextDate.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void LstBxNextDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Maps the list index to a number of days: 0 to 1, 1 to 3, 2 to 5, 3 to 10, and
                // anything else, such as -1 for no selection, to 1. For example, index 2 sets the
                // date to now plus 5 days.
                int addDate = 0;
                switch (LstBxNextDate.SelectedIndex)
                {
                    case 0:
                        addDate = 1;
                        break;
                    case 1:
                        addDate = 3;
                        break;
                    case 2:
                        addDate = 5;
                        break;
                    case 3:
                        addDate = 10;
                        break;
                    default:
                        addDate = 1;
                        break;
                }
                // The result keeps the current time of day along with the shifted date.
                TxtNextDate.MiladiDate = DateTime.Now.AddDays(addDate);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TxtNextDate_Leave(object sender, EventArgs e)
        {
            LstBxNextDate.Visible = false;
        }

        /// <summary>
        /// A click both confirms the offset chosen by SelectedIndexChanged and closes the list.
        /// </summary>
        private void LstBxNextDate_Click(object sender, EventArgs e)
        {
            TxtNextTime.Focus();
            LstBxNextDate.Visible = false;

        }

        private void FrmTicketDet_Load(object sender, EventArgs e)
        {

        }

        private void FrmTicketDet_Load_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container and its components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. DGrid has AutoGenerateColumns off and takes only the listed columns
        /// from ticketDetBusinessBindingSource, which is typed to TicketDetBusiness. LblDesc shows
        /// the Desc of the binding source's current item. The two status labels go into
        /// statusStrip1, and the Guid, MasterGuid and next-date columns stay hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupPanelTaradod = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX2 = new System.Windows.Forms.Label();
            this.TxtNextDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TxtNextTime = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.BtnOk = new DevComponents.DotNetBar.ButtonX();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.LstBxNextDate = new System.Windows.Forms.ListBox();
            this.TxtTicketDetDesc = new AccountingUi.Desc.DescriptionTextBox(this.components);
            this.labelX5 = new System.Windows.Forms.Label();
            this.txtTicketStatus = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.LblDesc = new System.Windows.Forms.Label();
            this.labelX6 = new System.Windows.Forms.Label();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.SourceNameDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtTicketTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new System.Windows.Forms.Label();
            this.labelX9 = new System.Windows.Forms.Label();
            this.txtTicketDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.ticketDetBusinessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.guidDataGrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.masterGuidDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nextDateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nextDateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serverStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            this.groupPanelTaradod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ticketDetBusinessBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.groupPanelTaradod);
            this.panelEx1.Controls.Add(this.LblDesc);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.txtTicketTitle);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.labelX9);
            this.panelEx1.Controls.Add(this.txtTicketDate);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(784, 539);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // groupPanelTaradod
            // 
            this.groupPanelTaradod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanelTaradod.BackColor = System.Drawing.Color.Transparent;
            this.groupPanelTaradod.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelTaradod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelTaradod.Controls.Add(this.labelX2);
            this.groupPanelTaradod.Controls.Add(this.TxtNextDate);
            this.groupPanelTaradod.Controls.Add(this.TxtNextTime);
            this.groupPanelTaradod.Controls.Add(this.BtnOk);
            this.groupPanelTaradod.Controls.Add(this.checkBox1);
            this.groupPanelTaradod.Controls.Add(this.BtnCancel);
            this.groupPanelTaradod.Controls.Add(this.LstBxNextDate);
            this.groupPanelTaradod.Controls.Add(this.TxtTicketDetDesc);
            this.groupPanelTaradod.Controls.Add(this.labelX5);
            this.groupPanelTaradod.Controls.Add(this.txtTicketStatus);
            this.groupPanelTaradod.Location = new System.Drawing.Point(12, 325);
            this.groupPanelTaradod.Name = "groupPanelTaradod";
            this.groupPanelTaradod.Size = new System.Drawing.Size(753, 211);
            this.groupPanelTaradod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelTaradod.Style.BackColorGradientAngle = 90;
            this.groupPanelTaradod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelTaradod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderBottomWidth = 1;
            this.groupPanelTaradod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelTaradod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderLeftWidth = 1;
            this.groupPanelTaradod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderRightWidth = 1;
            this.groupPanelTaradod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderTopWidth = 1;
            this.groupPanelTaradod.Style.Class = "";
            this.groupPanelTaradod.Style.CornerDiameter = 4;
            this.groupPanelTaradod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelTaradod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelTaradod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelTaradod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelTaradod.StyleMouseDown.Class = "";
            this.groupPanelTaradod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelTaradod.StyleMouseOver.Class = "";
            this.groupPanelTaradod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelTaradod.TabIndex = 0;
            this.groupPanelTaradod.Text = "ثبت تیکت";
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.Location = new System.Drawing.Point(684, 40);
            this.labelX2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(56, 16);
            this.labelX2.TabIndex = 6;
            this.labelX2.Text = "ت&وضیحات :";
            this.labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TxtNextDate
            // 
            this.TxtNextDate.AllowNull = false;
            this.TxtNextDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtNextDate.Enabled = false;
            this.TxtNextDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TxtNextDate.Location = new System.Drawing.Point(112, 9);
            this.TxtNextDate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.TxtNextDate.MiladiDate = new System.DateTime(2017, 11, 25, 17, 39, 56, 0);
            this.TxtNextDate.Name = "TxtNextDate";
            this.TxtNextDate.Size = new System.Drawing.Size(130, 21);
            this.TxtNextDate.TabIndex = 3;
            this.TxtNextDate.Text = "1396/09/04";
            this.TxtNextDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtNextDate.TootTipDelay = 500;
            this.TxtNextDate.Leave += new System.EventHandler(this.TxtNextDate_Leave);
            // 
            // TxtNextTime
            // 
            this.TxtNextTime.BackgroundStyle.Class = "TextBoxBorder";
            this.TxtNextTime.ButtonClear.Visible = true;
            this.TxtNextTime.Enabled = false;
            this.TxtNextTime.Location = new System.Drawing.Point(4, 11);
            this.TxtNextTime.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.TxtNextTime.Mask = "90:00";
            this.TxtNextTime.Name = "TxtNextTime";
            this.TxtNextTime.Size = new System.Drawing.Size(102, 19);
            this.TxtNextTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TxtNextTime.TabIndex = 5;
            this.TxtNextTime.Text = "";
            this.TxtNextTime.ValidatingType = typeof(System.DateTime);
            // 
            // BtnOk
            // 
            this.BtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnOk.ForeColor = System.Drawing.Color.Black;
            this.BtnOk.Image = AccountingUi.Properties.Resources.accept1;
            this.BtnOk.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnOk.Location = new System.Drawing.Point(111, 152);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnOk.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnOk.Size = new System.Drawing.Size(100, 34);
            this.BtnOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnOk.TabIndex = 8;
            this.BtnOk.Text = "ثبت  (F5)";
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(248, 12);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox1.Size = new System.Drawing.Size(91, 19);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "تاریخ &پیگیری بعدی ";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel.Image = AccountingUi.Properties.Resources.cancel;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(5, 152);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 9;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "لغو   (Esc)";
            // 
            // LstBxNextDate
            // 
            this.LstBxNextDate.FormattingEnabled = true;
            this.LstBxNextDate.Items.AddRange(new object[] {
            "یک روز بعد",
            "سه روز بعد",
            "پنج روز بعد",
            "ده روز بعد"});
            this.LstBxNextDate.Location = new System.Drawing.Point(112, 34);
            this.LstBxNextDate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LstBxNextDate.Name = "LstBxNextDate";
            this.LstBxNextDate.Size = new System.Drawing.Size(130, 56);
            this.LstBxNextDate.TabIndex = 4;
            this.LstBxNextDate.TabStop = false;
            this.LstBxNextDate.Visible = false;
            this.LstBxNextDate.Click += new System.EventHandler(this.LstBxNextDate_Click);
            this.LstBxNextDate.SelectedIndexChanged += new System.EventHandler(this.LstBxNextDate_SelectedIndexChanged);
            // 
            // TxtTicketDetDesc
            // 
            this.TxtTicketDetDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtTicketDetDesc.Dest = null;
            this.TxtTicketDetDesc.DestType = default(PacketParser.Entities.TicketTargetEnum);
            this.TxtTicketDetDesc.Location = new System.Drawing.Point(5, 40);
            this.TxtTicketDetDesc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.TxtTicketDetDesc.Multiline = true;
            this.TxtTicketDetDesc.Name = "TxtTicketDetDesc";
            this.TxtTicketDetDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TxtTicketDetDesc.Section = default(PacketParser.Entities.DescSection);
            this.TxtTicketDetDesc.Size = new System.Drawing.Size(673, 107);
            this.TxtTicketDetDesc.Src = null;
            this.TxtTicketDetDesc.SrcType = default(PacketParser.Entities.TicketTargetEnum);
            this.TxtTicketDetDesc.TabIndex = 0;
            this.TxtTicketDetDesc.Enter += new System.EventHandler(this.TxtDesc_Enter);
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.Location = new System.Drawing.Point(684, 11);
            this.labelX5.Margin = new System.Windows.Forms.Padding(2);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(49, 17);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "&وضعیت :";
            this.labelX5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTicketStatus
            // 
            this.txtTicketStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTicketStatus.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtTicketStatus.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.txtTicketStatus.DisplayMember = "Text";
            this.txtTicketStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.txtTicketStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtTicketStatus.FormattingEnabled = true;
            this.txtTicketStatus.ItemHeight = 15;
            this.txtTicketStatus.Location = new System.Drawing.Point(344, 11);
            this.txtTicketStatus.Margin = new System.Windows.Forms.Padding(2);
            this.txtTicketStatus.Name = "txtTicketStatus";
            this.txtTicketStatus.Size = new System.Drawing.Size(334, 21);
            this.txtTicketStatus.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.txtTicketStatus.TabIndex = 1;
            // 
            // LblDesc
            // 
            this.LblDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDesc.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.ticketDetBusinessBindingSource, "Desc", true));
            this.LblDesc.Location = new System.Drawing.Point(11, 300);
            this.LblDesc.Margin = new System.Windows.Forms.Padding(2);
            this.LblDesc.Name = "LblDesc";
            this.LblDesc.Size = new System.Drawing.Size(696, 20);
            this.LblDesc.TabIndex = 12;
            this.LblDesc.Text = "---";
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.ForeColor = System.Drawing.Color.DarkRed;
            this.labelX6.Location = new System.Drawing.Point(711, 300);
            this.labelX6.Margin = new System.Windows.Forms.Padding(2);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(61, 20);
            this.labelX6.TabIndex = 11;
            this.labelX6.Text = "توضیحات :";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToOrderColumns = true;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.guidDataGrid,
            this.masterGuidDG,
            this.dateShDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.SourceNameDG,
            this.descDataGridViewTextBoxColumn,
            this.nextDateShDataGridViewTextBoxColumn,
            this.nextDateMDataGridViewTextBoxColumn,
            this.serverStatusDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.ticketDetBusinessBindingSource;
            this.DGrid.Location = new System.Drawing.Point(13, 66);
            this.DGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(758, 229);
            this.DGrid.TabIndex = 9;
            // 
            // SourceNameDG
            // 
            this.SourceNameDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.SourceNameDG.DataPropertyName = "SourceName";
            this.SourceNameDG.HeaderText = "فرستنده";
            this.SourceNameDG.MinimumWidth = 70;
            this.SourceNameDG.Name = "SourceNameDG";
            this.SourceNameDG.ReadOnly = true;
            this.SourceNameDG.Width = 76;
            // 
            // txtTicketTitle
            // 
            this.txtTicketTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTicketTitle.Border.Class = "TextBoxBorder";
            this.txtTicketTitle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTicketTitle.Enabled = false;
            this.txtTicketTitle.Location = new System.Drawing.Point(12, 39);
            this.txtTicketTitle.MaxLength = 100;
            this.txtTicketTitle.Name = "txtTicketTitle";
            this.txtTicketTitle.Size = new System.Drawing.Size(690, 21);
            this.txtTicketTitle.TabIndex = 7;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.Location = new System.Drawing.Point(708, 12);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(34, 19);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "ت&اریخ :";
            this.labelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.Location = new System.Drawing.Point(708, 39);
            this.labelX9.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(39, 19);
            this.labelX9.TabIndex = 6;
            this.labelX9.Text = "عنوان :";
            this.labelX9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTicketDate
            // 
            this.txtTicketDate.AllowNull = false;
            this.txtTicketDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTicketDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtTicketDate.Enabled = false;
            this.txtTicketDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.txtTicketDate.Location = new System.Drawing.Point(608, 12);
            this.txtTicketDate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtTicketDate.MiladiDate = new System.DateTime(2017, 11, 25, 17, 39, 56, 0);
            this.txtTicketDate.Name = "txtTicketDate";
            this.txtTicketDate.Size = new System.Drawing.Size(94, 21);
            this.txtTicketDate.TabIndex = 1;
            this.txtTicketDate.Text = "1396/09/04";
            this.txtTicketDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTicketDate.TootTipDelay = 500;
            // 
            // ticketDetBusinessBindingSource
            // 
            this.ticketDetBusinessBindingSource.DataSource = typeof(EntityCache.Business.Tickets.TicketDetBusiness);
            // 
            // guidDataGrid
            // 
            this.guidDataGrid.DataPropertyName = "Guid";
            this.guidDataGrid.HeaderText = "Guid";
            this.guidDataGrid.Name = "guidDataGrid";
            this.guidDataGrid.ReadOnly = true;
            this.guidDataGrid.Visible = false;
            // 
            // masterGuidDG
            // 
            this.masterGuidDG.DataPropertyName = "MasterGuid";
            this.masterGuidDG.HeaderText = "MasterGuid";
            this.masterGuidDG.Name = "masterGuidDG";
            this.masterGuidDG.ReadOnly = true;
            this.masterGuidDG.Visible = false;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            this.dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            this.dateShDataGridViewTextBoxColumn.HeaderText = "تاریخ";
            this.dateShDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateShDataGridViewTextBoxColumn.Width = 70;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dataGridViewCellStyle1.Format = "HH:mm";
            dataGridViewCellStyle1.NullValue = null;
            this.dateMDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.dateMDataGridViewTextBoxColumn.HeaderText = "زمان";
            this.dateMDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateMDataGridViewTextBoxColumn.Width = 70;
            // 
            // descDataGridViewTextBoxColumn
            // 
            this.descDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descDataGridViewTextBoxColumn.DataPropertyName = "Desc";
            this.descDataGridViewTextBoxColumn.HeaderText = "توضیحات";
            this.descDataGridViewTextBoxColumn.MinimumWidth = 120;
            this.descDataGridViewTextBoxColumn.Name = "descDataGridViewTextBoxColumn";
            this.descDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nextDateShDataGridViewTextBoxColumn
            // 
            this.nextDateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nextDateShDataGridViewTextBoxColumn.DataPropertyName = "NextDateSh";
            this.nextDateShDataGridViewTextBoxColumn.HeaderText = "تاریخ مراجعه بعدی";
            this.nextDateShDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.nextDateShDataGridViewTextBoxColumn.Name = "nextDateShDataGridViewTextBoxColumn";
            this.nextDateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.nextDateShDataGridViewTextBoxColumn.Visible = false;
            this.nextDateShDataGridViewTextBoxColumn.Width = 119;
            // 
            // nextDateMDataGridViewTextBoxColumn
            // 
            this.nextDateMDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nextDateMDataGridViewTextBoxColumn.DataPropertyName = "NextDateM";
            dataGridViewCellStyle2.Format = "HH:mm";
            dataGridViewCellStyle2.NullValue = null;
            this.nextDateMDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.nextDateMDataGridViewTextBoxColumn.HeaderText = "زمان مراجعه بعدی";
            this.nextDateMDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.nextDateMDataGridViewTextBoxColumn.Name = "nextDateMDataGridViewTextBoxColumn";
            this.nextDateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.nextDateMDataGridViewTextBoxColumn.Visible = false;
            this.nextDateMDataGridViewTextBoxColumn.Width = 115;
            // 
            // serverStatusDataGridViewTextBoxColumn
            // 
            this.serverStatusDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.serverStatusDataGridViewTextBoxColumn.DataPropertyName = "SendToServerStatus";
            this.serverStatusDataGridViewTextBoxColumn.HeaderText = "وضعیت ارسال به سرور";
            this.serverStatusDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
            this.serverStatusDataGridViewTextBoxColumn.ReadOnly = true;
            this.serverStatusDataGridViewTextBoxColumn.Width = 112;
            // 
            // FrmTicketDet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panelEx1);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.StatusLabel2, this.StatusLabel1 });
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FrmTicketDet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "جزئیات یک رویداد";
            this.Load += new System.EventHandler(this.FrmTicketDet_Load_1);
            this.Controls.SetChildIndex(this.panelEx1, 0);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.groupPanelTaradod.ResumeLayout(false);
            this.groupPanelTaradod.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ticketDetBusinessBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
