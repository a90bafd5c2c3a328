/*
 * Edits one customer card in a modal dialog. The Load handler copies the card's fields into the
 * controls, Save writes them back onto the same CusCardBusiness instance and saves it, and the
 * customer is picked through FrmCustomerMainNew. Because the dialog edits the caller's object in
 * place, the constructor maps it into _originalObject as a snapshot. Dispose maps that snapshot
 * back unless the dialog ended with OK. FormClosed calls Dispose directly, and the _isDisposed
 * flag makes any later Dispose, such as the caller's using block, return at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Customers.Cards
{
    public class frmCustomerCardNew : AccountingBaseForm
    {
        /// <summary>
        /// The card passed in by the caller; every field set in Save lands on this same instance,
        /// which is also the one SaveAsync saves.
        /// </summary>
        private CusCardBusiness _currentObject;
        /// <summary>
        /// Snapshot filled from the incoming card in the constructor; Dispose maps it back onto
        /// _currentObject when the dialog did not end with OK.
        /// </summary>
        private CusCardBusiness _originalObject;


        /// <summary>
        /// Set at the start of the first Dispose; both the guard there and the IsDisposed property
        /// read it.
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        private UcGroupBox ucGroupBox1;
        internal CheckBox CBExpireDate;
        internal TextBox txtCardNo;
        internal Label Label8;
        internal TextBox txtDescription;
        internal RadioButton RBTNoActive;
        internal RadioButton RBTActive;
        internal DateBoxFa TXTDateStart;
        internal Label Label7;
        internal Label Label5;
        internal TextBox txtCustomerName;
        internal DateBoxFa TXTDateExpire;
        internal Label LabelX9;
        internal TextBox txtCardName;
        internal Label Label4;
        internal TextBox txtPass;
        internal Label Label3;
        internal Label Label2;
        private UcButtons btnSearch;
        private UcButtons btn_sabt;
        private UcButtons btn_cancel;

        /// <summary>
        /// True once this form's Dispose has begun, even if base.Dispose then failed and was only
        /// logged.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Fills the read-only name box for a customer Guid; a failed lookup is logged and leaves
        /// the box as it was.
        /// </summary>
        private async Task SetCustomerAsync(Guid cusGuid)
        {
            try
            {
                var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, cusGuid);
                // A customer that is not found clears the name box instead of throwing.
                txtCustomerName.Text = cus?.FullName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose is also called from FormClosed, so this flag keeps the rollback and the
                // disposal from running twice.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // On any close other than a successful save, the mapper copies _originalObject
                // back onto _currentObject. Its task is not awaited, so its failures never reach
                // this catch.
                if (DialogResult != DialogResult.OK)
                {
                    try
                    {
                        CusCardMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }


                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmCustomerCardNew(string contextGuid, CusCardBusiness card, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                // Controls are built first; they are filled from the card only in the Load
                // handler.
                InitializeComponent();
                _currentObject = card;
                Access = menu;
                try
                {
                    _originalObject = new CusCardBusiness(ContextGuid);
                    // The mapper runs with the incoming card and _originalObject; the task is not
                    // awaited, so this catch only sees exceptions thrown before the task is
                    // returned.
                    CusCardMapper.Instance.MapAsync(ContextGuid, _currentObject, _originalObject);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private async void btnSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                var fr = new FrmCustomerMainNew(ContextGuid, Access,
                    true);
                this.CheckVisibility(nameof(btnSearch_OnClick));
                // Any result other than OK leaves both the card's customer and the name box
                // unchanged.
                if (fr.ShowDialog(this) != DialogResult.OK)
                    return;
                // The customer Guid is set before the name lookup, so the card keeps the selection
                // even when the lookup fails and the name box stays as it was.
                _currentObject.CusGuid = fr.SelectedGuid;
                await SetCustomerAsync(fr.SelectedGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Escape and F5 go through the buttons' PerformClick, so the keys follow the same paths as
        /// clicking Cancel or Save.
        /// </summary>
        private void frmCustomerCardNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:

                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:

                        btn_sabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// DialogResult is set to Cancel before closing, so Dispose maps the snapshot back.
        /// </summary>
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void frmCustomerCardNew_Load(object sender, EventArgs e)
        {
            try
            {
                // A card with an empty Guid is new, so its fields are left at their designer
                // defaults: expiry enabled, status active.
                if (_currentObject.Guid == Guid.Empty)
                    return;


                txtCardNo.Text = _currentObject.CardNo;
                // Awaited here, so the date, text and status fields are filled only after the
                // customer lookup finishes.
                await SetCustomerAsync(_currentObject.CusGuid);

                // An expiry later than 2050/01/01 is read as "no expiry": the box shows today and
                // the checkbox is cleared. The check compares "yyyy/MM/dd" strings ordinally,
                // which only orders correctly because the invariant culture fixes zero-padded,
                // most-significant-first fields.
                if (string.CompareOrdinal(_currentObject.DateExpire.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), "2050/01/01") > 0)
                {
                    // Example: a card saved with no expiry on 2024/01/11 holds 2064/01/11, which
                    // sorts after "2050/01/01". Clearing the checkbox also fires
                    // CBExpireDate_CheckedChanged, which disables the date box.
                    TXTDateExpire.MiladiDate = DateTime.Now.Date;
                    CBExpireDate.Checked = false;
                }
                else
                {
                    // The checkbox keeps its designer value (checked), so the stored date stays
                    // editable.
                    TXTDateExpire.MiladiDate = _currentObject.DateExpire;
                }

                TXTDateStart.MiladiDate = _currentObject.DateStart;
                txtDescription.Text = _currentObject.Description;

                txtCardName.Text = _currentObject.CardName;
                txtPass.Text = _currentObject.Pass;
                // Both radio buttons sit directly on the form, so checking one clears the other.
                if (_currentObject.Status)
                    RBTActive.Checked = true;
                else
                    RBTNoActive.Checked = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The expiry box is editable only while expiry is on, and Save reads it only in that case.
        /// </summary>
        private void CBExpireDate_CheckedChanged(object sender, EventArgs e)
        {
            TXTDateExpire.Enabled = CBExpireDate.Checked;
        }

        /// <summary>
        /// Runs the rollback check and disposal as soon as the form closes; DialogResult is already
        /// final at this point.
        /// </summary>
        private void frmCustomerCardNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The button stays disabled while the save is pending so a second click or F5
                // cannot start another save. The finally block always enables it again.
                btn_sabt.Enabled = false;
                _currentObject.CardNo = txtCardNo.Text.Trim();
                // A checked box stores the date box value unchanged.
                if (CBExpireDate.Checked == true)
                {
                    _currentObject.DateExpire = TXTDateExpire.MiladiDate;
                }
                else
                {
                    // With no expiry chosen, the card gets today plus 40 years. Load treats only
                    // dates past 2050/01/01 as unlimited, so a card saved this way before 2011
                    // would reopen with a fixed expiry date.
                    var date = DateTime.Now.Date;
                    // Example: a save on 2024/01/11 gives 2064/01/11. Each save with the box
                    // cleared moves the date to 40 years after that save day.
                    date = date.AddYears(40);
                    // The date goes through ToShortDateString and back through DateTime.Parse
                    // under the current culture; both use the same culture on one machine, so the
                    // time part is dropped and the date stays the same.
                    _currentObject.DateExpire = DateTime.Parse(date.ToShortDateString());
                }

                _currentObject.DateStart = TXTDateStart.MiladiDate;
                _currentObject.Description = txtDescription.Text.Trim();

                _currentObject.CardName = txtCardName.Text.Trim();
                _currentObject.Pass = txtPass.Text.Trim();
                // Status is true only when the Active button is checked; RBTNoActive checked, or
                // neither button checked, gives false.
                _currentObject.Status = RBTActive.Checked == true;


                // A new card gets its Guid and Modified stamp only here, just before saving.
                // Existing cards keep the Modified value they already have.
                if (_currentObject.Guid == Guid.Empty)
                {
                    _currentObject.Guid = Guid.NewGuid();
                    _currentObject.Modified = DateTime.Now;
                }

                // Errors returned by the save and thrown exceptions are both gathered in res. The
                // form closes with OK only when res reports no error.
                res.AddReturnedValue(await _currentObject.SaveAsync(system));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception becomes an error in res, so the finally block shows it instead of
                // closing.
                res.AddReturnedValue(ex);
            }
            finally
            {
                btn_sabt.Enabled = true;

                // After a failed save, the form stays open and the edited values stay on
                // _currentObject. A new card also keeps the Guid assigned above, so a retry saves
                // under that same Guid without setting Modified again. Cancelling afterwards maps
                // the snapshot back.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در ثبت کارت اشخاص".GetTranslate());
                }
                else
                {
                    // OK is set before Close, so Dispose skips the rollback and the caller's
                    // ShowDialog returns OK.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Controls sit at fixed positions on a 429×408 client area. ucGroupBox1 is added last,
        /// which puts it at the back of the z-order, so the fields drawn over it stay visible. The
        /// designer leaves the expiry checkbox and RBTActive checked, and a new card keeps those
        /// defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new UcGroupBox();
            this.CBExpireDate = new CheckBox();
            this.txtCardNo = new TextBox();
            this.Label8 = new Label();
            this.txtDescription = new TextBox();
            this.RBTNoActive = new RadioButton();
            this.RBTActive = new RadioButton();
            this.TXTDateStart = new DateBoxFa();
            this.Label7 = new Label();
            this.Label5 = new Label();
            this.txtCustomerName = new TextBox();
            this.TXTDateExpire = new DateBoxFa();
            this.LabelX9 = new Label();
            this.txtCardName = new TextBox();
            this.Label4 = new Label();
            this.txtPass = new TextBox();
            this.Label3 = new Label();
            this.Label2 = new Label();
            this.btnSearch = new UcButtons();
            this.btn_sabt = new UcButtons();
            this.btn_cancel = new UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(429, 408);
            this.ucGroupBox1.TabIndex = 11;
            this.ucGroupBox1.Title = "[کارت مشتریان]";
            // 
            // CBExpireDate
            // 
            this.CBExpireDate.AutoSize = true;
            this.CBExpireDate.BackColor = Color.FromArgb(249, 250, 255);
            this.CBExpireDate.Checked = true;
            this.CBExpireDate.CheckState = CheckState.Checked;
            this.CBExpireDate.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.CBExpireDate.ForeColor = Color.FromArgb(98, 116, 125);
            this.CBExpireDate.Location = new Point(126, 53);
            this.CBExpireDate.Margin = new Padding(3, 4, 3, 4);
            this.CBExpireDate.Name = "CBExpireDate";
            this.CBExpireDate.Size = new Size(155, 32);
            this.CBExpireDate.TabIndex = 9;
            this.CBExpireDate.Text = "[تاریخ انقضاء :]";
            this.CBExpireDate.UseVisualStyleBackColor = false;
            this.CBExpireDate.CheckedChanged += new EventHandler(this.CBExpireDate_CheckedChanged);
            // 
            // txtCardNo
            // 
            this.txtCardNo.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.txtCardNo.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCardNo.Location = new Point(14, 144);
            this.txtCardNo.Margin = new Padding(4);
            this.txtCardNo.Name = "txtCardNo";
            this.txtCardNo.Size = new Size(330, 35);
            this.txtCardNo.TabIndex = 0;
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.BackColor = Color.FromArgb(249, 250, 255);
            this.Label8.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label8.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label8.Location = new Point(348, 147);
            this.Label8.Margin = new Padding(4, 0, 4, 0);
            this.Label8.Name = "Label8";
            this.Label8.Size = new Size(125, 28);
            this.Label8.TabIndex = 86;
            this.Label8.Text = "[شماره کارت :]";
            this.Label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.txtDescription.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtDescription.Location = new Point(14, 240);
            this.txtDescription.Margin = new Padding(4);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            this.txtDescription.Size = new Size(330, 102);
            this.txtDescription.TabIndex = 3;
            // 
            // RBTNoActive
            // 
            this.RBTNoActive.AutoSize = true;
            this.RBTNoActive.BackColor = Color.FromArgb(249, 250, 255);
            this.RBTNoActive.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.RBTNoActive.ForeColor = Color.FromArgb(98, 116, 125);
            this.RBTNoActive.Location = new Point(225, 83);
            this.RBTNoActive.Margin = new Padding(3, 4, 3, 4);
            this.RBTNoActive.Name = "RBTNoActive";
            this.RBTNoActive.Size = new Size(120, 32);
            this.RBTNoActive.TabIndex = 7;
            this.RBTNoActive.Text = "[غیر فعال]";
            this.RBTNoActive.UseVisualStyleBackColor = false;
            // 
            // RBTActive
            // 
            this.RBTActive.AutoSize = true;
            this.RBTActive.BackColor = Color.FromArgb(249, 250, 255);
            this.RBTActive.Checked = true;
            this.RBTActive.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.RBTActive.ForeColor = Color.FromArgb(98, 116, 125);
            this.RBTActive.Location = new Point(302, 83);
            this.RBTActive.Margin = new Padding(3, 4, 3, 4);
            this.RBTActive.Name = "RBTActive";
            this.RBTActive.Size = new Size(92, 32);
            this.RBTActive.TabIndex = 6;
            this.RBTActive.TabStop = true;
            this.RBTActive.Text = "[فعال]";
            this.RBTActive.UseVisualStyleBackColor = false;
            // 
            // TXTDateStart
            // 
            this.TXTDateStart.AllowNull = false;
            this.TXTDateStart.BackcolorTooltip = Color.Red;
            this.TXTDateStart.Border.CornerType = eCornerType.Square;
            this.TXTDateStart.EnterToTab = true;
            this.TXTDateStart.EscToClose = true;
            this.TXTDateStart.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDateStart.FocusBackColor = Color.Yellow;
            this.TXTDateStart.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTDateStart.FocusForeColor = Color.Blue;
            this.TXTDateStart.FocusTextSelect = true;
            this.TXTDateStart.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.TXTDateStart.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTDateStart.Location = new Point(248, 52);
            this.TXTDateStart.Margin = new Padding(3, 4, 3, 4);
            this.TXTDateStart.MessageEmptyShowDialog = false;
            this.TXTDateStart.MessegeEmpty = "";
            this.TXTDateStart.MessegeEmptyInFormRight = true;
            this.TXTDateStart.MessegeEmptyShowInForm = false;
            this.TXTDateStart.MiladiDate = new DateTime(2024, 1, 11, 17, 10, 18, 465);
            this.TXTDateStart.Name = "TXTDateStart";
            this.TXTDateStart.RightToLeft = RightToLeft.No;
            this.TXTDateStart.ShowNameOfDayOnToolTip = false;
            this.TXTDateStart.ShowToolTipText = false;
            this.TXTDateStart.Size = new Size(106, 20);
            this.TXTDateStart.TabIndex = 8;
            this.TXTDateStart.TabStop = false;
            this.TXTDateStart.Text = "1/11/2024 ";
            this.TXTDateStart.TextAlign = HorizontalAlignment.Center;
            this.TXTDateStart.TootTipDelay = 500;
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.BackColor = Color.FromArgb(249, 250, 255);
            this.Label7.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label7.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label7.Location = new Point(359, 243);
            this.Label7.Margin = new Padding(4, 0, 4, 0);
            this.Label7.Name = "Label7";
            this.Label7.Size = new Size(111, 28);
            this.Label7.TabIndex = 85;
            this.Label7.Text = "[توضیحات :]";
            this.Label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.BackColor = Color.FromArgb(249, 250, 255);
            this.Label5.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label5.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label5.Location = new Point(367, 85);
            this.Label5.Margin = new Padding(4, 0, 4, 0);
            this.Label5.Name = "Label5";
            this.Label5.Size = new Size(97, 28);
            this.Label5.TabIndex = 83;
            this.Label5.Text = "[وضعیت :]";
            this.Label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCustomerName
            // 
            this.txtCustomerName.Enabled = false;
            this.txtCustomerName.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.txtCustomerName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCustomerName.Location = new Point(55, 113);
            this.txtCustomerName.Margin = new Padding(4);
            this.txtCustomerName.Name = "txtCustomerName";
            this.txtCustomerName.ReadOnly = true;
            this.txtCustomerName.Size = new Size(289, 35);
            this.txtCustomerName.TabIndex = 74;
            // 
            // TXTDateExpire
            // 
            this.TXTDateExpire.AllowNull = false;
            this.TXTDateExpire.BackcolorTooltip = Color.Red;
            this.TXTDateExpire.Border.CornerType = eCornerType.Square;
            this.TXTDateExpire.EnterToTab = true;
            this.TXTDateExpire.EscToClose = true;
            this.TXTDateExpire.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDateExpire.FocusBackColor = Color.Yellow;
            this.TXTDateExpire.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTDateExpire.FocusForeColor = Color.Blue;
            this.TXTDateExpire.FocusTextSelect = true;
            this.TXTDateExpire.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.TXTDateExpire.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTDateExpire.Location = new Point(14, 52);
            this.TXTDateExpire.Margin = new Padding(3, 4, 3, 4);
            this.TXTDateExpire.MessageEmptyShowDialog = false;
            this.TXTDateExpire.MessegeEmpty = "";
            this.TXTDateExpire.MessegeEmptyInFormRight = true;
            this.TXTDateExpire.MessegeEmptyShowInForm = false;
            this.TXTDateExpire.MiladiDate = new DateTime(2024, 1, 11, 17, 10, 18, 481);
            this.TXTDateExpire.Name = "TXTDateExpire";
            this.TXTDateExpire.RightToLeft = RightToLeft.No;
            this.TXTDateExpire.ShowNameOfDayOnToolTip = false;
            this.TXTDateExpire.ShowToolTipText = false;
            this.TXTDateExpire.Size = new Size(106, 20);
            this.TXTDateExpire.TabIndex = 10;
            this.TXTDateExpire.TabStop = false;
            this.TXTDateExpire.Text = "1/11/2024 ";
            this.TXTDateExpire.TextAlign = HorizontalAlignment.Center;
            this.TXTDateExpire.TootTipDelay = 500;
            // 
            // LabelX9
            // 
            this.LabelX9.AutoSize = true;
            this.LabelX9.BackColor = Color.FromArgb(249, 250, 255);
            this.LabelX9.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.LabelX9.ForeColor = Color.FromArgb(98, 116, 125);
            this.LabelX9.Location = new Point(359, 53);
            this.LabelX9.Margin = new Padding(3, 4, 3, 4);
            this.LabelX9.Name = "LabelX9";
            this.LabelX9.Size = new Size(110, 28);
            this.LabelX9.TabIndex = 81;
            this.LabelX9.Text = "[تاریخ ثبت :]";
            this.LabelX9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtCardName
            // 
            this.txtCardName.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.txtCardName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCardName.Location = new Point(14, 175);
            this.txtCardName.Margin = new Padding(4);
            this.txtCardName.Name = "txtCardName";
            this.txtCardName.Size = new Size(330, 35);
            this.txtCardName.TabIndex = 1;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.BackColor = Color.FromArgb(249, 250, 255);
            this.Label4.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label4.Location = new Point(349, 178);
            this.Label4.Margin = new Padding(4, 0, 4, 0);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(125, 28);
            this.Label4.TabIndex = 78;
            this.Label4.Text = "[عنوان کارت :]";
            this.Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtPass
            // 
            this.txtPass.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.txtPass.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtPass.Location = new Point(14, 207);
            this.txtPass.Margin = new Padding(4);
            this.txtPass.Name = "txtPass";
            this.txtPass.Size = new Size(330, 35);
            this.txtPass.TabIndex = 2;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.BackColor = Color.FromArgb(249, 250, 255);
            this.Label3.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label3.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label3.Location = new Point(368, 210);
            this.Label3.Margin = new Padding(4, 0, 4, 0);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(95, 28);
            this.Label3.TabIndex = 75;
            this.Label3.Text = "[رمز عبور :]";
            this.Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.BackColor = Color.FromArgb(249, 250, 255);
            this.Label2.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.Label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label2.Location = new Point(352, 118);
            this.Label2.Margin = new Padding(4, 0, 4, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(121, 28);
            this.Label2.TabIndex = 71;
            this.Label2.Text = "[طرف حساب:]";
            this.Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = Color.Transparent;
            this.btnSearch.CornerType = EnButtonCornerType.Rounded;
            this.btnSearch.Cursor = Cursors.Hand;
            this.btnSearch.DisplayText = "...";
            this.btnSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearch.IsShowMoreDetails = true;
            this.btnSearch.Location = new Point(14, 112);
            this.btnSearch.Margin = new Padding(4, 5, 4, 5);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.RightToLeft = RightToLeft.Yes;
            this.btnSearch.Size = new Size(33, 28);
            this.btnSearch.TabIndex = 88;
            this.btnSearch.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Type = EnButtonType.Normal;
            this.btnSearch.OnClick += new UcButtons.OnClickEventHandler(this.btnSearch_OnClick);
            // 
            // btn_sabt
            // 
            this.btn_sabt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btn_sabt.BackColor = Color.Transparent;
            this.btn_sabt.CornerType = EnButtonCornerType.Normal;
            this.btn_sabt.Cursor = Cursors.Hand;
            this.btn_sabt.DisplayText = "[تایید (F5)]";
            this.btn_sabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_sabt.IsShowMoreDetails = false;
            this.btn_sabt.Location = new Point(177, 359);
            this.btn_sabt.Margin = new Padding(4, 5, 4, 5);
            this.btn_sabt.Name = "btn_sabt";
            this.btn_sabt.RightToLeft = RightToLeft.Yes;
            this.btn_sabt.Size = new Size(167, 30);
            this.btn_sabt.TabIndex = 4;
            this.btn_sabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Type = EnButtonType.Primary;
            this.btn_sabt.OnClick += new UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = EnButtonCornerType.Normal;
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(13, 359);
            this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(156, 30);
            this.btn_cancel.TabIndex = 5;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = EnButtonType.Normal;
            this.btn_cancel.OnClick += new UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmCustomerCardNew
            // 
            this.AutoScaleDimensions = new SizeF(12F, 30F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(429, 408);
            this.Controls.Add(this.btn_sabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.CBExpireDate);
            this.Controls.Add(this.txtCardNo);
            this.Controls.Add(this.Label8);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.RBTNoActive);
            this.Controls.Add(this.RBTActive);
            this.Controls.Add(this.TXTDateStart);
            this.Controls.Add(this.Label7);
            this.Controls.Add(this.Label5);
            this.Controls.Add(this.txtCustomerName);
            this.Controls.Add(this.TXTDateExpire);
            this.Controls.Add(this.LabelX9);
            this.Controls.Add(this.txtCardName);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomerCardNew";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmCustomerCardNew_FormClosed);
            this.Load += new EventHandler(this.frmCustomerCardNew_Load);
            this.KeyDown += new KeyEventHandler(this.frmCustomerCardNew_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
