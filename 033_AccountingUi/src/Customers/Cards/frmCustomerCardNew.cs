/*
 * Lets the user edit a customer card object handed in by the caller and save it. The constructor
 * keeps that object as the live card and maps its values into a fresh snapshot. Load fills the
 * controls from the card unless its Guid is empty, and the search button picks the linked
 * customer. Saving copies the controls back into the card, calls SaveAsync and closes with OK. On
 * any other close, Dispose maps the snapshot back onto the card, so abandoned edits are undone on
 * the caller's object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using static FormCustom.Utilities;
using PacketParser.BusinessLayer;
using static PacketParser.Utilities;
using Serilog;

namespace AccountingUi.Customers.Cards
{
    public class frmCustomerCardNew : AccountingBaseForm
    {
        #region --> Global Variable

        /// <summary>
        /// The caller's own card instance. Edits are written straight into it, so the caller sees
        /// them without any copy-back.
        /// </summary>
        private CusCardBusiness _currentObject;

        /// <summary>
        /// Snapshot of the card's values at construction, mapped back onto _currentObject when the
        /// dialog closes without OK.
        /// </summary>
        private CusCardBusiness _originalObject;
        /// <summary>
        /// Set on the first Dispose call so the rollback and disposal run once, even though
        /// FormClosed also calls Dispose(true).
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion --> Global Variable

        #region --> Access

        public IMenuAccess Access { get; private set; }

        #endregion --> Access

        #region --> Interface Control

        public frmCustomerCardNew(string contextGuid, CusCardBusiness card, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _currentObject = card;
                _originalObject = new CusCardBusiness(contextGuid);
                Access = menu;
                try
                {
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

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // Only a successful save sets OK, so a cancel, Escape or a window close restores
                // the snapshot into the caller's object.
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

        /// <summary>
        /// Looks up the customer by Guid and shows its FullName. A null result leaves the name box
        /// empty.
        /// </summary>
        async Task SetCustomerAsync(Guid cusGuid)
        {
            try
            {
                var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, cusGuid);
                txtCustomerName.Text = cus?.FullName;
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
                var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                this.CheckVisibility();
                var res = frm.ShowDialog(this);
                // If the picker is cancelled, the card keeps its previous customer.
                if (res != DialogResult.OK) return;
                _currentObject.CusGuid = frm.SelectedGuid;
                await SetCustomerAsync(frm.SelectedGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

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
                // A new card has an empty Guid and keeps the designer defaults: expiry checkbox
                // checked and status Active.
                if (_currentObject.Guid == Guid.Empty) return;
                txtCardNo.Text = _currentObject.CardNo;
                await SetCustomerAsync(_currentObject.CusGuid);

                // The zero-padded yyyy/MM/dd text compares ordinally in date order. Any expiry
                // after 2050/01/01 is read as "no expiry". This matches the save path, which
                // stores a date 40 years ahead when the box is unchecked: for example, 2065/03/01
                // is greater than 2050/01/01.
                if (string.CompareOrdinal(_currentObject.DateExpire.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), "2050/01/01") > 0)
                {
                    TXTDateExpire.MiladiDate = DateTime.Now.Date;
                    // Unchecking raises CheckedChanged, which disables the expiry picker.
                    CBExpireDate.Checked = false;
                }
                else TXTDateExpire.MiladiDate = _currentObject.DateExpire;

                TXTDateStart.MiladiDate = _currentObject.DateStart;
                txtDescription.Text = _currentObject.Description;
                txtCardName.Text = _currentObject.CardName;
                txtPass.Text = _currentObject.Pass;
                if (_currentObject.Status) RBTActive.Checked = true;
                else RBTNoActive.Checked = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CBExpireDate_CheckedChanged(object sender, EventArgs e)
        {
            TXTDateExpire.Enabled = CBExpireDate.Checked;
        }

        /// <summary>
        /// Disposing on close triggers the snapshot rollback right away rather than waiting for the
        /// caller. The _isDisposed flag absorbs any later Dispose call.
        /// </summary>
        private void frmCustomerCardNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Stops a second click from starting another save while SaveAsync is awaited. The
                // finally block re-enables the button.
                btn_sabt.Enabled = false;
                _currentObject.CardNo = txtCardNo.Text.Trim();
                // With the box unchecked, the stored date is midnight 40 years from today,
                // produced by a round trip through the current culture's short date text.
                _currentObject.DateExpire = CBExpireDate.Checked ? TXTDateExpire.MiladiDate : DateTime.Parse(DateTime.Now.Date.AddYears(40).ToShortDateString());
                _currentObject.DateStart = TXTDateStart.MiladiDate;
                _currentObject.Description = txtDescription.Text.Trim();
                _currentObject.CardName = txtCardName.Text.Trim();
                _currentObject.Pass = txtPass.Text.Trim();
                _currentObject.Status = RBTActive.Checked;
                // Only new cards get a Guid and a Modified stamp here. Existing cards keep their
                // Modified value.
                if (_currentObject.Guid == Guid.Empty)
                {
                    _currentObject.Guid = Guid.NewGuid();
                    _currentObject.Modified = DateTime.Now;
                }

                res.AddReturnedValue(await _currentObject.SaveAsync(system));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to the result so it is reported through the same error
                // dialog as save failures.
                res.AddReturnedValue(ex);
            }
            finally
            {
                btn_sabt.Enabled = true;
                // On error the dialog stays open and the edits remain in the card for another try.
                // On success, OK tells Dispose not to roll back.
                if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در ثبت کارت اشخاص"));
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }


        #endregion --> Interface Control

        #region --> Designer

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
        /// Designer layout. CBExpireDate and RBTActive start checked, and these serve as the
        /// defaults for a new card.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmCustomerCardNew));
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
            this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(429, 381);
            this.ucGroupBox1.TabIndex = 11;
            this.ucGroupBox1.Title = "[کارت مشتریان]";
            // 
            // CBExpireDate
            // 
            this.CBExpireDate.AutoSize = true;
            this.CBExpireDate.BackColor = Color.FromArgb(249, 250, 255);
            this.CBExpireDate.Checked = true;
            this.CBExpireDate.CheckState = CheckState.Checked;
            this.CBExpireDate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBExpireDate.ForeColor = Color.FromArgb(98, 116, 125);
            this.CBExpireDate.Location = new Point(121, 36);
            this.CBExpireDate.Margin = new Padding(3, 4, 3, 4);
            this.CBExpireDate.Name = "CBExpireDate";
            this.CBExpireDate.Size = new Size(101, 24);
            this.CBExpireDate.TabIndex = 9;
            this.CBExpireDate.Text = "[تاریخ انقضاء :]";
            this.CBExpireDate.UseVisualStyleBackColor = false;
            this.CBExpireDate.CheckedChanged += new EventHandler(this.CBExpireDate_CheckedChanged);
            // 
            // txtCardNo
            // 
            this.txtCardNo.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtCardNo.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCardNo.Location = new Point(9, 127);
            this.txtCardNo.Margin = new Padding(4);
            this.txtCardNo.Name = "txtCardNo";
            this.txtCardNo.Size = new Size(330, 27);
            this.txtCardNo.TabIndex = 0;
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.BackColor = Color.FromArgb(249, 250, 255);
            this.Label8.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label8.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label8.Location = new Point(343, 130);
            this.Label8.Margin = new Padding(4, 0, 4, 0);
            this.Label8.Name = "Label8";
            this.Label8.Size = new Size(82, 20);
            this.Label8.TabIndex = 86;
            this.Label8.Text = "[شماره کارت :]";
            this.Label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtDescription.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtDescription.Location = new Point(9, 223);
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
            this.RBTNoActive.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.RBTNoActive.ForeColor = Color.FromArgb(98, 116, 125);
            this.RBTNoActive.Location = new Point(203, 66);
            this.RBTNoActive.Margin = new Padding(3, 4, 3, 4);
            this.RBTNoActive.Name = "RBTNoActive";
            this.RBTNoActive.Size = new Size(80, 24);
            this.RBTNoActive.TabIndex = 7;
            this.RBTNoActive.Text = "[غیر فعال]";
            this.RBTNoActive.UseVisualStyleBackColor = false;
            // 
            // RBTActive
            // 
            this.RBTActive.AutoSize = true;
            this.RBTActive.BackColor = Color.FromArgb(249, 250, 255);
            this.RBTActive.Checked = true;
            this.RBTActive.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.RBTActive.ForeColor = Color.FromArgb(98, 116, 125);
            this.RBTActive.Location = new Point(280, 66);
            this.RBTActive.Margin = new Padding(3, 4, 3, 4);
            this.RBTActive.Name = "RBTActive";
            this.RBTActive.Size = new Size(60, 24);
            this.RBTActive.TabIndex = 6;
            this.RBTActive.TabStop = true;
            this.RBTActive.Text = "[فعال]";
            this.RBTActive.UseVisualStyleBackColor = false;
            // 
            // TXTDateStart
            // 
            this.TXTDateStart.AllowNull = false;
            this.TXTDateStart.BackcolorTooltip = Color.Red;
            this.TXTDateStart.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateStart.EnterToTab = true;
            this.TXTDateStart.EscToClose = true;
            this.TXTDateStart.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.TXTDateStart.FocusBackColor = Color.Yellow;
            this.TXTDateStart.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTDateStart.FocusForeColor = Color.Blue;
            this.TXTDateStart.FocusTextSelect = true;
            this.TXTDateStart.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.TXTDateStart.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTDateStart.Location = new Point(243, 35);
            this.TXTDateStart.Margin = new Padding(3, 4, 3, 4);
            this.TXTDateStart.MessageEmptyShowDialog = false;
            this.TXTDateStart.MessegeEmpty = "";
            this.TXTDateStart.MessegeEmptyInFormRight = true;
            this.TXTDateStart.MessegeEmptyShowInForm = false;
            this.TXTDateStart.MiladiDate = new DateTime(2024, 8, 6, 1, 20, 44, 633);
            this.TXTDateStart.Name = "TXTDateStart";
            this.TXTDateStart.RightToLeft = RightToLeft.No;
            this.TXTDateStart.ShowNameOfDayOnToolTip = false;
            this.TXTDateStart.ShowToolTipText = false;
            this.TXTDateStart.Size = new Size(106, 20);
            this.TXTDateStart.TabIndex = 8;
            this.TXTDateStart.TabStop = false;
            this.TXTDateStart.Text = "8/5/2024 1";
            this.TXTDateStart.TextAlign = HorizontalAlignment.Center;
            this.TXTDateStart.TootTipDelay = 500;
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.BackColor = Color.FromArgb(249, 250, 255);
            this.Label7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label7.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label7.Location = new Point(354, 226);
            this.Label7.Margin = new Padding(4, 0, 4, 0);
            this.Label7.Name = "Label7";
            this.Label7.Size = new Size(71, 20);
            this.Label7.TabIndex = 85;
            this.Label7.Text = "[توضیحات :]";
            this.Label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.BackColor = Color.FromArgb(249, 250, 255);
            this.Label5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label5.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label5.Location = new Point(362, 68);
            this.Label5.Margin = new Padding(4, 0, 4, 0);
            this.Label5.Name = "Label5";
            this.Label5.Size = new Size(63, 20);
            this.Label5.TabIndex = 83;
            this.Label5.Text = "[وضعیت :]";
            this.Label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCustomerName
            // 
            this.txtCustomerName.Enabled = false;
            this.txtCustomerName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtCustomerName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCustomerName.Location = new Point(50, 96);
            this.txtCustomerName.Margin = new Padding(4);
            this.txtCustomerName.Name = "txtCustomerName";
            this.txtCustomerName.ReadOnly = true;
            this.txtCustomerName.Size = new Size(289, 27);
            this.txtCustomerName.TabIndex = 74;
            // 
            // TXTDateExpire
            // 
            this.TXTDateExpire.AllowNull = false;
            this.TXTDateExpire.BackcolorTooltip = Color.Red;
            this.TXTDateExpire.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateExpire.EnterToTab = true;
            this.TXTDateExpire.EscToClose = true;
            this.TXTDateExpire.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            this.TXTDateExpire.FocusBackColor = Color.Yellow;
            this.TXTDateExpire.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            this.TXTDateExpire.FocusForeColor = Color.Blue;
            this.TXTDateExpire.FocusTextSelect = true;
            this.TXTDateExpire.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            this.TXTDateExpire.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTDateExpire.Location = new Point(9, 35);
            this.TXTDateExpire.Margin = new Padding(3, 4, 3, 4);
            this.TXTDateExpire.MessageEmptyShowDialog = false;
            this.TXTDateExpire.MessegeEmpty = "";
            this.TXTDateExpire.MessegeEmptyInFormRight = true;
            this.TXTDateExpire.MessegeEmptyShowInForm = false;
            this.TXTDateExpire.MiladiDate = new DateTime(2024, 8, 6, 1, 20, 44, 640);
            this.TXTDateExpire.Name = "TXTDateExpire";
            this.TXTDateExpire.RightToLeft = RightToLeft.No;
            this.TXTDateExpire.ShowNameOfDayOnToolTip = false;
            this.TXTDateExpire.ShowToolTipText = false;
            this.TXTDateExpire.Size = new Size(106, 20);
            this.TXTDateExpire.TabIndex = 10;
            this.TXTDateExpire.TabStop = false;
            this.TXTDateExpire.Text = "8/5/2024 1";
            this.TXTDateExpire.TextAlign = HorizontalAlignment.Center;
            this.TXTDateExpire.TootTipDelay = 500;
            // 
            // LabelX9
            // 
            this.LabelX9.AutoSize = true;
            this.LabelX9.BackColor = Color.FromArgb(249, 250, 255);
            this.LabelX9.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LabelX9.ForeColor = Color.FromArgb(98, 116, 125);
            this.LabelX9.Location = new Point(354, 36);
            this.LabelX9.Margin = new Padding(3, 4, 3, 4);
            this.LabelX9.Name = "LabelX9";
            this.LabelX9.Size = new Size(72, 20);
            this.LabelX9.TabIndex = 81;
            this.LabelX9.Text = "[تاریخ ثبت :]";
            this.LabelX9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtCardName
            // 
            this.txtCardName.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtCardName.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtCardName.Location = new Point(9, 158);
            this.txtCardName.Margin = new Padding(4);
            this.txtCardName.Name = "txtCardName";
            this.txtCardName.Size = new Size(330, 27);
            this.txtCardName.TabIndex = 1;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.BackColor = Color.FromArgb(249, 250, 255);
            this.Label4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label4.Location = new Point(344, 161);
            this.Label4.Margin = new Padding(4, 0, 4, 0);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(81, 20);
            this.Label4.TabIndex = 78;
            this.Label4.Text = "[عنوان کارت :]";
            this.Label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtPass
            // 
            this.txtPass.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtPass.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtPass.Location = new Point(9, 190);
            this.txtPass.Margin = new Padding(4);
            this.txtPass.Name = "txtPass";
            this.txtPass.Size = new Size(330, 27);
            this.txtPass.TabIndex = 2;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.BackColor = Color.FromArgb(249, 250, 255);
            this.Label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label3.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label3.Location = new Point(363, 193);
            this.Label3.Margin = new Padding(4, 0, 4, 0);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(68, 20);
            this.Label3.TabIndex = 75;
            this.Label3.Text = "[رمز عبور :]";
            this.Label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.BackColor = Color.FromArgb(249, 250, 255);
            this.Label2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label2.Location = new Point(347, 101);
            this.Label2.Margin = new Padding(4, 0, 4, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(78, 20);
            this.Label2.TabIndex = 71;
            this.Label2.Text = "[طرف حساب:]";
            this.Label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = Color.Transparent;
            this.btnSearch.CornerType = EnButtonCornerType.Left;
            this.btnSearch.Cursor = Cursors.Hand;
            this.btnSearch.DisplayText = "...";
            this.btnSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearch.IsShowMoreDetails = true;
            this.btnSearch.Location = new Point(9, 95);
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
            this.btn_sabt.BackColor = Color.Transparent;
            this.btn_sabt.CornerType = EnButtonCornerType.Default;
            this.btn_sabt.Cursor = Cursors.Hand;
            this.btn_sabt.DisplayText = "[تایید (F5)]";
            this.btn_sabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_sabt.IsShowMoreDetails = false;
            this.btn_sabt.Location = new Point(172, 342);
            this.btn_sabt.Margin = new Padding(4, 5, 4, 5);
            this.btn_sabt.Name = "btn_sabt";
            this.btn_sabt.RightToLeft = RightToLeft.Yes;
            this.btn_sabt.Size = new Size(167, 30);
            this.btn_sabt.TabIndex = 4;
            this.btn_sabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_sabt.Type = EnButtonType.Ok;
            this.btn_sabt.OnClick += new UcButtons.OnClickEventHandler(this.btn_sabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = EnButtonCornerType.Default;
            this.btn_cancel.Cursor = Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(8, 342);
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
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(429, 381);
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
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomerCardNew";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[مدیریت کارت های مشتریان]";
            this.FormClosed += new FormClosedEventHandler(this.frmCustomerCardNew_FormClosed);
            this.Load += new EventHandler(this.frmCustomerCardNew_Load);
            this.KeyDown += new KeyEventHandler(this.frmCustomerCardNew_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion --> Designer
    }
}
