/*
 * Windows Forms dialog that shows one Company record in text boxes, lets the user change it and
 * saves it. The constructor chosen sets the mode: a fresh Company, one loaded asynchronously by
 * id, or a supplied Company shown with the accept button disabled. FillForm copies the object into
 * the controls and GetData copies them back. On accept, the data is validated, saved and the form
 * closes with a dialog result. The loader, the accept handler and Dispose share a single
 * CancellationTokenSource, and each of them cancels whatever it held before.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using Serilog;
using TimeAttendance.ValidatorAttribute.Company;
using TimeAttendanceDAL.Dal.Other;

#endregion

namespace TimeAttendanceUI.Forms.Bimeh
{
    public class FrmCompany : FormExtention
    {
        /// <summary>
        /// The record the form shows and saves. In the edit constructor it stays null until
        /// LoadDataAsync assigns it, so FillForm and GetData must not run before the load
        /// completes.
        /// </summary>
        private Company _clsCompany;
        private bool _isDisposed;

        /// <summary>
        /// Shared by loading and saving. Each new operation cancels the previous source before
        /// replacing it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes a second Dispose call a no-op, so the token and the components
                // are not disposed twice.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                // Cancel comes before Dispose so a load still awaiting Company.GetAsync sees
                // cancellation, which LoadDataAsync swallows, rather than a disposed token.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        private string _frmText = "";

        #region --------------------------------------------------------------------------------------------------- Constructor

        public FrmCompany(string contextGuid) : base(contextGuid, true, true)
        {
            // This add path starts from an empty Company and performs no load.
            _frmText = "[افزودن شرکت جدید]";
            InitializeComponent();
            _clsCompany = new Company();

            txtWorkShopNo.Focus();

            // This default rate only reaches the record when GetData parses the text on accept.
            TxtNerkh.Text = "23";
        }

        public FrmCompany(string contextGuid, short id) : base(contextGuid, true, true)
        {
            _frmText = "[ویرایش شرکت]";
            InitializeComponent();

            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;

            // The discarded Waiter receives the already-running load task. The constructor returns
            // before the data arrives.
            var _ = new Waiter("بارگذاری داده", this, LoadDataAsync(id, token));

            txtWorkShopNo.Focus();
        }

        public FrmCompany(string contextGuid, Company pCompany) : base(contextGuid, true, true)
        {
            _frmText = "[مشاهده لاگ عملکرد کاربران ( قفط خواندنی ) اطلاعات شرکت]";
            InitializeComponent();
            _clsCompany = pCompany;
            Text = _frmText.GetTranslate();
            // Here the record comes from the caller, so the form is filled at once and no token is
            // created.
            FillForm();
            BtnAccept.Enabled = false;
            txtWorkShopNo.Focus();
        }

        #endregion --------------------------------------------------------------------------------------------------

        #region --------------------------------------------------------------------------------------------------- Load Data

        /// <summary>
        /// Only the edit constructor calls this; the read-only constructor sets the window title
        /// from _frmText itself. A cancelled load ends quietly, and any other failure is only logged.
        /// </summary>
        private async Task LoadDataAsync(short companyId, CancellationToken token)
        {
            try
            {
                Text = _frmText.GetTranslate();

                // The edit constructor never assigns _clsCompany, so this branch always runs
                // there. An id of zero or less yields a blank Company instead of a fetch.
                if (_clsCompany == null)
                {
                    if (companyId > 0)
                    {
                        _clsCompany = await Company.GetAsync(ContextGuid, companyId, token);
                    }
                    else
                    {
                        _clsCompany = new Company();
                    }
                }

                FillForm();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        private void FillForm()
        {
            // This method and GetData mirror each other over the same nine fields, so a new field
            // must be added to both or it will not round-trip.
            TxtNameCo.Text = _clsCompany.Name;

            TxtNameEmployer.Text = _clsCompany.NameKarfarma;

            TxtAddressCompany.Text = _clsCompany.Address;

            TxtNerkh.Text = _clsCompany.NerkhBimeh.ToString();

            txtWorkShopNo.Text = _clsCompany.Code;

            TxtNOPeyman.Text = _clsCompany.NoPeyman;

            TxtWorkShopName.Text = _clsCompany.NameWorkShop;

            TxtInsuranceBranch.Text = _clsCompany.InsuranceBranch;

            txtWorkShopAddress.Text = _clsCompany.AddressWorkShop;
        }

        #endregion ------------------------------------------------------------------------------------ Load Data

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // OK_Click is an event of the base form. The accept handler is attached to it here,
            // after base.OnLoad.
            OK_Click += BtnAccept_Click;

            BtnCancel.Click += BtnCancel_Click;
        }

        #region --------------------------------------------------------------------------------------------------- Method - Sefl

        private void GetData()
        {
            _clsCompany.Name = TxtNameCo.Text;

            _clsCompany.NameKarfarma = TxtNameEmployer.Text;

            _clsCompany.Address = TxtAddressCompany.Text;

            // The rate box holds at most five characters and its text is converted to an int with
            // ParseToInt(0). FillForm writes it back with ToString.
            _clsCompany.NerkhBimeh = TxtNerkh.Text.ParseToInt(0);

            _clsCompany.Code = txtWorkShopNo.Text;

            _clsCompany.NoPeyman = TxtNOPeyman.Text;

            _clsCompany.InsuranceBranch = TxtInsuranceBranch.Text;

            _clsCompany.NameWorkShop = TxtWorkShopName.Text;

            _clsCompany.AddressWorkShop = txtWorkShopAddress.Text;
        }

        #endregion ----------------------------------------------------------------------------------- Method - Sefl

        #region --------------------------------------------------------------------------------------------------- Event

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // GetData must run first because the validator and SaveAsync both read
                // _clsCompany, not the text boxes.
                GetData();

                var result = CompanyValidation.CheckValidation(ContextGuid, _clsCompany, true);

                // Replacing the source cancels a load that may still be running, so it cannot
                // overwrite the fields being saved.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // Ignore and Yes save, and Cancel closes without saving. Any other validation
                // result leaves the form open with the user's input intact.
                switch (result)
                {
                    case DialogResult.Ignore:
                    case DialogResult.Yes:
                        var ok = await _clsCompany.SaveAsync(token);
                        // A failed save still closes the dialog, but the caller receives Cancel
                        // instead of OK.
                        DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
                        ResetControlChanged();
                        Company.Reset();
                        Close();
                        break;

                    case DialogResult.Cancel:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The method is async void, so an exception that escaped here would not reach any
                // awaiting caller. Logging it is the only handling.
                Log.Error(ex, string.Empty);
            }
        }

        #endregion ------------------------------------------------------------------------------------------- Event
        #region --------------------------------------------------------------------------------------------------- Windows Form Designer generated code

        /// <summary>
        /// Designer controls. The form code only reads and writes the text boxes, whose MaxLength
        /// values are set in InitializeComponent: ten for txtWorkShopNo, three for TxtNOPeyman, and
        /// one hundred for the name and address boxes.
        /// </summary>
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtNerkh;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtAddressCompany;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtNameEmployer;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtNameCo;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtNOPeyman;
        private DevComponents.DotNetBar.Controls.TextBoxX txtWorkShopNo;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtInsuranceBranch;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtWorkShopName;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.Controls.TextBoxX txtWorkShopAddress;
        private DevComponents.DotNetBar.LabelX labelX9;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.groupPanel7 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.TxtInsuranceBranch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtWorkShopName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtWorkShopNo = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtNOPeyman = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtNerkh = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtAddressCompany = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtNameEmployer = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtWorkShopAddress = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtNameCo = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            this.groupPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.groupPanel7);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(601, 337);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(15, 281);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(121, 281);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(95, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // groupPanel7
            // 
            this.groupPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel7.Controls.Add(this.TxtInsuranceBranch);
            this.groupPanel7.Controls.Add(this.TxtWorkShopName);
            this.groupPanel7.Controls.Add(this.txtWorkShopNo);
            this.groupPanel7.Controls.Add(this.TxtNOPeyman);
            this.groupPanel7.Controls.Add(this.label1);
            this.groupPanel7.Controls.Add(this.TxtNerkh);
            this.groupPanel7.Controls.Add(this.TxtAddressCompany);
            this.groupPanel7.Controls.Add(this.TxtNameEmployer);
            this.groupPanel7.Controls.Add(this.txtWorkShopAddress);
            this.groupPanel7.Controls.Add(this.TxtNameCo);
            this.groupPanel7.Controls.Add(this.labelX6);
            this.groupPanel7.Controls.Add(this.labelX8);
            this.groupPanel7.Controls.Add(this.labelX4);
            this.groupPanel7.Controls.Add(this.labelX3);
            this.groupPanel7.Controls.Add(this.labelX2);
            this.groupPanel7.Controls.Add(this.labelX9);
            this.groupPanel7.Controls.Add(this.labelX7);
            this.groupPanel7.Controls.Add(this.labelX1);
            this.groupPanel7.Controls.Add(this.labelX5);
            this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupPanel7.Location = new System.Drawing.Point(15, 12);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new System.Drawing.Size(574, 264);
            this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel7.Style.BackColorGradientAngle = 90;
            this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel7.Style.BorderLeftWidth = 3;
            this.groupPanel7.Style.BorderRightWidth = 3;
            this.groupPanel7.Style.BorderTopWidth = 3;
            this.groupPanel7.Style.CornerDiameter = 4;
            this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.TabIndex = 0;
            // 
            // TxtInsuranceBranch
            // 
            this.TxtInsuranceBranch.Border.Class = "TextBoxBorder";
            this.TxtInsuranceBranch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtInsuranceBranch.Location = new System.Drawing.Point(235, 172);
            this.TxtInsuranceBranch.MaxLength = 100;
            this.TxtInsuranceBranch.Name = "TxtInsuranceBranch";
            this.TxtInsuranceBranch.Size = new System.Drawing.Size(148, 21);
            this.TxtInsuranceBranch.TabIndex = 14;
            // 
            // TxtWorkShopName
            // 
            this.TxtWorkShopName.Border.Class = "TextBoxBorder";
            this.TxtWorkShopName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtWorkShopName.Location = new System.Drawing.Point(3, 172);
            this.TxtWorkShopName.MaxLength = 100;
            this.TxtWorkShopName.Name = "TxtWorkShopName";
            this.TxtWorkShopName.Size = new System.Drawing.Size(151, 21);
            this.TxtWorkShopName.TabIndex = 16;
            // 
            // txtWorkShopNo
            // 
            this.txtWorkShopNo.Border.Class = "TextBoxBorder";
            this.txtWorkShopNo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtWorkShopNo.Location = new System.Drawing.Point(235, 145);
            this.txtWorkShopNo.MaxLength = 10;
            this.txtWorkShopNo.Name = "txtWorkShopNo";
            this.txtWorkShopNo.Size = new System.Drawing.Size(148, 21);
            this.txtWorkShopNo.TabIndex = 10;
            // 
            // TxtNOPeyman
            // 
            this.TxtNOPeyman.Border.Class = "TextBoxBorder";
            this.TxtNOPeyman.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtNOPeyman.Location = new System.Drawing.Point(3, 145);
            this.TxtNOPeyman.MaxLength = 3;
            this.TxtNOPeyman.Name = "TxtNOPeyman";
            this.TxtNOPeyman.Size = new System.Drawing.Size(151, 21);
            this.TxtNOPeyman.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(297, 118);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "%";
            // 
            // TxtNerkh
            // 
            this.TxtNerkh.Border.Class = "TextBoxBorder";
            this.TxtNerkh.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtNerkh.Location = new System.Drawing.Point(323, 118);
            this.TxtNerkh.MaxLength = 5;
            this.TxtNerkh.Name = "TxtNerkh";
            this.TxtNerkh.Size = new System.Drawing.Size(60, 21);
            this.TxtNerkh.TabIndex = 7;
            // 
            // TxtAddressCompany
            // 
            this.TxtAddressCompany.Border.Class = "TextBoxBorder";
            this.TxtAddressCompany.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtAddressCompany.Location = new System.Drawing.Point(3, 57);
            this.TxtAddressCompany.MaxLength = 100;
            this.TxtAddressCompany.Multiline = true;
            this.TxtAddressCompany.Name = "TxtAddressCompany";
            this.TxtAddressCompany.Size = new System.Drawing.Size(380, 55);
            this.TxtAddressCompany.TabIndex = 5;
            // 
            // TxtNameEmployer
            // 
            this.TxtNameEmployer.Border.Class = "TextBoxBorder";
            this.TxtNameEmployer.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtNameEmployer.Location = new System.Drawing.Point(3, 30);
            this.TxtNameEmployer.MaxLength = 100;
            this.TxtNameEmployer.Name = "TxtNameEmployer";
            this.TxtNameEmployer.Size = new System.Drawing.Size(380, 21);
            this.TxtNameEmployer.TabIndex = 3;
            // 
            // txtWorkShopAddress
            // 
            this.txtWorkShopAddress.Border.Class = "TextBoxBorder";
            this.txtWorkShopAddress.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtWorkShopAddress.Location = new System.Drawing.Point(3, 199);
            this.txtWorkShopAddress.MaxLength = 100;
            this.txtWorkShopAddress.Multiline = true;
            this.txtWorkShopAddress.Name = "txtWorkShopAddress";
            this.txtWorkShopAddress.Size = new System.Drawing.Size(380, 54);
            this.txtWorkShopAddress.TabIndex = 18;
            // 
            // TxtNameCo
            // 
            this.TxtNameCo.Border.Class = "TextBoxBorder";
            this.TxtNameCo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtNameCo.Location = new System.Drawing.Point(3, 3);
            this.TxtNameCo.MaxLength = 100;
            this.TxtNameCo.Name = "TxtNameCo";
            this.TxtNameCo.Size = new System.Drawing.Size(380, 21);
            this.TxtNameCo.TabIndex = 1;
            // 
            // labelX6
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            this.labelX6.Location = new System.Drawing.Point(389, 118);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(85, 21);
            this.labelX6.TabIndex = 6;
            this.labelX6.Text = "[نرخ حق بیمه] :";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX8
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            this.labelX8.Location = new System.Drawing.Point(160, 172);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(69, 21);
            this.labelX8.TabIndex = 15;
            this.labelX8.Text = "[نام کارگاه] :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.Location = new System.Drawing.Point(389, 59);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(85, 23);
            this.labelX4.TabIndex = 4;
            this.labelX4.Text = "[آدرس]";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.Location = new System.Drawing.Point(160, 145);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(69, 21);
            this.labelX3.TabIndex = 11;
            this.labelX3.Text = "[ردیف پیمان] :";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.Location = new System.Drawing.Point(389, 32);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(85, 21);
            this.labelX2.TabIndex = 2;
            this.labelX2.Text = "[نام کارفرما] :";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX9
            // 
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.Location = new System.Drawing.Point(391, 199);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(85, 27);
            this.labelX9.TabIndex = 17;
            this.labelX9.Text = "[آدرس کارگاه] :";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX7
            // 
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.Location = new System.Drawing.Point(391, 172);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(138, 21);
            this.labelX7.TabIndex = 13;
            this.labelX7.Text = "[نام شعبه تامین اجتماعی] :";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.Location = new System.Drawing.Point(389, 1);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(112, 21);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "[نام شرکت] :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX5
            // 
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.Location = new System.Drawing.Point(391, 145);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(85, 21);
            this.labelX5.TabIndex = 9;
            this.labelX5.Text = "[کد کارگاه] :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmCompany
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 337);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 309);
            this.Name = "FrmCompany";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "افزودن شرکت";
            this.panelEx1.ResumeLayout(false);
            this.groupPanel7.ResumeLayout(false);
            this.groupPanel7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
