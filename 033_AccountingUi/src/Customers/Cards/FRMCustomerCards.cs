/*
 * A dialog edits one customer card object that the caller passes in. The constructor copies the
 * card into a snapshot. Load fills the controls from the card. The customer is linked either by
 * typing a code or by picking one from the customer list form. OK writes the controls back into
 * the card and calls SaveAsync. Any close without an OK result makes Dispose map the snapshot back
 * onto the card.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using AccountingUi.Customers.Customers;
using DevComponents.DotNetBar;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Customers.Cards;

[Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public class FRMCustomerCards : CacheBaseForm
{
    /// <summary>
    /// The caller's card, edited in place: BTNOK_Click writes the control values into it, and the
    /// customer lookups set its CusGuid.
    /// </summary>
    private CusCardBusiness _currentObject;

    /// <summary>
    /// Copy taken in the constructor and mapped back onto _currentObject in Dispose when the dialog
    /// did not end with OK.
    /// </summary>
    private CusCardBusiness _originalObject;
    /// <summary>
    /// Set on the first Dispose call so that later calls, such as the one from FormClosed, return
    /// at once.
    /// </summary>
    private bool _isDisposed;
    private System.ComponentModel.Container components;
    internal PanelEx PanelEx1;
    internal ButtonX BTNCancel;
    internal ButtonX BTNOK;
    internal GroupBox GPB1;
    internal TextBox TXTName;
    internal Label Label4;
    internal TextBox TXTPass;
    internal Label Label3;
    internal TextBox TXTCustCode;
    internal Label Label2;
    internal Label Label1;
    internal DateBoxFa TXTDateExpire;
    internal Label LabelX9;
    internal TextBox TXTCustName;
    internal DateBoxFa TXTDateStart;
    internal Label Label7;
    internal Label Label6;
    internal Label Label5;
    private ButtonX BTNCust;
    internal TextBox TXTDescription;
    internal TextBox TXTSTDesc;
    internal RadioButton RBTNoActive;
    internal RadioButton RBTActive;
    internal TextBox TXTCardNO;
    internal Label Label8;
    internal CheckBox CBExpireDate;

    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    public IMenuAccess Access { get; private set; }

    /// <summary>
    /// Loads the customer by Guid and shows its code and full name; a null result leaves the code
    /// box empty and the name null. Errors are only logged.
    /// </summary>
    private async Task SetCustomerAsync(Guid cusGuid)
    {
        try
        {
            var res = await CusCompactBusiness.GetAsync(ContextGuid, system, cusGuid);
            TXTCustCode.Text = res?.Code.ToString() ?? "";
            TXTCustName.Text = res?.FullName;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// Runs on every code edit. The text is parsed as a long (0 if unparsable), and the method acts
    /// only while the code box has focus, so text set elsewhere without focus changes nothing.
    /// </summary>
    private async Task LoadCustInfoAsync(CancellationToken token = default)
    {
        try
        {
            var cs = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Acc,
                PacketParser.Utilities.ParseToLong(TXTCustCode.Text, 0));
            if (TXTCustCode.Focused)
            {
                if (cs?.Guid != Guid.Empty)
                {
                    // && binds tighter than ||, so this returns early when the name text is null,
                    // or when it equals the found customer's Name and is not blank.
                    if (TXTName.Text == null || TXTName.Text == cs?.Name && TXTName.Text.Trim() != "")
                        return;
                    TXTCustName.Text = cs?.FullName;
                    _currentObject.CusGuid = cs?.Guid ?? Guid.Empty;
                    return;
                }

                // Reached when the lookup gives an empty Guid. The link to the currently linked
                // customer is dropped only if one is set and its code differs from the typed text.
                var cusCode = TXTCustCode.Text.Trim();
                var cs2 = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Acc,
                    _currentObject.CusGuid);
                if (cusCode == cs2?.Code.ToString() || _currentObject.CusGuid == Guid.Empty) return;
                TXTCustName.Text = "";
                _currentObject.CusGuid = Guid.Empty;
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
            // Cancel, Escape or the close box all leave DialogResult other than OK, so the
            // snapshot is mapped back onto the card.
            if (DialogResult != DialogResult.OK)
                try
                {
                    CusCardMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject, "");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    public FRMCustomerCards(string contextGuid, CusCardBusiness card, IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            _currentObject = card;
            Access = menu;
            try
            {
                // The snapshot starts empty and is filled from the incoming card, so it holds the
                // values from before any edit.
                _originalObject = new CusCardBusiness(ContextGuid);
                CusCardMapper.Instance.MapAsync(ContextGuid, _currentObject, _originalObject, "");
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

    /// <summary>
    /// The OK button stays disabled while saving and is enabled again in finally, on success or
    /// failure.
    /// </summary>
    public async void BTNOK_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            BTNOK.Enabled = false;
            _currentObject.CardNo = TXTCardNO.Text.Trim();
            // An unchecked expiry box stores a date 40 years from today. Load treats expiries past
            // its fixed cutoff as having no expiry and unchecks the box.
            if (CBExpireDate.Checked)
                _currentObject.DateExpire = TXTDateExpire.MiladiDate;
            else
                _currentObject.DateExpire = DateTime.Parse(DateTime.Now.Date.AddYears(40).ToShortDateString());
            _currentObject.DateStart = TXTDateStart.MiladiDate;
            _currentObject.Description = TXTDescription.Text.Trim();
            _currentObject.CardName = TXTName.Text.Trim();
            _currentObject.Pass = TXTPass.Text.Trim();
            _currentObject.CusCode = TXTCustCode.Text.Trim();
            _currentObject.CusName = TXTCustName.Text.Trim();
            _currentObject.Status = RBTActive.Checked;
            _currentObject.STDesc = TXTSTDesc.Text.Trim();
            // A card without a Guid is new: it gets a fresh Guid and a Modified stamp. Existing
            // cards keep theirs.
            if (_currentObject.Guid == Guid.Empty)
            {
                _currentObject.Guid = Guid.NewGuid();
                _currentObject.Modified = DateTime.Now;
            }


            // The save result and any caught exception both go into res, and HasError in finally
            // decides the outcome.
            res.AddReturnedValue(
                await _currentObject.SaveAsync(system));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            BTNOK.Enabled = true;
            // On error the message is shown and the dialog stays open with the edits kept.
            // Otherwise it closes with OK, so Dispose does not restore the snapshot.
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در ثبت کارت اشخاص");
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }


        }
    }

    /// <summary>
    /// Opens the customer list form as a modal dialog. On OK, the selected Guid is stored on the
    /// card and its code and name are shown.
    /// </summary>
    public async void BTNCust_Click(object sender, EventArgs e)
    {
        try
        {
            TXTCustCode.Focus();
            Form form = new FrmCustomerMainNew(ContextGuid, Access, true);
            this.CheckVisibility();
            if (form.ShowDialog(this) != DialogResult.OK) return;
            _currentObject.CusGuid = ((FrmCustomerMainNew)form).SelectedGuid;
            await SetCustomerAsync(((FrmCustomerMainNew)form).SelectedGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Shared GotFocus handler for most inputs; LostFocus resets the colour the same way.
    /// </summary>
    public void TXTCardNO_GotFocus(object sender, EventArgs e)
    {
        ((Control)sender).BackColor = APPSettings.TXTBackColorFocused;
    }

    /// <summary>
    /// Shared KeyDown handler. Enter moves to the next control with Tab, except in the code box
    /// while no customer name is shown, where it opens the customer picker instead.
    /// </summary>
    public void TXTCardNO_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Return) return;
            if (TXTCustCode.Focused && TXTCustName.Text.Trim() == "")
                BTNCust.PerformClick();
            else
                SendKeys.Send("{Tab}");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Enter in the multiline description moves focus to the OK button.
    /// </summary>
    public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
                BTNOK.Focus();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void TXTCardNO_LostFocus(object sender, EventArgs e)
    {
        ((Control)sender).BackColor = APPSettings.TXTColorLosetFocuse;
    }

    /// <summary>
    /// KeyPreview is on, so the form sees these keys before the focused control does.
    /// </summary>
    public void FRMCustomerCards_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    BTNCancel.PerformClick();
                    break;
                case Keys.F5:
                    BTNOK.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNCancel_Click(object sender, EventArgs e)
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

    /// <summary>
    /// Fires on every keystroke and on code-set text, so a lookup runs for each change.
    /// </summary>
    public async void TXTCustCode_TextChanged(object sender, EventArgs e)
    {
        await LoadCustInfoAsync();
    }

    /// <summary>
    /// A new card (empty Guid) keeps the designer defaults: expiry box checked and status active.
    /// </summary>
    public async void FRMCustomerCards_Load(object sender, EventArgs e)
    {
        try
        {
            if (_currentObject.Guid == Guid.Empty)
                return;
            TXTCardNO.Text = _currentObject.CardNo;
            await SetCustomerAsync(_currentObject.CusGuid);
            // Dates past this cutoff count as no expiry: the picker shows today and the box is
            // unchecked, which also disables the picker.
            if (_currentObject.DateExpire > new DateTime(2050, 1, 1))
            {
                TXTDateExpire.MiladiDate = DateTime.Now.Date;
                CBExpireDate.Checked = false;
            }
            else
            {
                TXTDateExpire.MiladiDate = _currentObject.DateExpire;
            }

            TXTDateStart.MiladiDate = _currentObject.DateStart;
            TXTDescription.Text = _currentObject.Description;
            TXTName.Text = _currentObject.CardName;
            TXTPass.Text = _currentObject.Pass;
            TXTSTDesc.Text = _currentObject.STDesc;
            // Exactly one radio button ends up checked, and that drives RBTActive_CheckedChanged.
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

    public void CBExpireDate_CheckedChanged(object sender, EventArgs e)
    {
        TXTDateExpire.Enabled = CBExpireDate.Checked;
    }

    /// <summary>
    /// The status description can be edited only while the card is inactive.
    /// </summary>
    public void RBTActive_CheckedChanged(object sender, EventArgs e)
    {
        TXTSTDesc.Enabled = !RBTActive.Checked;
    }

    /// <summary>
    /// Disposes directly on close. The _isDisposed guard makes any later disposal a no-op.
    /// </summary>
    private void FRMCustomerCards_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Designer layout. Several inputs share the TXTCardNO focus and KeyDown handlers, and the code
    /// box also has TextChanged wired to the customer lookup.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(FRMCustomerCards));
        PanelEx1 = new PanelEx();
        BTNCancel = new ButtonX();
        BTNOK = new ButtonX();
        GPB1 = new GroupBox();
        CBExpireDate = new CheckBox();
        TXTCardNO = new TextBox();
        Label8 = new Label();
        TXTDescription = new TextBox();
        TXTSTDesc = new TextBox();
        RBTNoActive = new RadioButton();
        RBTActive = new RadioButton();
        TXTDateStart = new DateBoxFa();
        Label7 = new Label();
        Label6 = new Label();
        Label5 = new Label();
        BTNCust = new ButtonX();
        TXTCustName = new TextBox();
        TXTDateExpire = new DateBoxFa();
        LabelX9 = new Label();
        TXTName = new TextBox();
        Label4 = new Label();
        TXTPass = new TextBox();
        Label3 = new Label();
        TXTCustCode = new TextBox();
        Label2 = new Label();
        Label1 = new Label();
        PanelEx1.SuspendLayout();
        GPB1.SuspendLayout();
        SuspendLayout();
        // 
        // PanelEx1
        // 
        PanelEx1.CanvasColor = SystemColors.Control;
        PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(BTNCancel);
        PanelEx1.Controls.Add(BTNOK);
        PanelEx1.Controls.Add(GPB1);
        PanelEx1.Dock = DockStyle.Fill;
        PanelEx1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        PanelEx1.Location = new Point(0, 0);
        PanelEx1.Margin = new Padding(4);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new Size(534, 537);
        PanelEx1.Style.Alignment = StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        PanelEx1.Style.BorderWidth = 5;
        PanelEx1.Style.CornerDiameter = 10;
        PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 0;
        // 
        // BTNCancel
        // 
        BTNCancel.AccessibleRole = AccessibleRole.PushButton;
        BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BTNCancel.DialogResult = DialogResult.Cancel;
        BTNCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
        BTNCancel.Location = new Point(18, 490);
        BTNCancel.Margin = new Padding(4);
        BTNCancel.Name = "BTNCancel";
        BTNCancel.Size = new Size(113, 34);
        BTNCancel.TabIndex = 2;
        BTNCancel.TabStop = false;
        BTNCancel.Text = "لغو (ESC)";
        BTNCancel.Click += BTNCancel_Click;
        // 
        // BTNOK
        // 
        BTNOK.AccessibleRole = AccessibleRole.PushButton;
        BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BTNOK.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
        BTNOK.Location = new Point(139, 490);
        BTNOK.Margin = new Padding(4);
        BTNOK.Name = "BTNOK";
        BTNOK.Size = new Size(104, 34);
        BTNOK.TabIndex = 1;
        BTNOK.TabStop = false;
        BTNOK.Text = "ثبت (F5)";
        BTNOK.Click += BTNOK_Click;
        // 
        // GPB1
        // 
        GPB1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        GPB1.BackColor = Color.Transparent;
        GPB1.Controls.Add(CBExpireDate);
        GPB1.Controls.Add(TXTCardNO);
        GPB1.Controls.Add(Label8);
        GPB1.Controls.Add(TXTDescription);
        GPB1.Controls.Add(TXTSTDesc);
        GPB1.Controls.Add(RBTNoActive);
        GPB1.Controls.Add(RBTActive);
        GPB1.Controls.Add(TXTDateStart);
        GPB1.Controls.Add(Label7);
        GPB1.Controls.Add(Label6);
        GPB1.Controls.Add(Label5);
        GPB1.Controls.Add(BTNCust);
        GPB1.Controls.Add(TXTCustName);
        GPB1.Controls.Add(TXTDateExpire);
        GPB1.Controls.Add(LabelX9);
        GPB1.Controls.Add(TXTName);
        GPB1.Controls.Add(Label4);
        GPB1.Controls.Add(TXTPass);
        GPB1.Controls.Add(Label3);
        GPB1.Controls.Add(TXTCustCode);
        GPB1.Controls.Add(Label2);
        GPB1.Controls.Add(Label1);
        GPB1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        GPB1.Location = new Point(18, 18);
        GPB1.Margin = new Padding(4);
        GPB1.Name = "GPB1";
        GPB1.Padding = new Padding(4);
        GPB1.Size = new Size(498, 464);
        GPB1.TabIndex = 0;
        GPB1.TabStop = false;
        GPB1.Text = "مشخصات";
        // 
        // CBExpireDate
        // 
        CBExpireDate.Checked = true;
        CBExpireDate.CheckState = CheckState.Checked;
        CBExpireDate.Font = new Font("Tahoma", 9.75F);
        CBExpireDate.Location = new Point(142, 24);
        CBExpireDate.Margin = new Padding(3, 4, 3, 4);
        CBExpireDate.Name = "CBExpireDate";
        CBExpireDate.Size = new Size(100, 23);
        CBExpireDate.TabIndex = 65;
        CBExpireDate.Text = "تاریخ انقضاء :";
        CBExpireDate.UseVisualStyleBackColor = true;
        CBExpireDate.CheckedChanged += CBExpireDate_CheckedChanged;
        // 
        // TXTCardNO
        // 
        TXTCardNO.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTCardNO.Location = new Point(8, 52);
        TXTCardNO.Margin = new Padding(4);
        TXTCardNO.Name = "TXTCardNO";
        TXTCardNO.Size = new Size(360, 23);
        TXTCardNO.TabIndex = 2;
        TXTCardNO.GotFocus += TXTCardNO_GotFocus;
        TXTCardNO.KeyDown += TXTCardNO_KeyDown;
        TXTCardNO.LostFocus += TXTCardNO_LostFocus;
        // 
        // Label8
        // 
        Label8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label8.Location = new Point(375, 52);
        Label8.Margin = new Padding(4, 0, 4, 0);
        Label8.Name = "Label8";
        Label8.Size = new Size(117, 23);
        Label8.TabIndex = 63;
        Label8.Text = "شماره کارت :";
        Label8.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTDescription
        // 
        TXTDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTDescription.Location = new Point(8, 354);
        TXTDescription.Margin = new Padding(4);
        TXTDescription.Multiline = true;
        TXTDescription.Name = "TXTDescription";
        TXTDescription.Size = new Size(360, 102);
        TXTDescription.TabIndex = 10;
        TXTDescription.GotFocus += TXTCardNO_GotFocus;
        TXTDescription.KeyDown += TXTDescription_KeyDown;
        TXTDescription.LostFocus += TXTCardNO_LostFocus;
        // 
        // TXTSTDesc
        // 
        TXTSTDesc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTSTDesc.Location = new Point(9, 252);
        TXTSTDesc.Margin = new Padding(4);
        TXTSTDesc.Multiline = true;
        TXTSTDesc.Name = "TXTSTDesc";
        TXTSTDesc.Size = new Size(359, 94);
        TXTSTDesc.TabIndex = 9;
        TXTSTDesc.GotFocus += TXTCardNO_GotFocus;
        TXTSTDesc.KeyDown += TXTCardNO_KeyDown;
        TXTSTDesc.LostFocus += TXTCardNO_LostFocus;
        // 
        // RBTNoActive
        // 
        RBTNoActive.AutoSize = true;
        RBTNoActive.Location = new Point(243, 217);
        RBTNoActive.Margin = new Padding(3, 4, 3, 4);
        RBTNoActive.Name = "RBTNoActive";
        RBTNoActive.Size = new Size(71, 20);
        RBTNoActive.TabIndex = 8;
        RBTNoActive.Text = "غیر فعال";
        RBTNoActive.UseVisualStyleBackColor = true;
        RBTNoActive.KeyDown += TXTCardNO_KeyDown;
        // 
        // RBTActive
        // 
        RBTActive.AutoSize = true;
        RBTActive.Checked = true;
        RBTActive.Location = new Point(320, 217);
        RBTActive.Margin = new Padding(3, 4, 3, 4);
        RBTActive.Name = "RBTActive";
        RBTActive.Size = new Size(49, 20);
        RBTActive.TabIndex = 7;
        RBTActive.TabStop = true;
        RBTActive.Text = "فعال";
        RBTActive.UseVisualStyleBackColor = true;
        RBTActive.CheckedChanged += RBTActive_CheckedChanged;
        RBTActive.KeyDown += TXTCardNO_KeyDown;
        // 
        // TXTDateStart
        // 
        TXTDateStart.AllowNull = false;
        TXTDateStart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TXTDateStart.BackcolorTooltip = Color.Red;
        TXTDateStart.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
        TXTDateStart.Location = new Point(264, 23);
        TXTDateStart.Margin = new Padding(3, 4, 3, 4);
        TXTDateStart.MiladiDate = new DateTime(2013, 2, 26, 11, 7, 19, 0);
        TXTDateStart.Name = "TXTDateStart";
        TXTDateStart.Size = new Size(106, 23);
        TXTDateStart.TabIndex = 0;
        TXTDateStart.TabStop = false;
        TXTDateStart.Text = "1391/12/08";
        TXTDateStart.TootTipDelay = 500;
        TXTDateStart.GotFocus += TXTCardNO_GotFocus;
        TXTDateStart.KeyDown += TXTCardNO_KeyDown;
        TXTDateStart.LostFocus += TXTCardNO_LostFocus;
        // 
        // Label7
        // 
        Label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label7.Location = new Point(375, 354);
        Label7.Margin = new Padding(4, 0, 4, 0);
        Label7.Name = "Label7";
        Label7.Size = new Size(117, 23);
        Label7.TabIndex = 56;
        Label7.Text = "توضیحات :";
        Label7.TextAlign = ContentAlignment.MiddleRight;
        // 
        // Label6
        // 
        Label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label6.Location = new Point(375, 252);
        Label6.Margin = new Padding(4, 0, 4, 0);
        Label6.Name = "Label6";
        Label6.Size = new Size(117, 23);
        Label6.TabIndex = 55;
        Label6.Text = "شرح وضعیت :";
        Label6.TextAlign = ContentAlignment.MiddleRight;
        // 
        // Label5
        // 
        Label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label5.Location = new Point(375, 214);
        Label5.Margin = new Padding(4, 0, 4, 0);
        Label5.Name = "Label5";
        Label5.Size = new Size(117, 23);
        Label5.TabIndex = 54;
        Label5.Text = "وضعیت :";
        Label5.TextAlign = ContentAlignment.MiddleRight;
        // 
        // BTNCust
        // 
        BTNCust.AccessibleRole = AccessibleRole.PushButton;
        BTNCust.ColorTable = eButtonColor.OrangeWithBackground;
        BTNCust.Location = new Point(8, 144);
        BTNCust.Margin = new Padding(3, 4, 3, 4);
        BTNCust.Name = "BTNCust";
        BTNCust.Size = new Size(42, 21);
        BTNCust.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNCust.TabIndex = 53;
        BTNCust.Text = "...";
        BTNCust.Click += BTNCust_Click;
        // 
        // TXTCustName
        // 
        TXTCustName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTCustName.Enabled = false;
        TXTCustName.Location = new Point(8, 172);
        TXTCustName.Margin = new Padding(4);
        TXTCustName.Name = "TXTCustName";
        TXTCustName.Size = new Size(360, 23);
        TXTCustName.TabIndex = 6;
        TXTCustName.GotFocus += TXTCardNO_GotFocus;
        TXTCustName.KeyDown += TXTCardNO_KeyDown;
        TXTCustName.LostFocus += TXTCardNO_LostFocus;
        // 
        // TXTDateExpire
        // 
        TXTDateExpire.AllowNull = false;
        TXTDateExpire.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TXTDateExpire.BackcolorTooltip = Color.Red;
        TXTDateExpire.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
        TXTDateExpire.Location = new Point(30, 23);
        TXTDateExpire.Margin = new Padding(3, 4, 3, 4);
        TXTDateExpire.MiladiDate = new DateTime(2013, 2, 26, 11, 7, 19, 0);
        TXTDateExpire.Name = "TXTDateExpire";
        TXTDateExpire.Size = new Size(106, 23);
        TXTDateExpire.TabIndex = 1;
        TXTDateExpire.TabStop = false;
        TXTDateExpire.Text = "1391/12/08";
        TXTDateExpire.TootTipDelay = 500;
        TXTDateExpire.GotFocus += TXTCardNO_GotFocus;
        TXTDateExpire.KeyDown += TXTCardNO_KeyDown;
        TXTDateExpire.LostFocus += TXTCardNO_LostFocus;
        // 
        // LabelX9
        // 
        LabelX9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX9.BackColor = Color.Transparent;
        LabelX9.Location = new Point(375, 24);
        LabelX9.Margin = new Padding(3, 4, 3, 4);
        LabelX9.Name = "LabelX9";
        LabelX9.Size = new Size(117, 21);
        LabelX9.TabIndex = 48;
        LabelX9.Text = "تاریخ ثبت :";
        LabelX9.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // TXTName
        // 
        TXTName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTName.Location = new Point(8, 82);
        TXTName.Margin = new Padding(4);
        TXTName.Name = "TXTName";
        TXTName.Size = new Size(360, 23);
        TXTName.TabIndex = 3;
        TXTName.GotFocus += TXTCardNO_GotFocus;
        TXTName.KeyDown += TXTCardNO_KeyDown;
        TXTName.LostFocus += TXTCardNO_LostFocus;
        // 
        // Label4
        // 
        Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label4.Location = new Point(375, 83);
        Label4.Margin = new Padding(4, 0, 4, 0);
        Label4.Name = "Label4";
        Label4.Size = new Size(117, 23);
        Label4.TabIndex = 8;
        Label4.Text = "عنوان کارت :";
        Label4.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTPass
        // 
        TXTPass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTPass.Location = new Point(8, 112);
        TXTPass.Margin = new Padding(4);
        TXTPass.Name = "TXTPass";
        TXTPass.Size = new Size(360, 23);
        TXTPass.TabIndex = 4;
        TXTPass.GotFocus += TXTCardNO_GotFocus;
        TXTPass.KeyDown += TXTCardNO_KeyDown;
        TXTPass.LostFocus += TXTCardNO_LostFocus;
        // 
        // Label3
        // 
        Label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label3.Location = new Point(375, 114);
        Label3.Margin = new Padding(4, 0, 4, 0);
        Label3.Name = "Label3";
        Label3.Size = new Size(117, 23);
        Label3.TabIndex = 6;
        Label3.Text = "رمز عبور :";
        Label3.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTCustCode
        // 
        TXTCustCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TXTCustCode.Location = new Point(57, 142);
        TXTCustCode.Margin = new Padding(4);
        TXTCustCode.Name = "TXTCustCode";
        TXTCustCode.Size = new Size(311, 23);
        TXTCustCode.TabIndex = 5;
        TXTCustCode.TextChanged += TXTCustCode_TextChanged;
        TXTCustCode.GotFocus += TXTCardNO_GotFocus;
        TXTCustCode.KeyDown += TXTCardNO_KeyDown;
        TXTCustCode.LostFocus += TXTCardNO_LostFocus;
        // 
        // Label2
        // 
        Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label2.Location = new Point(375, 179);
        Label2.Margin = new Padding(4, 0, 4, 0);
        Label2.Name = "Label2";
        Label2.Size = new Size(117, 23);
        Label2.TabIndex = 4;
        Label2.Text = "نام طرف حساب  :";
        Label2.TextAlign = ContentAlignment.MiddleRight;
        // 
        // Label1
        // 
        Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label1.Location = new Point(375, 145);
        Label1.Margin = new Padding(4, 0, 4, 0);
        Label1.Name = "Label1";
        Label1.Size = new Size(117, 23);
        Label1.TabIndex = 2;
        Label1.Text = "کد طرف حساب  :";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // FRMCustomerCards
        // 
        AutoScaleDimensions = new SizeF(9F, 19F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(534, 537);
        Controls.Add(PanelEx1);
        Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        KeyPreview = true;
        Margin = new Padding(4);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FRMCustomerCards";
        RightToLeft = RightToLeft.Yes;
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "کارت مشتریان";
        FormClosed += FRMCustomerCards_FormClosed;
        Load += FRMCustomerCards_Load;
        KeyDown += FRMCustomerCards_KeyDown;
        PanelEx1.ResumeLayout(false);
        GPB1.ResumeLayout(false);
        GPB1.PerformLayout();
        ResumeLayout(false);
    }
}
