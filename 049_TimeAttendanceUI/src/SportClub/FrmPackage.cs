/*
 * A WinForms dialog that creates or edits a package held in a ShiftViewModel: name, description,
 * monthly or periodic type with a count, a date range, and start and end times for each weekday.
 * The new-package constructor fills the controls from a fresh model. The edit constructor loads
 * the model asynchronously behind a Waiter and then fills the controls. On accept, Getdata copies
 * the controls back into the model and PackageCheckValidation decides the outcome. Only on Yes are
 * the stored detail rows for the ShiftId deleted and the converted shifts saved. The day
 * checkboxes enable or disable their time boxes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using Utilities = PacketParser.Utilities;
using Serilog;
using TimeAttendance.ValidatorAttribute.Package;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.View.Shift;
using Label = DevComponents.DotNetBar.LabelX;

namespace TimeAttendanceUI.SportClub;

public class FrmPackage : FormExtention
{
    #region Fields

    /// <summary>
    /// The model shared by FillForm (reads it), Getdata (writes it) and the save path; loading an
    /// existing package replaces the whole instance.
    /// </summary>
    private ShiftViewModel _clsShifts;
    private bool _isDisposed;
    /// <summary>
    /// Cancels the edit-mode load; Dispose cancels and releases it so a load still running after
    /// close sees cancellation.
    /// </summary>
    private CancellationTokenSource? _loadDataToken;
    /// <summary>
    /// Left at zero by the new-package constructor; only the edit constructor sets it, for
    /// LoadDataAsync to use.
    /// </summary>
    private short _packageId;

    #endregion

    #region Properties

    /// <summary>
    /// Turns true as soon as this form's Dispose begins, before the base disposal has run.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #endregion

    #region FrmTeacher

    public FrmPackage(string contextGuid) : base(contextGuid, true, true)
    {
        InitializeComponent();
        _clsShifts = new ShiftViewModel(ContextGuid);
        FillForm();
        Text = "افزودن پکیج جدید";
    }

    /// <summary>
    /// Each accept click cancels the previous source and replaces it, so the delete and save calls
    /// get the token of the latest click.
    /// </summary>
    private CancellationTokenSource TokenFrm = new();
    public FrmPackage(string contextGuid, short ID) : base(contextGuid, true, true)
    {
        _packageId = ID;
        InitializeComponent();
        _loadDataToken?.Cancel();
        _loadDataToken = new CancellationTokenSource();
        var token = _loadDataToken.Token;
        // ReSharper disable once ObjectCreationAsStatement
        new Waiter("بارگذاری داده", this, LoadDataAsync(token));
        Text = "ویرایش پکیج";
    }

    /// <summary>
    /// On success, replaces _clsShifts and refills the controls. Any exception, cancellation
    /// included, is logged and swallowed, so the controls keep their designer values.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            _clsShifts = await ShiftViewModel.GetAsync(ContextGuid, _packageId, token);
            FillForm();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Event Overrides

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // BtnAccept.Click is also wired in InitializeComponent, so BtnAccept_Click can be reached
        // from both this base-class event and the button.
        OK_Click += BtnAccept_Click;
        BtnCancel.Click += BtnCancel_Click;
    }

    #endregion

    #region Method

    /// <summary>
    /// پر کردن فرم از روی آبجکت ورودی
    /// </summary>
    private void FillForm()
    {
        txtName.Text = _clsShifts.Name;
        txtDesc.Text = _clsShifts.Description;
        // The periodic count is written only for non-monthly packages. Setting
        // RbtnPeriodic.Checked raises RbtnPeriodic_CheckedChanged, which enables numPeriodic.
        if (_clsShifts.PackageType == PackageEnumType.OnMonth)
            RbtnMonth.Checked = true;
        else
        {
            RbtnPeriodic.Checked = true;
            numPeriodic.Text = _clsShifts.Periodic.ToString();
        }

        txtStartDate.Text = _clsShifts.DateStartSh;
        txtFinishDate.Text = _clsShifts.DateFinishSh;

        mtxStartSat.Text = _clsShifts.StartTimeSat;
        mtxEndSat.Text = _clsShifts.EndTimeSat;

        mtxStartSun.Text = _clsShifts.StartTimeSun;
        mtxEndSun.Text = _clsShifts.EndTimeSun;

        mtxStartMon.Text = _clsShifts.StartTimeMon;
        mtxEndMon.Text = _clsShifts.EndTimeMon;

        mtxStartTue.Text = _clsShifts.StartTimeTue;
        mtxEndTue.Text = _clsShifts.EndTimeTue;

        mtxStartWed.Text = _clsShifts.StartTimeWed;
        mtxEndWed.Text = _clsShifts.EndTimeWed;

        mtxStartThu.Text = _clsShifts.StartTimeThu;
        mtxEndThu.Text = _clsShifts.EndTimeThu;

        mtxStartFri.Text = _clsShifts.StartTimeFri;
        mtxEndFri.Text = _clsShifts.EndTimeFri;

        // Assigning Checked raises ChbSat_CheckedChanged only when the value actually changes, and
        // that handler toggles the day's time boxes.
        ChbSat.Checked = _clsShifts.Sat;
        ChbSun.Checked = _clsShifts.Sun;
        ChbMon.Checked = _clsShifts.Mon;
        ChbTue.Checked = _clsShifts.Tue;
        ChbWed.Checked = _clsShifts.Wed;
        ChbThu.Checked = _clsShifts.Thu;
        ChbFri.Checked = _clsShifts.Fri;
    }

    private async void BtnAccept_Click(object sender, EventArgs e)
    {
        // Protects the path reached through OK_Click, which can fire while the button itself is
        // disabled or hidden.
        if (!BtnAccept.Enabled || !BtnAccept.Visible)
            return;

        try
        {
            TokenFrm?.Cancel();
            TokenFrm = new CancellationTokenSource();
            var token = TokenFrm.Token;

            // Must run first, because validation and saving read _clsShifts rather than the
            // controls.
            Getdata();

            // Yes saves and Cancel closes the dialog; any other result, such as No, leaves the
            // form open for correction.
            var result = PackageCheckValidation.CheckValidation(ContextGuid, _clsShifts, true);
            if (result == DialogResult.Yes)
            {
                // Deleting the existing detail rows for this ShiftId first means the saved set
                // replaces the old one instead of being added to it.
                await ShiftDet.DeleteAsync(ContextGuid, (int)_clsShifts.ShiftId, token);
                
                // ConvertToShiftsAsync builds the object to persist, and SaveAsync reports success
                // as a bool.
                var res = await(await _clsShifts.ConvertToShiftsAsync(token)).SaveAsync(token);
                if (res)
                {
                    ResetControlChanged();
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // A failed save still closes the dialog, reporting Cancel to the caller.
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            else if (result == DialogResult.Cancel)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged, and the form stays open with DialogResult unset.
            ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// گرفتن اطلاعات از خروجی
    /// </summary>
    private void Getdata()
    {
        _clsShifts.Name = txtName.Text;
        _clsShifts.Description = txtDesc.Text; ;
        if (RbtnMonth.Checked)
        {
            _clsShifts.PackageType = PackageEnumType.OnMonth;
            // Monthly packages always store a periodic count of 0. The periodic branch parses the
            // spinner text, whose maximum is 365 in the designer.
            _clsShifts.Periodic = 0;
        }
        else
        {
            _clsShifts.PackageType = PackageEnumType.Periodic;
            _clsShifts.Periodic = Utilities.ParseToShort(numPeriodic.Text);
        }

        _clsShifts.DateStartM = Utilities.CalendarToMiladi(txtStartDate.Text);
        _clsShifts.DateFinishM = Utilities.CalendarToMiladi(txtFinishDate.Text);
        // Adds one day and subtracts one second, so a finish date at midnight of day D becomes D
        // 23:59:59 and the range covers the whole last day.
        _clsShifts.DateFinishM = _clsShifts.DateFinishM.AddDays(1).AddSeconds(-1);
        // Times are copied whatever the checkbox state, so unchecked days still carry any text
        // left in their boxes.
        _clsShifts.StartTimeSat = mtxStartSat.Text;
        _clsShifts.StartTimeSun = mtxStartSun.Text;
        _clsShifts.StartTimeMon = mtxStartMon.Text;
        _clsShifts.StartTimeTue = mtxStartTue.Text;
        _clsShifts.StartTimeWed = mtxStartWed.Text;
        _clsShifts.StartTimeThu = mtxStartThu.Text;
        _clsShifts.StartTimeFri = mtxStartFri.Text;

        _clsShifts.EndTimeSat = mtxEndSat.Text;
        _clsShifts.EndTimeSun = mtxEndSun.Text;
        _clsShifts.EndTimeMon = mtxEndMon.Text;
        _clsShifts.EndTimeTue = mtxEndTue.Text;
        _clsShifts.EndTimeWed = mtxEndWed.Text;
        _clsShifts.EndTimeThu = mtxEndThu.Text;
        _clsShifts.EndTimeFri = mtxEndFri.Text;

        _clsShifts.Sat = ChbSat.Checked;
        _clsShifts.Sun = ChbSun.Checked;
        _clsShifts.Mon = ChbMon.Checked;
        _clsShifts.Tue = ChbTue.Checked;
        _clsShifts.Wed = ChbWed.Checked;
        _clsShifts.Thu = ChbThu.Checked;
        _clsShifts.Fri = ChbFri.Checked;
    }

    private void RbtnPeriodic_CheckedChanged(object sender, EventArgs e)
    {
        // The designer starts numPeriodic disabled with RbtnMonth checked, and this keeps the two
        // in step.
        numPeriodic.Enabled = RbtnPeriodic.Checked;
    }

    /// <summary>
    /// One handler serves all seven day checkboxes and dispatches on the control's Name. A renamed
    /// checkbox falls through the switch and toggles nothing.
    /// </summary>
    private void ChbSat_CheckedChanged(object sender, EventArgs e)
    {
        var chb = (CheckBoxX)sender;
        switch (chb.Name)
        {
            case "ChbSat":
                mtxStartSat.Enabled = mtxEndSat.Enabled = ChbSat.Checked;
                break;
            case "ChbSun":
                mtxStartSun.Enabled = mtxEndSun.Enabled = ChbSun.Checked;
                break;
            case "ChbMon":
                mtxStartMon.Enabled = mtxEndMon.Enabled = ChbMon.Checked;
                break;
            case "ChbTue":
                mtxStartTue.Enabled = mtxEndTue.Enabled = ChbTue.Checked;
                break;
            case "ChbWed":
                mtxStartWed.Enabled = mtxEndWed.Enabled = ChbWed.Checked;
                break;
            case "ChbThu":
                mtxStartThu.Enabled = mtxEndThu.Enabled = ChbThu.Checked;
                break;
            case "ChbFri":
                mtxStartFri.Enabled = mtxEndFri.Enabled = ChbFri.Checked;
                break;
        }
    }

    #endregion

    #region Dispose

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            // The flag is set before cleanup, so any later Dispose call returns at once.
            if (_isDisposed) return;

            _isDisposed = true;
            // Cancelling before disposing lets a load still in flight observe cancellation rather
            // than touch a released source.
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            // Failures during disposal are logged and not rethrown.
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout. Time boxes use mask 00:00, the spinner is capped at 365, and Saturday
    /// through Wednesday start checked while Thursday and Friday start unchecked.
    /// </summary>
    private void InitializeComponent()
    {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.ChbSat = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbMon = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbSun = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbFri = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbThu = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbTue = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbWed = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.numPeriodic = new System.Windows.Forms.NumericUpDown();
            this.mtxEndFri = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartFri = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndThu = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartThu = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndWed = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartWed = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndTue = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartTue = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndMon = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartMon = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndSun = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxEndSat = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartSun = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.mtxStartSat = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.txtStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.txtFinishDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.RbtnPeriodic = new System.Windows.Forms.RadioButton();
            this.RbtnMonth = new System.Windows.Forms.RadioButton();
            this.txtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.txtName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.PanelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPeriodic)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx1.Controls.Add(this.BtnAccept);
            this.PanelEx1.Controls.Add(this.BtnCancel);
            this.PanelEx1.Controls.Add(this.PanelEx2);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(650, 376);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.SteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(118, 319);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.Size = new System.Drawing.Size(106, 33);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Text = "ثبت(F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop1;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(3, 319);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(106, 33);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "لغـو(Esc)";
            // 
            // PanelEx2
            // 
            this.PanelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx2.Controls.Add(this.ChbSat);
            this.PanelEx2.Controls.Add(this.ChbMon);
            this.PanelEx2.Controls.Add(this.ChbSun);
            this.PanelEx2.Controls.Add(this.ChbFri);
            this.PanelEx2.Controls.Add(this.ChbThu);
            this.PanelEx2.Controls.Add(this.ChbTue);
            this.PanelEx2.Controls.Add(this.ChbWed);
            this.PanelEx2.Controls.Add(this.numPeriodic);
            this.PanelEx2.Controls.Add(this.mtxEndFri);
            this.PanelEx2.Controls.Add(this.mtxStartFri);
            this.PanelEx2.Controls.Add(this.mtxEndThu);
            this.PanelEx2.Controls.Add(this.mtxStartThu);
            this.PanelEx2.Controls.Add(this.mtxEndWed);
            this.PanelEx2.Controls.Add(this.mtxStartWed);
            this.PanelEx2.Controls.Add(this.mtxEndTue);
            this.PanelEx2.Controls.Add(this.mtxStartTue);
            this.PanelEx2.Controls.Add(this.mtxEndMon);
            this.PanelEx2.Controls.Add(this.mtxStartMon);
            this.PanelEx2.Controls.Add(this.mtxEndSun);
            this.PanelEx2.Controls.Add(this.mtxEndSat);
            this.PanelEx2.Controls.Add(this.mtxStartSun);
            this.PanelEx2.Controls.Add(this.mtxStartSat);
            this.PanelEx2.Controls.Add(this.txtStartDate);
            this.PanelEx2.Controls.Add(this.txtFinishDate);
            this.PanelEx2.Controls.Add(this.labelX6);
            this.PanelEx2.Controls.Add(this.labelX7);
            this.PanelEx2.Controls.Add(this.RbtnPeriodic);
            this.PanelEx2.Controls.Add(this.RbtnMonth);
            this.PanelEx2.Controls.Add(this.txtDesc);
            this.PanelEx2.Controls.Add(this.labelX8);
            this.PanelEx2.Controls.Add(this.labelX5);
            this.PanelEx2.Controls.Add(this.labelX4);
            this.PanelEx2.Controls.Add(this.labelX3);
            this.PanelEx2.Controls.Add(this.labelX2);
            this.PanelEx2.Controls.Add(this.txtName);
            this.PanelEx2.Controls.Add(this.LabelX1);
            this.PanelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx2.Location = new System.Drawing.Point(4, 5);
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Size = new System.Drawing.Size(641, 307);
            this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            this.PanelEx2.TabIndex = 0;
            // 
            // ChbSat
            // 
            this.ChbSat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbSat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSat.Checked = true;
            this.ChbSat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbSat.CheckValue = "Y";
            this.ChbSat.Location = new System.Drawing.Point(488, 205);
            this.ChbSat.Name = "ChbSat";
            this.ChbSat.Size = new System.Drawing.Size(57, 21);
            this.ChbSat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSat.TabIndex = 36;
            this.ChbSat.Text = "شنبه";
            this.ChbSat.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbMon
            // 
            this.ChbMon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbMon.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbMon.Checked = true;
            this.ChbMon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbMon.CheckValue = "Y";
            this.ChbMon.Location = new System.Drawing.Point(335, 205);
            this.ChbMon.Name = "ChbMon";
            this.ChbMon.Size = new System.Drawing.Size(57, 21);
            this.ChbMon.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbMon.TabIndex = 38;
            this.ChbMon.Text = "دوشنبه";
            this.ChbMon.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbSun
            // 
            this.ChbSun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbSun.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSun.Checked = true;
            this.ChbSun.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbSun.CheckValue = "Y";
            this.ChbSun.Location = new System.Drawing.Point(408, 205);
            this.ChbSun.Name = "ChbSun";
            this.ChbSun.Size = new System.Drawing.Size(60, 21);
            this.ChbSun.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSun.TabIndex = 37;
            this.ChbSun.Text = "یکشنبه";
            this.ChbSun.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbFri
            // 
            this.ChbFri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbFri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbFri.Location = new System.Drawing.Point(28, 205);
            this.ChbFri.Name = "ChbFri";
            this.ChbFri.Size = new System.Drawing.Size(55, 21);
            this.ChbFri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbFri.TabIndex = 42;
            this.ChbFri.Text = "جمعه";
            this.ChbFri.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbThu
            // 
            this.ChbThu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbThu.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbThu.Location = new System.Drawing.Point(95, 205);
            this.ChbThu.Name = "ChbThu";
            this.ChbThu.Size = new System.Drawing.Size(65, 21);
            this.ChbThu.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbThu.TabIndex = 41;
            this.ChbThu.Text = "پنجشنبه";
            this.ChbThu.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbTue
            // 
            this.ChbTue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbTue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbTue.Checked = true;
            this.ChbTue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbTue.CheckValue = "Y";
            this.ChbTue.Location = new System.Drawing.Point(248, 205);
            this.ChbTue.Name = "ChbTue";
            this.ChbTue.Size = new System.Drawing.Size(68, 21);
            this.ChbTue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbTue.TabIndex = 39;
            this.ChbTue.Text = "سه شنبه";
            this.ChbTue.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // ChbWed
            // 
            this.ChbWed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.ChbWed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbWed.Checked = true;
            this.ChbWed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbWed.CheckValue = "Y";
            this.ChbWed.Location = new System.Drawing.Point(167, 205);
            this.ChbWed.Name = "ChbWed";
            this.ChbWed.Size = new System.Drawing.Size(69, 21);
            this.ChbWed.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbWed.TabIndex = 40;
            this.ChbWed.Text = "چهارشنبه";
            this.ChbWed.CheckedChanged += new System.EventHandler(this.ChbSat_CheckedChanged);
            // 
            // numPeriodic
            // 
            this.numPeriodic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numPeriodic.Enabled = false;
            this.numPeriodic.Location = new System.Drawing.Point(377, 122);
            this.numPeriodic.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.numPeriodic.Name = "numPeriodic";
            this.numPeriodic.Size = new System.Drawing.Size(66, 21);
            this.numPeriodic.TabIndex = 7;
            this.numPeriodic.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // mtxEndFri
            // 
            this.mtxEndFri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndFri.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndFri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndFri.ButtonClear.Visible = true;
            this.mtxEndFri.Enabled = false;
            this.mtxEndFri.Location = new System.Drawing.Point(9, 265);
            this.mtxEndFri.Mask = "00:00";
            this.mtxEndFri.Name = "mtxEndFri";
            this.mtxEndFri.Size = new System.Drawing.Size(73, 21);
            this.mtxEndFri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndFri.TabIndex = 35;
            this.mtxEndFri.Text = "";
            this.mtxEndFri.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartFri
            // 
            this.mtxStartFri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartFri.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartFri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartFri.ButtonClear.Visible = true;
            this.mtxStartFri.Enabled = false;
            this.mtxStartFri.Location = new System.Drawing.Point(9, 234);
            this.mtxStartFri.Mask = "00:00";
            this.mtxStartFri.Name = "mtxStartFri";
            this.mtxStartFri.Size = new System.Drawing.Size(73, 21);
            this.mtxStartFri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartFri.TabIndex = 34;
            this.mtxStartFri.Text = "";
            this.mtxStartFri.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndThu
            // 
            this.mtxEndThu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndThu.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndThu.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndThu.ButtonClear.Visible = true;
            this.mtxEndThu.Location = new System.Drawing.Point(88, 265);
            this.mtxEndThu.Mask = "00:00";
            this.mtxEndThu.Name = "mtxEndThu";
            this.mtxEndThu.Size = new System.Drawing.Size(73, 21);
            this.mtxEndThu.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndThu.TabIndex = 32;
            this.mtxEndThu.Text = "";
            this.mtxEndThu.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartThu
            // 
            this.mtxStartThu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartThu.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartThu.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartThu.ButtonClear.Visible = true;
            this.mtxStartThu.Location = new System.Drawing.Point(88, 234);
            this.mtxStartThu.Mask = "00:00";
            this.mtxStartThu.Name = "mtxStartThu";
            this.mtxStartThu.Size = new System.Drawing.Size(73, 21);
            this.mtxStartThu.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartThu.TabIndex = 31;
            this.mtxStartThu.Text = "";
            this.mtxStartThu.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndWed
            // 
            this.mtxEndWed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndWed.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndWed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndWed.ButtonClear.Visible = true;
            this.mtxEndWed.Location = new System.Drawing.Point(167, 265);
            this.mtxEndWed.Mask = "00:00";
            this.mtxEndWed.Name = "mtxEndWed";
            this.mtxEndWed.Size = new System.Drawing.Size(71, 21);
            this.mtxEndWed.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndWed.TabIndex = 29;
            this.mtxEndWed.Text = "";
            this.mtxEndWed.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartWed
            // 
            this.mtxStartWed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartWed.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartWed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartWed.ButtonClear.Visible = true;
            this.mtxStartWed.Location = new System.Drawing.Point(167, 234);
            this.mtxStartWed.Mask = "00:00";
            this.mtxStartWed.Name = "mtxStartWed";
            this.mtxStartWed.Size = new System.Drawing.Size(71, 21);
            this.mtxStartWed.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartWed.TabIndex = 28;
            this.mtxStartWed.Text = "";
            this.mtxStartWed.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndTue
            // 
            this.mtxEndTue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndTue.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndTue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndTue.ButtonClear.Visible = true;
            this.mtxEndTue.Location = new System.Drawing.Point(244, 265);
            this.mtxEndTue.Mask = "00:00";
            this.mtxEndTue.Name = "mtxEndTue";
            this.mtxEndTue.Size = new System.Drawing.Size(71, 21);
            this.mtxEndTue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndTue.TabIndex = 26;
            this.mtxEndTue.Text = "";
            this.mtxEndTue.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartTue
            // 
            this.mtxStartTue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartTue.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartTue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartTue.ButtonClear.Visible = true;
            this.mtxStartTue.Location = new System.Drawing.Point(244, 234);
            this.mtxStartTue.Mask = "00:00";
            this.mtxStartTue.Name = "mtxStartTue";
            this.mtxStartTue.Size = new System.Drawing.Size(71, 21);
            this.mtxStartTue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartTue.TabIndex = 25;
            this.mtxStartTue.Text = "";
            this.mtxStartTue.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndMon
            // 
            this.mtxEndMon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndMon.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndMon.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndMon.ButtonClear.Visible = true;
            this.mtxEndMon.Location = new System.Drawing.Point(321, 265);
            this.mtxEndMon.Mask = "00:00";
            this.mtxEndMon.Name = "mtxEndMon";
            this.mtxEndMon.Size = new System.Drawing.Size(71, 21);
            this.mtxEndMon.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndMon.TabIndex = 23;
            this.mtxEndMon.Text = "";
            this.mtxEndMon.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartMon
            // 
            this.mtxStartMon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartMon.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartMon.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartMon.ButtonClear.Visible = true;
            this.mtxStartMon.Location = new System.Drawing.Point(321, 234);
            this.mtxStartMon.Mask = "00:00";
            this.mtxStartMon.Name = "mtxStartMon";
            this.mtxStartMon.Size = new System.Drawing.Size(71, 21);
            this.mtxStartMon.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartMon.TabIndex = 22;
            this.mtxStartMon.Text = "";
            this.mtxStartMon.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndSun
            // 
            this.mtxEndSun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndSun.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndSun.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndSun.ButtonClear.Visible = true;
            this.mtxEndSun.Location = new System.Drawing.Point(398, 265);
            this.mtxEndSun.Mask = "00:00";
            this.mtxEndSun.Name = "mtxEndSun";
            this.mtxEndSun.Size = new System.Drawing.Size(71, 21);
            this.mtxEndSun.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndSun.TabIndex = 20;
            this.mtxEndSun.Text = "";
            this.mtxEndSun.ValidatingType = typeof(System.DateTime);
            // 
            // mtxEndSat
            // 
            this.mtxEndSat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxEndSat.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxEndSat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxEndSat.ButtonClear.Visible = true;
            this.mtxEndSat.Location = new System.Drawing.Point(475, 265);
            this.mtxEndSat.Mask = "00:00";
            this.mtxEndSat.Name = "mtxEndSat";
            this.mtxEndSat.Size = new System.Drawing.Size(71, 21);
            this.mtxEndSat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxEndSat.TabIndex = 17;
            this.mtxEndSat.Text = "";
            this.mtxEndSat.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartSun
            // 
            this.mtxStartSun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartSun.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartSun.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartSun.ButtonClear.Visible = true;
            this.mtxStartSun.Location = new System.Drawing.Point(398, 234);
            this.mtxStartSun.Mask = "00:00";
            this.mtxStartSun.Name = "mtxStartSun";
            this.mtxStartSun.Size = new System.Drawing.Size(71, 21);
            this.mtxStartSun.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartSun.TabIndex = 19;
            this.mtxStartSun.Text = "";
            this.mtxStartSun.ValidatingType = typeof(System.DateTime);
            // 
            // mtxStartSat
            // 
            this.mtxStartSat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.mtxStartSat.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxStartSat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mtxStartSat.ButtonClear.Visible = true;
            this.mtxStartSat.Location = new System.Drawing.Point(475, 234);
            this.mtxStartSat.Mask = "00:00";
            this.mtxStartSat.Name = "mtxStartSat";
            this.mtxStartSat.Size = new System.Drawing.Size(71, 21);
            this.mtxStartSat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.mtxStartSat.TabIndex = 16;
            this.mtxStartSat.Text = "";
            this.mtxStartSat.ValidatingType = typeof(System.DateTime);
            // 
            // txtStartDate
            // 
            this.txtStartDate.AllowNull = false;
            this.txtStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.txtStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtStartDate.EnterToTab = true;
            this.txtStartDate.EscToClose = true;
            this.txtStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.DDMMYYYY1;
            this.txtStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.txtStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.txtStartDate.FocusTextSelect = true;
            this.txtStartDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.txtStartDate.Location = new System.Drawing.Point(413, 163);
            this.txtStartDate.MessageEmptyShowDialog = false;
            this.txtStartDate.MessegeEmpty = "";
            this.txtStartDate.MessegeEmptyInFormRight = true;
            this.txtStartDate.MessegeEmptyShowInForm = false;
            this.txtStartDate.MiladiDate = new System.DateTime(2022, 7, 6, 14, 30, 37, 658);
            this.txtStartDate.Name = "txtStartDate";
            this.txtStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtStartDate.ShowNameOfDayOnToolTip = false;
            this.txtStartDate.ShowToolTipText = false;
            this.txtStartDate.Size = new System.Drawing.Size(123, 20);
            this.txtStartDate.TabIndex = 9;
            this.txtStartDate.Text = "06/07/2022";
            this.txtStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtStartDate.TootTipDelay = 500;
            // 
            // txtFinishDate
            // 
            this.txtFinishDate.AllowNull = false;
            this.txtFinishDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFinishDate.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.txtFinishDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtFinishDate.EnterToTab = true;
            this.txtFinishDate.EscToClose = true;
            this.txtFinishDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.DDMMYYYY1;
            this.txtFinishDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.txtFinishDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtFinishDate.FocusForeColor = System.Drawing.Color.Blue;
            this.txtFinishDate.FocusTextSelect = true;
            this.txtFinishDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.txtFinishDate.Location = new System.Drawing.Point(122, 163);
            this.txtFinishDate.MessageEmptyShowDialog = false;
            this.txtFinishDate.MessegeEmpty = "";
            this.txtFinishDate.MessegeEmptyInFormRight = true;
            this.txtFinishDate.MessegeEmptyShowInForm = false;
            this.txtFinishDate.MiladiDate = new System.DateTime(2022, 7, 6, 14, 30, 37, 658);
            this.txtFinishDate.Name = "txtFinishDate";
            this.txtFinishDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtFinishDate.ShowNameOfDayOnToolTip = false;
            this.txtFinishDate.ShowToolTipText = false;
            this.txtFinishDate.Size = new System.Drawing.Size(115, 20);
            this.txtFinishDate.TabIndex = 11;
            this.txtFinishDate.Text = "06/07/2022";
            this.txtFinishDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtFinishDate.TootTipDelay = 500;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(248, 163);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(83, 21);
            this.labelX6.TabIndex = 10;
            this.labelX6.Text = "تاریخ پایان :";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(542, 163);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(70, 21);
            this.labelX7.TabIndex = 8;
            this.labelX7.Text = "تاریخ شروع :";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // RbtnPeriodic
            // 
            this.RbtnPeriodic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnPeriodic.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbtnPeriodic.Location = new System.Drawing.Point(449, 122);
            this.RbtnPeriodic.Name = "RbtnPeriodic";
            this.RbtnPeriodic.Size = new System.Drawing.Size(75, 21);
            this.RbtnPeriodic.TabIndex = 6;
            this.RbtnPeriodic.Text = "جلسه ای";
            this.RbtnPeriodic.UseVisualStyleBackColor = true;
            this.RbtnPeriodic.CheckedChanged += new System.EventHandler(this.RbtnPeriodic_CheckedChanged);
            // 
            // RbtnMonth
            // 
            this.RbtnMonth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnMonth.Checked = true;
            this.RbtnMonth.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbtnMonth.Location = new System.Drawing.Point(449, 97);
            this.RbtnMonth.Name = "RbtnMonth";
            this.RbtnMonth.Size = new System.Drawing.Size(75, 21);
            this.RbtnMonth.TabIndex = 5;
            this.RbtnMonth.TabStop = true;
            this.RbtnMonth.Text = "ماهانه";
            this.RbtnMonth.UseVisualStyleBackColor = true;
            // 
            // txtDesc
            // 
            this.txtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtDesc.Border.Class = "TextBoxBorder";
            this.txtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDesc.Location = new System.Drawing.Point(12, 41);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.Size = new System.Drawing.Size(524, 40);
            this.txtDesc.TabIndex = 3;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX8.Location = new System.Drawing.Point(552, 264);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(85, 23);
            this.labelX8.TabIndex = 14;
            this.labelX8.Text = "ساعت پایان :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX5.Location = new System.Drawing.Point(552, 233);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(85, 23);
            this.labelX5.TabIndex = 13;
            this.labelX5.Text = "ساعت شروع :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(552, 204);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(85, 23);
            this.labelX4.TabIndex = 12;
            this.labelX4.Text = "برنامه هفتگی";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX3.Location = new System.Drawing.Point(542, 96);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(72, 23);
            this.labelX3.TabIndex = 4;
            this.labelX3.Text = "نوع پکیج :";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX2.Location = new System.Drawing.Point(542, 38);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(72, 23);
            this.labelX2.TabIndex = 2;
            this.labelX2.Text = "توضیحات :";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtName.Border.Class = "TextBoxBorder";
            this.txtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtName.Location = new System.Drawing.Point(12, 15);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(524, 21);
            this.txtName.TabIndex = 1;
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX1.Location = new System.Drawing.Point(542, 14);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(87, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "وضعیت خدمت :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmPackage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 376);
            this.Controls.Add(this.PanelEx1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(384, 186);
            this.Name = "FrmPackage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmPackage";
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPeriodic)).EndInit();
            this.ResumeLayout(false);

    }

    /// <summary>
    /// Never assigned in InitializeComponent, which is why Dispose reaches it through a
    /// null-conditional call.
    /// </summary>
    private System.ComponentModel.IContainer components;
    internal DevComponents.DotNetBar.PanelEx PanelEx1;
    internal DevComponents.DotNetBar.ButtonX BtnAccept;
    internal DevComponents.DotNetBar.ButtonX BtnCancel;
    internal DevComponents.DotNetBar.PanelEx PanelEx2;
    internal DevComponents.DotNetBar.Controls.TextBoxX txtDesc;
    internal DevComponents.DotNetBar.LabelX labelX2;
    internal DevComponents.DotNetBar.Controls.TextBoxX txtName;
    internal DevComponents.DotNetBar.LabelX LabelX1;
    internal DevComponents.DotNetBar.LabelX labelX3;
    private System.Windows.Forms.RadioButton RbtnPeriodic;
    private System.Windows.Forms.RadioButton RbtnMonth;
    internal DevComponents.DotNetBar.LabelX labelX4;
    internal FormCustom.CurrencyTextBox.DateBoxFa txtStartDate;
    internal FormCustom.CurrencyTextBox.DateBoxFa txtFinishDate;
    private DevComponents.DotNetBar.LabelX labelX6;
    private DevComponents.DotNetBar.LabelX labelX7;
    internal DevComponents.DotNetBar.LabelX labelX8;
    internal DevComponents.DotNetBar.LabelX labelX5;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndFri;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartFri;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndThu;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartThu;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndWed;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartWed;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndTue;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartTue;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndMon;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartMon;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndSun;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxEndSat;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartSun;
    private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxStartSat;
    private System.Windows.Forms.NumericUpDown numPeriodic;
    /// <summary>
    /// The Name strings set for these checkboxes are the keys that ChbSat_CheckedChanged switches
    /// on.
    /// </summary>
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbSat;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbMon;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbSun;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbFri;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbThu;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbTue;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbWed;

    #endregion

}
