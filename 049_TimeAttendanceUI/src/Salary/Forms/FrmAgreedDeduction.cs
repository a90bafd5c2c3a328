/*
 * A dialog for adding or editing an agreed deduction. It collects a person, an account of type 2,
 * an amount payable, a monthly installment, a start date and a description. The constructor stores
 * the item and starts FillFormAsync under a waiter with a 30-second token. That method loads the
 * account combo and, for an existing item, fetches the person, name and account title, then writes
 * them to the controls on the UI thread once the handle exists. The monthly-installment and
 * installment-count boxes recompute each other through TextChanged handlers that ReleaseEvents
 * unhooks while they write. On accept, GetData copies the controls into the item, and the
 * validation result decides whether it is saved and how the dialog closes.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.ValidatorAttribute.Salary;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceUI.Forms.Person;
using LocalWaiter = FormCustom.Waiting.Waiter;

namespace TimeAttendanceUI.Salary.Forms
{
    public class FrmAgreedDeduction : FormCustom.FormExtention
    {
        #region Constructors
        /// <summary>
        /// Record being edited. A null item, or one with Id &lt;= 0, means add mode, and GetData
        /// creates a new instance if this is still null.
        /// </summary>
        private AgreedDeduction _clsAgreedDeduction;
        /// <summary>
        /// Person resolved from the typed code or from the selection dialog; GetData copies its Id
        /// only when it is non-null.
        /// </summary>
        private Person _clsPerson;
        /// <summary>
        /// Font passed on to the person and account selection forms.
        /// </summary>
        private Font _font;
        /// <summary>
        /// Window title; the Load handler translates it and applies it to Text.
        /// </summary>
        private String Frm_Text = "[افزودن کسورات توافقی]";

        public FrmAgreedDeduction(string contextGuid, Font font, AgreedDeduction item)
            : base(contextGuid, true, true)
        {
            try
            {
                _font = font;
                InitializeComponent();
                _clsAgreedDeduction = item;
                // An item passed with Id <= 0 still counts as add mode for the title, though its
                // field values are loaded.
                if (item == null || item.Id <= 0)
                    Frm_Text = "[افزودن کسورات توافقی]";
                else
                    Frm_Text = "[ویرایش کسورات توافقی ]";
                // The token source is created inline, so the loading can only end early through
                // its 30000 ms timeout.
                new LocalWaiter("در حال بارگزاری ...", this, FillFormAsync(new CancellationTokenSource(30000).Token));
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the form is still constructed and can open with
                // empty fields.
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task FillFormAsync(CancellationToken token = default)
        {
            try
            {
                // Loads accounts with id 0, so unless an account has Id 0 the combo starts with no
                // selection; for an edit the title is written later as text.
                await LoadDataHesabAsync(0, token);
                if (_clsAgreedDeduction != null)
                {
                    var person = await _clsAgreedDeduction.GetClsPersonAsync(token);
                    // When the person lookup returns null, codeTafsil is null and the code box is
                    // set to null text.
                    var codeTafsil = person?.CodeTafsil.ToString();
                    var fullName = await _clsAgreedDeduction.GetFullNameAsync(token);
                    var hesabTitle = await _clsAgreedDeduction.GetHesabTitleAsync(token);

                    // Runs on the UI thread through BeginInvoke and rechecks cancellation and
                    // disposal, because the awaits above may finish after the form has closed.
                    void Act()
                    {
                        try
                        {
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                            // Assigning the code raises TxtcodePerson_TextChanged, which looks the
                            // person up again and sets _clsPerson; that is how an edited item gets
                            // a person for GetData.
                            TxtCodePerson.Text = codeTafsil;
                            LblFullName.Text = fullName;
                            TxtHesabTitle.Text = hesabTitle;
                            TxtAmountPayable.Text = _clsAgreedDeduction.AmountPayable.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            // If the installment handlers are already hooked, this assignment also
                            // fills the installment count from the amount set just above.
                            TxtMonthlyInstallment.Text = _clsAgreedDeduction.MonthlyInstallment.ToString();
                            TxtDateCreatedSh.Text = PacketParser.Calendar.MiladiToCalture(_clsAgreedDeduction.DateCreatedM);
                            TxtDescription.Text = _clsAgreedDeduction.Description;
                            // The guard avoids division by zero; for example, 1000 / 300 = 3.33
                            // rounds up to 4 installments.
                            if (_clsAgreedDeduction.MonthlyInstallment > 0)
                                TxtInstallmentNo.Text = (Math.Ceiling(_clsAgreedDeduction.AmountPayable / _clsAgreedDeduction.MonthlyInstallment)).ToString("0");
                        }
                        catch (TaskCanceledException)
                        { }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }

                    // BeginInvoke needs a window handle, so this polls every 100 ms until one
                    // exists, returning if the form is disposed or the token fires.
                    do
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }
                    while (!IsHandleCreated);
                    BeginInvoke((Action)Act);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task LoadDataHesabAsync(int id = 0, CancellationToken token = default)
        {
            try
            {
                // Only accounts with Type == 2 are offered in the combo.
                List<FishHesab> fishHesabs = (await FishHesab.SelectAllAsync(ContextGuid, true, token)).Where(q => q.Type == 2).ToList();
                TxtHesabTitle.DataSource = fishHesabs;
                TxtHesabTitle.ValueMember = "Id";
                TxtHesabTitle.DisplayMember = "Name";
                // FindIndex returns -1 when no account matches, and setting SelectedIndex to -1
                // clears the selection.
                int index = fishHesabs.FindIndex(q => q.Id == id);
                TxtHesabTitle.SelectedIndex = index;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Constructors

        #region Methodes

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Hooks the base form's OK event to the same save handler that the accept button
            // calls.
            OK_Click += BtnAccept_Click;
            BtnCancel.Click += base.BtnCancel_Click;
            objsCanEmpty.Add(TxtDescription);
            // The installment handlers are hooked only from load onward; before that, text changes
            // do not recompute anything.
            ReleaseEvents(true);
        }

        private async void TxtcodePerson_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty code becomes "0", which raises TextChanged again and looks up code 0.
                // Non-numeric text makes long.Parse throw; the error is logged and _clsPerson
                // keeps its previous value.
                if (string.IsNullOrEmpty(TxtCodePerson.Text))
                    TxtCodePerson.Text = "0";
                _clsPerson =
                    await Person.GetByPersonCodeTafsilAsync(ContextGuid,
                        long.Parse(TxtCodePerson.Text));
                // A failed lookup leaves the name label blank.
                LblFullName.Text = _clsPerson?.FullName;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnMorePerson_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmSelectPersonel(ContextGuid, true, _font);
                await frm.ShowAsync(this);
                // If no person was chosen, the code box is set to null, and the TextChanged
                // handler turns it into "0" and runs the lookup.
                _clsPerson = frm.SelectedPerson;
                TxtCodePerson.Text = _clsPerson?.CodeTafsil.ToString();
                LblFullName.Text = _clsPerson?.FullName;
                frm.Dispose();
                frm.Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnMoreHesab_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new Codeing.FrmHesabList(ContextGuid, _font, 2, "");
                if (TxtHesabTitle.SelectedValue != null)
                    short.Parse(TxtHesabTitle.SelectedValue.ToString());
                await frm.ShowAsync(this);
                // Reloads the type-2 list and selects the account the dialog returned, by its Id.
                await LoadDataHesabAsync(frm.SelectedHesab.Id);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Passing true hooks the two installment handlers and false unhooks them; each handler
        /// unhooks both while it writes the other box.
        /// </summary>
        private void ReleaseEvents(bool sw)
        {
            if (sw)
            {
                TxtMonthlyInstallment.TextChanged += TxtMonthlyInstallment_TextChanged;
                TxtInstallmentNo.TextChanged += TxtInstallmentNo_TextChanged;
            }
            else
            {
                TxtMonthlyInstallment.TextChanged -= TxtMonthlyInstallment_TextChanged;
                TxtInstallmentNo.TextChanged -= TxtInstallmentNo_TextChanged;
            }
        }

        private void TxtMonthlyInstallment_TextChanged(object sender, EventArgs e)
        {
            // Without unhooking, writing the count would fire its handler and rewrite this box, so
            // the two would keep updating each other.
            ReleaseEvents(false);
            decimal mablagh = PacketParser.Utilities.ParseToDecimal(TxtAmountPayable.Text);
            decimal ghest = PacketParser.Utilities.ParseToDecimal(TxtMonthlyInstallment.Text);
            if (ghest > 0)
            {
                // Ceiling makes count times installment cover the amount: 1000 / 300 = 3.33 gives
                // 4.
                decimal tedadGhest = mablagh / ghest;
                TxtInstallmentNo.Text = (Math.Ceiling(tedadGhest)).ToString("0");
            }
            ReleaseEvents(true);
        }

        private void TxtInstallmentNo_TextChanged(object sender, EventArgs e)
        {
            ReleaseEvents(false);
            decimal mablagh = PacketParser.Utilities.ParseToDecimal(TxtAmountPayable.Text);
            decimal tedadGhest = PacketParser.Utilities.ParseToDecimal(TxtInstallmentNo.Text);
            // Here the installment is rounded up: 1000 / 3 = 333.33 gives 334, so the total can
            // slightly exceed the amount.
            if (tedadGhest > 0)
            {
                decimal ghest = mablagh / tedadGhest;
                TxtMonthlyInstallment.Text = (Math.Ceiling(ghest)).ToString("0");
            }
            ReleaseEvents(true);
        }

        private void GetData()
        {
            try
            {
                if (_clsAgreedDeduction == null)
                    _clsAgreedDeduction = new AgreedDeduction(ContextGuid);
                // With no resolved person, the item keeps whatever PersonId it already had.
                if (_clsPerson != null)
                    _clsAgreedDeduction.PersonId = _clsPerson.Id;
                // With nothing selected in the combo, HesabId is left unchanged.
                if (TxtHesabTitle.SelectedValue != null)
                    _clsAgreedDeduction.HesabId = PacketParser.Utilities.ParseToInt(TxtHesabTitle.SelectedValue.ToString());
                _clsAgreedDeduction.AmountPayable = PacketParser.Utilities.ParseToDecimal(TxtAmountPayable.Text);
                _clsAgreedDeduction.MonthlyInstallment = PacketParser.Utilities.ParseToDecimal(TxtMonthlyInstallment.Text);
                // The date box supplies a Gregorian date, which is stored as entered.
                _clsAgreedDeduction.DateCreatedM = TxtDateCreatedSh.MiladiDate;
                _clsAgreedDeduction.Description = TxtDescription.Text;
            }
            catch (Exception ex)
            {
                // If reading a control fails, the item is left partly updated and BtnAccept_Click
                // still validates it.
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                GetData();
                // Yes or Ignore saves the item, Cancel closes without saving, and any other result
                // leaves the dialog open for correction.
                DialogResult dr = await AgreedDeductionValidation.CheckValidationAsync(ContextGuid, _clsAgreedDeduction, true);
                if (dr == DialogResult.Yes || dr == DialogResult.Ignore)
                {
                    bool result = await _clsAgreedDeduction.SaveAsync();
                    // A failed save still closes the form, but the result is No instead of OK.
                    DialogResult = result ? DialogResult.OK : DialogResult.No;
                    // Change tracking in the base form is reset before Close.
                    base.ResetControlChanged();
                    Close();
                }
                else if (dr is DialogResult.Cancel)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void FrmAgreedDeduction_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = PacketParser.Utilities.GetTranslate(Frm_Text);
                this.Text = Frm_Text;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Methodes

        #region Class Implements

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Class Implements

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer layout. It wires the two selection buttons, the code box, the accept button and
        /// the Load event, while ReleaseEvents wires the installment handlers; the Text set here is
        /// replaced in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            panelEx1 = new PanelEx();
            labelX6 = new LabelX();
            TxtInstallmentNo = new FormCustom.CurrencyTextBox.TextBoxFa();
            TxtHesabTitle = new ComboBoxEx();
            BtnMoreHesab = new ButtonX();
            labelX3 = new LabelX();
            TxtDescription = new TextBoxX();
            TxtDateCreatedSh = new FormCustom.CurrencyTextBox.DateBoxFa();
            LblFullName = new LabelX();
            BtnMorePerson = new ButtonX();
            TxtCodePerson = new TextBoxX();
            labelX7 = new LabelX();
            BtnCancel = new ButtonX();
            BtnAccept = new ButtonX();
            labelX5 = new LabelX();
            labelX4 = new LabelX();
            TxtMonthlyInstallment = new FormCustom.CurrencyTextBox.TextBoxFa();
            TxtAmountPayable = new FormCustom.CurrencyTextBox.TextBoxFa();
            labelX1 = new LabelX();
            labelX2 = new LabelX();
            dateBoxFa1 = new FormCustom.CurrencyTextBox.DateBoxFa();
            panelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(labelX6);
            panelEx1.Controls.Add(TxtInstallmentNo);
            panelEx1.Controls.Add(TxtHesabTitle);
            panelEx1.Controls.Add(BtnMoreHesab);
            panelEx1.Controls.Add(labelX3);
            panelEx1.Controls.Add(TxtDescription);
            panelEx1.Controls.Add(TxtDateCreatedSh);
            panelEx1.Controls.Add(LblFullName);
            panelEx1.Controls.Add(BtnMorePerson);
            panelEx1.Controls.Add(TxtCodePerson);
            panelEx1.Controls.Add(labelX7);
            panelEx1.Controls.Add(BtnCancel);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.Controls.Add(labelX5);
            panelEx1.Controls.Add(labelX4);
            panelEx1.Controls.Add(TxtMonthlyInstallment);
            panelEx1.Controls.Add(TxtAmountPayable);
            panelEx1.Controls.Add(labelX1);
            panelEx1.Controls.Add(labelX2);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new Padding(0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(433, 314);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // labelX6
            // 
            labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX6.Location = new Point(113, 95);
            labelX6.Margin = new Padding(3, 2, 3, 2);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(86, 21);
            labelX6.TabIndex = 11;
            labelX6.Text = "[تعداد اقساط] : ";
            labelX6.TextAlignment = StringAlignment.Far;
            // 
            // TxtInstallmentNo
            // 
            TxtInstallmentNo.AllowEmpty = true;
            TxtInstallmentNo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtInstallmentNo.BackColorTextBoxWhenFocus = Color.Yellow;
            TxtInstallmentNo.BackColorTextBoxWhenLostFocus = Color.White;
            TxtInstallmentNo.BackcolorTooltip = Color.Red;
            TxtInstallmentNo.CurrencyFormat = "";
            TxtInstallmentNo.ForeColorTooltip = Color.Black;
            TxtInstallmentNo.GetColoresFromSettingDLL = true;
            TxtInstallmentNo.HandleKeydown = true;
            TxtInstallmentNo.Location = new Point(12, 95);
            TxtInstallmentNo.MaxLength = 19;
            TxtInstallmentNo.Name = "TxtInstallmentNo";
            TxtInstallmentNo.SendShiftTabAfterDown = true;
            TxtInstallmentNo.SendShiftTabAfterEnter = true;
            TxtInstallmentNo.SendTabAfterEnter = true;
            TxtInstallmentNo.SendTabAfterUP = true;
            TxtInstallmentNo.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.NotSHow;
            TxtInstallmentNo.ShowToolTipText = true;
            TxtInstallmentNo.Size = new Size(95, 21);
            TxtInstallmentNo.TabIndex = 12;
            TxtInstallmentNo.Text = "0";
            TxtInstallmentNo.ToolTipPostFix = "";
            TxtInstallmentNo.TootTipDelay = 1000;
            TxtInstallmentNo.Value = 0m;
            // 
            // TxtHesabTitle
            // 
            TxtHesabTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtHesabTitle.DisplayMember = "Text";
            TxtHesabTitle.DrawMode = DrawMode.OwnerDrawFixed;
            TxtHesabTitle.FormattingEnabled = true;
            TxtHesabTitle.ItemHeight = 16;
            TxtHesabTitle.Location = new Point(49, 43);
            TxtHesabTitle.Name = "TxtHesabTitle";
            TxtHesabTitle.Size = new Size(261, 22);
            TxtHesabTitle.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            TxtHesabTitle.TabIndex = 5;
            // 
            // BtnMoreHesab
            // 
            BtnMoreHesab.AccessibleRole = AccessibleRole.PushButton;
            BtnMoreHesab.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            BtnMoreHesab.Location = new Point(13, 43);
            BtnMoreHesab.Name = "BtnMoreHesab";
            BtnMoreHesab.Size = new Size(30, 21);
            BtnMoreHesab.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnMoreHesab.TabIndex = 6;
            BtnMoreHesab.TabStop = false;
            BtnMoreHesab.Text = "...";
            BtnMoreHesab.Click += BtnMoreHesab_Click;
            // 
            // labelX3
            // 
            labelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX3.Location = new Point(316, 154);
            labelX3.Margin = new Padding(3, 2, 3, 2);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(86, 19);
            labelX3.TabIndex = 15;
            labelX3.Text = "[شرح] :";
            labelX3.TextAlignment = StringAlignment.Far;
            // 
            // TxtDescription
            // 
            TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // 
            // 
            TxtDescription.Border.Class = "TextBoxBorder";
            TxtDescription.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtDescription.Location = new Point(13, 154);
            TxtDescription.Multiline = true;
            TxtDescription.Name = "TxtDescription";
            TxtDescription.Size = new Size(297, 90);
            TxtDescription.TabIndex = 16;
            // 
            // TxtDateCreatedSh
            // 
            TxtDateCreatedSh.AllowNull = false;
            TxtDateCreatedSh.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtDateCreatedSh.BackcolorTooltip = Color.Red;
            // 
            // 
            // 
            TxtDateCreatedSh.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtDateCreatedSh.EnterToTab = true;
            TxtDateCreatedSh.EscToClose = true;
            TxtDateCreatedSh.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            TxtDateCreatedSh.FocusBackColor = Color.Yellow;
            TxtDateCreatedSh.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TxtDateCreatedSh.FocusForeColor = Color.Blue;
            TxtDateCreatedSh.FocusTextSelect = true;
            TxtDateCreatedSh.Font = new Font("Times New Roman", 12F);
            TxtDateCreatedSh.Location = new Point(215, 122);
            TxtDateCreatedSh.MessageEmptyShowDialog = false;
            TxtDateCreatedSh.MessegeEmpty = "";
            TxtDateCreatedSh.MessegeEmptyInFormRight = true;
            TxtDateCreatedSh.MessegeEmptyShowInForm = false;
            TxtDateCreatedSh.MiladiDate = new DateTime(2021, 12, 19, 5, 13, 50, 723);
            TxtDateCreatedSh.Name = "TxtDateCreatedSh";
            TxtDateCreatedSh.RightToLeft = RightToLeft.No;
            TxtDateCreatedSh.Size = new Size(95, 20);
            TxtDateCreatedSh.TabIndex = 14;
            TxtDateCreatedSh.Text = "18/12/2021";
            TxtDateCreatedSh.TextAlign = HorizontalAlignment.Center;
            TxtDateCreatedSh.TootTipDelay = 500;
            // 
            // LblFullName
            // 
            LblFullName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LblFullName.BackColor = Color.Transparent;
            // 
            // 
            // 
            LblFullName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblFullName.ForeColor = Color.DarkRed;
            LblFullName.Location = new Point(12, 12);
            LblFullName.Name = "LblFullName";
            LblFullName.RightToLeft = RightToLeft.Yes;
            LblFullName.Size = new Size(197, 21);
            LblFullName.TabIndex = 3;
            LblFullName.Text = "----------";
            // 
            // BtnMorePerson
            // 
            BtnMorePerson.AccessibleRole = AccessibleRole.PushButton;
            BtnMorePerson.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnMorePerson.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            BtnMorePerson.Location = new Point(215, 12);
            BtnMorePerson.Name = "BtnMorePerson";
            BtnMorePerson.Size = new Size(30, 21);
            BtnMorePerson.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnMorePerson.TabIndex = 2;
            BtnMorePerson.TabStop = false;
            BtnMorePerson.Text = "...";
            BtnMorePerson.Click += BtnMorePerson_Click;
            // 
            // TxtCodePerson
            // 
            TxtCodePerson.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TxtCodePerson.Border.Class = "TextBoxBorder";
            TxtCodePerson.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtCodePerson.Location = new Point(251, 12);
            TxtCodePerson.Name = "TxtCodePerson";
            TxtCodePerson.Size = new Size(59, 21);
            TxtCodePerson.TabIndex = 1;
            TxtCodePerson.TextChanged += TxtcodePerson_TextChanged;
            // 
            // labelX7
            // 
            labelX7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX7.BackColor = Color.Transparent;
            // 
            // 
            // 
            labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX7.Location = new Point(316, 12);
            labelX7.Name = "labelX7";
            labelX7.Size = new Size(86, 21);
            labelX7.TabIndex = 0;
            labelX7.Text = "[کد پرسنلی] :";
            labelX7.TextAlignment = StringAlignment.Far;
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnCancel.Image = Properties.Resources.stop;
            BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BtnCancel.Location = new Point(12, 250);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(117, 34);
            BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnCancel.TabIndex = 18;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnAccept.Image = Properties.Resources.accept1;
            BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BtnAccept.Location = new Point(135, 250);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(111, 34);
            BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnAccept.TabIndex = 17;
            BtnAccept.Text = "[ثبت]  (F5)";
            BtnAccept.Click += BtnAccept_Click;
            // 
            // labelX5
            // 
            labelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX5.Location = new Point(316, 122);
            labelX5.Margin = new Padding(3, 2, 3, 2);
            labelX5.Name = "labelX5";
            labelX5.Size = new Size(86, 26);
            labelX5.TabIndex = 13;
            labelX5.Text = "[تاریخ شروع] :";
            labelX5.TextAlignment = StringAlignment.Far;
            // 
            // labelX4
            // 
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX4.Location = new Point(316, 95);
            labelX4.Margin = new Padding(3, 2, 3, 2);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(86, 21);
            labelX4.TabIndex = 9;
            labelX4.Text = "[قسط ماهیانه] :";
            labelX4.TextAlignment = StringAlignment.Far;
            // 
            // TxtMonthlyInstallment
            // 
            TxtMonthlyInstallment.AllowEmpty = true;
            TxtMonthlyInstallment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtMonthlyInstallment.BackColorTextBoxWhenFocus = Color.Yellow;
            TxtMonthlyInstallment.BackColorTextBoxWhenLostFocus = Color.White;
            TxtMonthlyInstallment.BackcolorTooltip = Color.Red;
            TxtMonthlyInstallment.CurrencyFormat = "";
            TxtMonthlyInstallment.ForeColorTooltip = Color.Black;
            TxtMonthlyInstallment.GetColoresFromSettingDLL = true;
            TxtMonthlyInstallment.HandleKeydown = true;
            TxtMonthlyInstallment.Location = new Point(215, 95);
            TxtMonthlyInstallment.MaxLength = 19;
            TxtMonthlyInstallment.Name = "TxtMonthlyInstallment";
            TxtMonthlyInstallment.SendShiftTabAfterDown = true;
            TxtMonthlyInstallment.SendShiftTabAfterEnter = true;
            TxtMonthlyInstallment.SendTabAfterEnter = true;
            TxtMonthlyInstallment.SendTabAfterUP = true;
            TxtMonthlyInstallment.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.NotSHow;
            TxtMonthlyInstallment.ShowToolTipText = true;
            TxtMonthlyInstallment.Size = new Size(95, 21);
            TxtMonthlyInstallment.TabIndex = 10;
            TxtMonthlyInstallment.Text = "0";
            TxtMonthlyInstallment.ToolTipPostFix = "";
            TxtMonthlyInstallment.TootTipDelay = 1000;
            TxtMonthlyInstallment.Value = 0m;
            // 
            // TxtAmountPayable
            // 
            TxtAmountPayable.AllowEmpty = true;
            TxtAmountPayable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtAmountPayable.BackColorTextBoxWhenFocus = Color.Yellow;
            TxtAmountPayable.BackColorTextBoxWhenLostFocus = Color.White;
            TxtAmountPayable.BackcolorTooltip = Color.Red;
            TxtAmountPayable.CurrencyFormat = "";
            TxtAmountPayable.ForeColorTooltip = Color.Black;
            TxtAmountPayable.GetColoresFromSettingDLL = true;
            TxtAmountPayable.HandleKeydown = true;
            TxtAmountPayable.Location = new Point(215, 68);
            TxtAmountPayable.MaxLength = 19;
            TxtAmountPayable.Name = "TxtAmountPayable";
            TxtAmountPayable.SendShiftTabAfterDown = true;
            TxtAmountPayable.SendShiftTabAfterEnter = true;
            TxtAmountPayable.SendTabAfterEnter = true;
            TxtAmountPayable.SendTabAfterUP = true;
            TxtAmountPayable.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.NotSHow;
            TxtAmountPayable.ShowToolTipText = true;
            TxtAmountPayable.Size = new Size(95, 21);
            TxtAmountPayable.TabIndex = 8;
            TxtAmountPayable.Text = "0";
            TxtAmountPayable.ToolTipPostFix = "";
            TxtAmountPayable.TootTipDelay = 1000;
            TxtAmountPayable.Value = 0m;
            // 
            // labelX1
            // 
            labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Location = new Point(316, 68);
            labelX1.Margin = new Padding(3, 2, 3, 2);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(106, 21);
            labelX1.TabIndex = 7;
            labelX1.Text = "[مبلغ قابل پرداخت] :";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // labelX2
            // 
            labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Location = new Point(316, 43);
            labelX2.Margin = new Padding(3, 2, 3, 2);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(86, 21);
            labelX2.TabIndex = 4;
            labelX2.Text = "[نام حساب] :";
            labelX2.TextAlignment = StringAlignment.Far;
            // 
            // dateBoxFa1
            // 
            dateBoxFa1.AllowNull = false;
            dateBoxFa1.BackcolorTooltip = Color.Red;
            // 
            // 
            // 
            dateBoxFa1.Border.Class = "TextBoxBorder";
            dateBoxFa1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateBoxFa1.EnterToTab = true;
            dateBoxFa1.EscToClose = true;
            dateBoxFa1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            dateBoxFa1.FocusBackColor = Color.Yellow;
            dateBoxFa1.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            dateBoxFa1.FocusForeColor = Color.Blue;
            dateBoxFa1.FocusTextSelect = true;
            dateBoxFa1.Location = new Point(316, 193);
            dateBoxFa1.MessageEmptyShowDialog = false;
            dateBoxFa1.MessegeEmpty = "";
            dateBoxFa1.MessegeEmptyInFormRight = true;
            dateBoxFa1.MessegeEmptyShowInForm = false;
            dateBoxFa1.MiladiDate = new DateTime(2021, 12, 19, 5, 13, 50, 792);
            dateBoxFa1.Name = "dateBoxFa1";
            dateBoxFa1.RightToLeft = RightToLeft.No;
            dateBoxFa1.Size = new Size(100, 26);
            dateBoxFa1.TabIndex = 19;
            dateBoxFa1.Text = "18/12/2021";
            dateBoxFa1.TextAlign = HorizontalAlignment.Center;
            dateBoxFa1.TootTipDelay = 2000;
            // 
            // FrmAgreedDeduction
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(433, 314);
            Controls.Add(panelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(449, 353);
            Name = "FrmAgreedDeduction";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[افزودن مزایا و کسورات]";
            Load += FrmAgreedDeduction_Load;
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ResumeLayout(false);
        }

        private PanelEx panelEx1;
        private LabelX labelX2;
        private LabelX labelX4;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtAmountPayable;
        private LabelX labelX1;
        private LabelX labelX5;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private LabelX LblFullName;
        private ButtonX BtnMorePerson;
        private TextBoxX TxtCodePerson;
        private LabelX labelX7;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtMonthlyInstallment;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtDateCreatedSh;
        private LabelX labelX3;
        private TextBoxX TxtDescription;
        private ButtonX BtnMoreHesab;
        private ComboBoxEx TxtHesabTitle;
        private LabelX labelX6;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtInstallmentNo;
        private FormCustom.CurrencyTextBox.DateBoxFa dateBoxFa1;

        #endregion Component Designer generated code
    }
}
