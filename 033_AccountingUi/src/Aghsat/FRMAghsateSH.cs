/*
 * A modal WinForms dialog that edits one personal payable installment, an AghsatShBusiness item
 * the caller passes in. The constructor copies that item into a snapshot and then fills the
 * controls without waiting for the load to finish. OK checks that the entered number is not used
 * by another stored item, writes the control values back into the same item and saves it. On any
 * close other than a successful save, Dispose maps the snapshot back onto the item. The payer box
 * only shows the name stored for TafsilGuid, and the two picker buttons are the only way to change
 * that payer.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Setting.Key.Key;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using FormCustom;
using FormCustom.CurrencyTextBox;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using Serilog;
using bc = PacketParser.BusinessLayer;
using C = PacketParser.Entities;
using P = PacketParser.Entities;
using T = PacketParser.Text;
using U = PacketParser.Utilities;

#endregion .

#pragma warning disable CS0109

// ReSharper disable PossibleNullReferenceException
// ReSharper disable ConvertIfStatementToNullCoalescingAssignment

#pragma warning disable IDE0051

// ReSharper disable InconsistentNaming

namespace AccountingUi.Aghsat;

/// <summary>
///     صدور قسط پرداختنی شخصی
/// </summary>
[DesignerGenerated]
public class FRMAghsateSH : AccountingBaseForm
{
    #region fields and properties

    //متغیری که مشخص می کند پرداخت کننده فعال باشد یا خیر
    private bool _customerTextChangeDisable = true;
    /// <summary>
    /// The caller's own instance, edited in place, so the caller sees every change made here.
    /// </summary>
    private AghsatShBusiness _cls;
    /// <summary>
    /// Refers to the same object as _cls and is the target of the rollback in Dispose.
    /// </summary>
    private AghsatShBusiness _currentObject;
    /// <summary>
    /// A separate copy filled in the constructor, used as the rollback source.
    /// </summary>
    private AghsatShBusiness _originalObject;
    /// <summary>
    /// FormClosed calls Dispose explicitly, so this flag makes any later call return at once and
    /// the rollback runs only once.
    /// </summary>
    private bool _isDisposed;

    private IContainer components;
    internal GroupBox GroupBox1;
    internal Label Label10;
    internal Label Label15;
    internal Label Label19;
    internal Label Label2;
    internal Label Label20;
    internal Label Label1;
    internal Button BTNCancel;
    internal Button BTNOK;
    internal DateBoxFa TXTDate;
    internal TextBox TXTNumber;
    internal TextBoxFa TXTPrice;
    internal TextBox TXTPardazande;
    internal TextBox TXTDescription;
    internal DateBoxFa TXTDateSarresid;
    internal DevComponents.DotNetBar.PanelEx PanelEx1;
    internal Button BTNSelect_Customers;
    internal Button BTNSelect_Chart;

    /// <summary>
    /// Also reports true once this form's own Dispose body has run.
    /// </summary>
    public bool IsDisposed => base.IsDisposed || _isDisposed;
    /// <summary>
    /// Passed on to the picker forms opened by the two selection buttons.
    /// </summary>
    public IMenuAccess Access { get; private set; }

    #endregion


    #region Methods

    /// <summary>
    /// Copies the item into the controls and converts both Gregorian dates to Shamsi for display.
    /// Errors are only logged, and the constructor does not await this method, so some fields may
    /// fill after the dialog is shown.
    /// </summary>
    private async Task LoadFormDataAsync(CancellationToken token = default)
    {
        try
        {
            TXTDate.Text = Calendar.MiladiToShamsi(_cls.DateM);
            TXTDateSarresid.Text = Calendar.MiladiToShamsi(_cls.DateSarResid);
            TXTDescription.Text = _cls.Description;
            // ID2 of 0 marks an unnumbered item, which is shown the next free number instead of 0.
            TXTNumber.Text = _cls.ID2 != 0
                ? _cls.ID2.ToString()
                : (await AghsatShBusiness.NextId2Async(ContextGuid)).ToString();

            TXTPrice.Value = _cls.Price;
            _customerTextChangeDisable = true;
            LoadCustomerName();
            _customerTextChangeDisable = false;
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Looks up the name of the account for TafsilGuid; a missing account gives an empty name. Both
    /// names pass through FixString and Trim before they are compared.
    /// </summary>
    private void LoadCustomerName()
    {
        try
        {
            var name = TafsilBusiness.Get(ContextGuid, _cls.TafsilGuid)?.Name ?? "";
            name = T.FixString(name).Trim();
            var originalName = T.FixString(TXTPardazande.Text).Trim();
            // Leaving the box untouched when the name already matches avoids raising TextChanged
            // again.
            if (name == originalName)
                return;
            _customerTextChangeDisable = true;
            TXTPardazande.Text = name;
            _customerTextChangeDisable = false;
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Runs from FormClosed, so Cancel, Escape and the window close button all lead to the rollback
    /// below.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;

            _isDisposed = true;

            // Any close other than a successful save maps _originalObject back, so edits made to
            // the shared item while the dialog was open are rolled back.
            if (DialogResult != DialogResult.OK)
            {
                try
                {
                    AghsatShMapper.Instance.MapAsync(ContextGuid, _originalObject,
                        _currentObject);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }
            }

            // The designer components are released only on the managed path.
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }
    #endregion

    #region Constractor

    /// <summary>
    /// A null item throws before any control is created. The mapper copies from its second argument
    /// into its third, so the snapshot is _currentObject copied into _originalObject, and Dispose
    /// reverses that order.
    /// </summary>
    public FRMAghsateSH(string contextGuid, AghsatShBusiness aghsatItem, IMenuAccess menu) : base(contextGuid)
    {
        if (aghsatItem == null)
            throw new NullReferenceException(
                "please fill aghsatItem before call " + Name);
        try
        {
            InitializeComponent();
            _cls = aghsatItem;
            _currentObject = _cls;
            Access = menu;

            try
            {
                _originalObject = new AghsatShBusiness(ContextGuid);
                AghsatShMapper.Instance.MapAsync(contextGuid, _currentObject, _originalObject);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            // The returned task is discarded, so the constructor returns before the number and the
            // name lookup finish.
            _ = LoadFormDataAsync();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Saves the item only when the number is free. For example, if the user types 5 and stored
    /// item 5 has another Guid, the dialog shows a warning, puts the next free number in the box,
    /// saves nothing and stays open.
    /// </summary>
    private async void BTNOK_Click(object sender, EventArgs e)
    {
        var res = new bc.ReturnedSaveFuncInfo();
        var list = new List<AghsatShBusiness>();
        var isDuplicate = false;
        try
        {
            // A new item gets its Guid before the number check, so the comparison below can tell
            // it apart from a stored item.
            if (_cls.Guid == Guid.Empty)
            {
                _cls.Guid = Guid.NewGuid();
                _cls.Modified = DateTime.Now;
            }

            // Text that is not a number parses as 0 and is looked up as number 0.
            var itembyN = await AghsatShBusiness.GetAsync(ContextGuid, U.ParseToInt(TXTNumber.Text, 0));
            if (itembyN != null && itembyN.Guid != _cls.Guid)
            {
                var nextId2 = (await AghsatShBusiness.NextId2Async(ContextGuid)).ToString();
                await this.ShowWarningAsync(U.GetTranslate("شماره قسط " + TXTNumber.Text + " تکراری می باشد \r\n") +
                                            U.GetTranslate("شماره " + nextId2 + " جایگزین شماره قبلی خواهد شد"),
                    "هشدار");
                TXTNumber.Text = nextId2;
                isDuplicate = true;
            }
            else
            {
                _cls.DateM = TXTDate.MiladiDate;
                _cls.DateSarResid = TXTDateSarresid.MiladiDate;
                _cls.ID2 = U.ParseToInt(TXTNumber.Text, 0);
                _cls.Price = TXTPrice.Value;
                _cls.Description = T.FixString(TXTDescription.Text.Trim());
                // The item is stamped with the current cashier's Guid on every save.
                _cls.UserGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid;

                // The ledger account is not typed in. It comes from the MoeinPardakhtGuid of the
                // selected account's group, so a save fails into the catch if no account was
                // picked and the lookup returns null.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, P.EnSystem.Hesabdari, _cls.TafsilGuid);
                var group = await tafsil.GetTafsilGroupAsync();
                _cls.MoeinGuid = group.MoeinPardakhtGuid;
                res.AddReturnedValue(await _cls.SaveAsync(P.EnSystem.Accounting));
            }
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
            // Exceptions are added to res so the finally block reports them in the same way as
            // save errors.
            res.AddReturnedValue(exc);
        }
        finally
        {
            // The duplicate-number path leaves res without errors, but it keeps the dialog open so
            // the user can press OK again.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, U.GetTranslate("خطا در ثبت قسط شخصی"));
            }
            else if (!isDuplicate)
            {
                list.Add(_cls);
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    /// <summary>
    /// KeyPreview is on, so the form sees each key before the focused control. Enter moves to the
    /// next field, and Enter in the description box also presses OK.
    /// </summary>
    public async void FRMAghsateSH_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
                // SendKeys.Send only queues the Tab, so Focused still refers to the box where
                // Enter was pressed.
                if (TXTDescription.Focused)
                    BTNOK.PerformClick();
            }

            // Keys that KeyManagment does not map to Ok, Cancel or OtherForControl are handed to a
            // new KeyManagment instance.
            switch (KeyManagment.Action(e))
            {
                case C.ENAction.Ok:
                    BTNOK.PerformClick();
                    break;
                case C.ENAction.Cancel:
                    BTNCancel.PerformClick();
                    break;
                case C.ENAction.OtherForControl:
                    break;
                default:
                    // ReSharper disable once SuggestVarOrType_BuiltInTypes
                    var km = new KeyManagment(ContextGuid, this);
                    await km.PressAsync(e);
                    break;
            }
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Setting Cancel makes Dispose restore the snapshot once the form closes.
    /// </summary>
    public void BTNCancel_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Opens the customer picker. On OK it stores the chosen account's Guid and name on the item.
    /// The box is refreshed whatever the result, so text the user typed is replaced by the stored
    /// name.
    /// </summary>
    public async void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            TXTPardazande.Focus();
            // ReSharper disable once SuggestVarOrType_BuiltInTypes
            var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
            this.CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                _cls.TafsilGuid = frm.SelectedGuid;
                _cls.FullName = (await TafsilBusiness
                    .GetAsync(ContextGuid, P.EnSystem.Accounting, _cls.TafsilGuid))?.Name;
            }
            LoadCustomerName();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    public void TXTPardazande_GotFocus(object sender, EventArgs e)
    {
        try
        {
            TXTPardazande.BackColor = Color.Yellow;
            TXTPardazande.SelectAll();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Enter on an empty payer box opens the customer picker. Otherwise Enter is consumed and focus
    /// jumps to the issue date.
    /// </summary>
    public void TXTPardazande_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Return)
                return;

            //اگر متنی وارد نشده بود
            if (TXTPardazande.Text.Trim() == "")
                BTNSelect_Customers.PerformClick();

            else
            {
                e.Handled = true;
                TXTDate.Focus();
            }
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    public void TXTPardazande_LostFocus(object sender, EventArgs e) => TXTPardazande.BackColor = Color.White;

    /// <summary>
    /// Reacts only to typing, because code that sets the text runs while another control has focus.
    /// Typed text that differs from the stored name opens the customer picker, and LoadCustomerName
    /// then puts the stored name back. For example, with "Ali" stored, typing "Alx" opens the
    /// picker, and cancelling it restores "Ali".
    /// </summary>
    private void TXTPardazande_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (!TXTPardazande.Focused)
                return;
            var name = T.FixString(TafsilBusiness.Get(ContextGuid, _cls.TafsilGuid)?.Name ?? "").Trim();
            var originalName = T.FixString(TXTPardazande.Text).Trim();
            if (name != originalName)
                BTNSelect_Customers.PerformClick();
            LoadCustomerName();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    public void TXTDate_GotFocus(object sender, EventArgs e) => TXTDate.BackColor = Color.Yellow;
    public void TXTDate_LostFocus(object sender, EventArgs e) => TXTDate.BackColor = Color.White;

    //========گرفتن گوت فوکس متن شماره برای انتخاب متن
    public void TXTNumber_GotFocus(object sender, EventArgs e)
    {
        try
        {
            TXTNumber.BackColor = Color.Yellow;
            TXTNumber.SelectAll();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    public void TXTNumber_LostFocus(object sender, EventArgs e) => TXTNumber.BackColor = Color.White;

    public void TXTDescription_GotFocus(object sender, EventArgs e)
    {
        try
        {
            TXTDescription.BackColor = Color.Yellow;
            TXTDescription.SelectAll();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    public void TXTDescription_LostFocus(object sender, EventArgs e) => TXTDescription.BackColor = Color.White;
    public void TXTDateSarresid_GotFocus(object sender, EventArgs e) => TXTDateSarresid.BackColor = Color.Yellow;

    public void TXTDateSarresid_LostFocus(object sender, EventArgs e) =>
        TXTDateSarresid.BackColor = Color.White;

    /// <summary>
    /// Opens the chart-of-accounts picker. Unlike the customer picker, it reloads FullName even
    /// when the picker is cancelled.
    /// </summary>
    private async void BTNSelect_Chart_Click(object sender, EventArgs e)
    {
        try
        {
            TXTPardazande.Focus();
            // ReSharper disable once SuggestVarOrType_BuiltInTypes
            var frm = new FRMTafsil_Main(ContextGuid, Access);
            this.CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.OK)
                _cls.TafsilGuid = frm.SelectedGuid;
            _cls.FullName = (await TafsilBusiness.GetAsync(ContextGuid, P.EnSystem.Accounting,
                _cls.TafsilGuid))?.Name;
            LoadCustomerName();
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
        }
    }

    //بستن فرم با حذف کردن محتویات آن از حافظه
    private void FRMAghsateSH_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Dispose here also performs the rollback when the dialog did not end with OK.
        Dispose();
    }

    #endregion

    #region Designer

    /// <summary>
    /// Builds the controls and wires each handler above. KeyPreview and the FormClosed hookup set
    /// here are what the key handling and the rollback depend on.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(FRMAghsateSH));
        BTNCancel = new Button();
        BTNOK = new Button();
        GroupBox1 = new GroupBox();
        BTNSelect_Customers = new Button();
        BTNSelect_Chart = new Button();
        TXTDateSarresid = new DateBoxFa();
        TXTDate = new DateBoxFa();
        TXTNumber = new TextBox();
        TXTPrice = new TextBoxFa();
        TXTPardazande = new TextBox();
        TXTDescription = new TextBox();
        Label19 = new Label();
        Label15 = new Label();
        Label2 = new Label();
        Label1 = new Label();
        Label10 = new Label();
        Label20 = new Label();
        PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        GroupBox1.SuspendLayout();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        //
        // BTNCancel
        //
        BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BTNCancel.DialogResult = DialogResult.Cancel;
        BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
        BTNCancel.ImageAlign = ContentAlignment.MiddleRight;
        BTNCancel.Location = new Point(12, 263);
        BTNCancel.Margin = new Padding(3, 4, 3, 4);
        BTNCancel.Name = "BTNCancel";
        BTNCancel.Size = new Size(86, 36);
        BTNCancel.TabIndex = 5;
        BTNCancel.TabStop = false;
        BTNCancel.Text = "[&لغو]";
        BTNCancel.TextAlign = ContentAlignment.MiddleLeft;
        BTNCancel.UseVisualStyleBackColor = true;
        BTNCancel.Click += BTNCancel_Click;
        //
        // BTNOK
        //
        BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
        BTNOK.ImageAlign = ContentAlignment.MiddleRight;
        BTNOK.Location = new Point(104, 263);
        BTNOK.Margin = new Padding(3, 4, 3, 4);
        BTNOK.Name = "BTNOK";
        BTNOK.Size = new Size(86, 36);
        BTNOK.TabIndex = 4;
        BTNOK.TabStop = false;
        BTNOK.Text = "[&ثبت ]";
        BTNOK.TextAlign = ContentAlignment.MiddleLeft;
        BTNOK.UseVisualStyleBackColor = true;
        BTNOK.Click += BTNOK_Click;
        //
        // GroupBox1
        //
        GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        GroupBox1.Controls.Add(BTNSelect_Customers);
        GroupBox1.Controls.Add(BTNSelect_Chart);
        GroupBox1.Controls.Add(TXTDateSarresid);
        GroupBox1.Controls.Add(TXTDate);
        GroupBox1.Controls.Add(TXTNumber);
        GroupBox1.Controls.Add(TXTPrice);
        GroupBox1.Controls.Add(TXTPardazande);
        GroupBox1.Controls.Add(TXTDescription);
        GroupBox1.Controls.Add(Label19);
        GroupBox1.Controls.Add(Label15);
        GroupBox1.Controls.Add(Label2);
        GroupBox1.Controls.Add(Label1);
        GroupBox1.Controls.Add(Label10);
        GroupBox1.Controls.Add(Label20);
        GroupBox1.Location = new Point(12, 13);
        GroupBox1.Margin = new Padding(3, 4, 3, 4);
        GroupBox1.Name = "GroupBox1";
        GroupBox1.Padding = new Padding(3, 4, 3, 4);
        GroupBox1.RightToLeft = RightToLeft.Yes;
        GroupBox1.Size = new Size(524, 242);
        GroupBox1.TabIndex = 3;
        GroupBox1.TabStop = false;
        GroupBox1.Text = "[مشخصات طرف حساب]";
        //
        // BTNSelect_Customers
        //
        BTNSelect_Customers.Font = new Font("B Titr", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
        BTNSelect_Customers.Location = new Point(82, 21);
        BTNSelect_Customers.Name = "BTNSelect_Customers";
        BTNSelect_Customers.Size = new Size(77, 29);
        BTNSelect_Customers.TabIndex = 59;
        BTNSelect_Customers.TabStop = false;
        BTNSelect_Customers.Text = "[از اشخاص...]";
        BTNSelect_Customers.TextAlign = ContentAlignment.TopCenter;
        BTNSelect_Customers.UseVisualStyleBackColor = true;
        BTNSelect_Customers.Click += BTNSelect_Click;
        //
        // BTNSelect_Chart
        //
        BTNSelect_Chart.Font = new Font("B Titr", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
        BTNSelect_Chart.Location = new Point(6, 21);
        BTNSelect_Chart.Name = "BTNSelect_Chart";
        BTNSelect_Chart.Size = new Size(80, 29);
        BTNSelect_Chart.TabIndex = 58;
        BTNSelect_Chart.TabStop = false;
        BTNSelect_Chart.Text = "[از چارت ...]";
        BTNSelect_Chart.TextAlign = ContentAlignment.TopCenter;
        BTNSelect_Chart.UseVisualStyleBackColor = true;
        BTNSelect_Chart.Click += BTNSelect_Chart_Click;
        //
        // TXTDateSarresid
        //
        TXTDateSarresid.AllowNull = false;
        TXTDateSarresid.BackcolorTooltip = Color.Red;
        TXTDateSarresid.Border.CornerType = eCornerType.Square;
        TXTDateSarresid.EnterToTab = true;
        TXTDateSarresid.EscToClose = true;
        TXTDateSarresid.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
        TXTDateSarresid.FocusBackColor = Color.Yellow;
        TXTDateSarresid.FocusFont = new Font("Times New Roman", 12f, FontStyle.Bold);
        TXTDateSarresid.FocusForeColor = Color.Blue;
        TXTDateSarresid.FocusTextSelect = true;
        TXTDateSarresid.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTDateSarresid.Location = new Point(247, 91);
        TXTDateSarresid.MessageEmptyShowDialog = false;
        TXTDateSarresid.MessegeEmpty = "";
        TXTDateSarresid.MessegeEmptyInFormRight = true;
        TXTDateSarresid.MessegeEmptyShowInForm = false;
        TXTDateSarresid.MiladiDate = new DateTime(2023, 4, 3, 21, 7, 9, 161);
        TXTDateSarresid.Name = "TXTDateSarresid";
        TXTDateSarresid.RightToLeft = RightToLeft.No;
        TXTDateSarresid.ShowNameOfDayOnToolTip = false;
        TXTDateSarresid.ShowToolTipText = false;
        TXTDateSarresid.Size = new Size(156, 29);
        TXTDateSarresid.TabIndex = 8;
        TXTDateSarresid.Text = "4/3/2023 1";
        TXTDateSarresid.TextAlign = HorizontalAlignment.Center;
        TXTDateSarresid.TootTipDelay = 500;
        TXTDateSarresid.GotFocus += TXTDateSarresid_GotFocus;
        TXTDateSarresid.LostFocus += TXTDateSarresid_LostFocus;
        //
        // TXTDate
        //
        TXTDate.AllowNull = false;
        TXTDate.BackcolorTooltip = Color.Red;
        TXTDate.Border.CornerType = eCornerType.Square;
        TXTDate.EnterToTab = true;
        TXTDate.EscToClose = true;
        TXTDate.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Short;
        TXTDate.FocusBackColor = Color.Yellow;
        TXTDate.FocusFont = new Font("Times New Roman", 12f, FontStyle.Bold);
        TXTDate.FocusForeColor = Color.Blue;
        TXTDate.FocusTextSelect = true;
        TXTDate.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTDate.Location = new Point(247, 56);
        TXTDate.MessageEmptyShowDialog = false;
        TXTDate.MessegeEmpty = "";
        TXTDate.MessegeEmptyInFormRight = true;
        TXTDate.MessegeEmptyShowInForm = false;
        TXTDate.MiladiDate = new DateTime(2023, 4, 3, 21, 7, 9, 166);
        TXTDate.Name = "TXTDate";
        TXTDate.RightToLeft = RightToLeft.No;
        TXTDate.ShowNameOfDayOnToolTip = false;
        TXTDate.ShowToolTipText = false;
        TXTDate.Size = new Size(156, 29);
        TXTDate.TabIndex = 4;
        TXTDate.Text = "4/3/2023 1";
        TXTDate.TextAlign = HorizontalAlignment.Center;
        TXTDate.TootTipDelay = 500;
        TXTDate.GotFocus += TXTDate_GotFocus;
        TXTDate.LostFocus += TXTDate_LostFocus;
        //
        // TXTNumber
        //
        TXTNumber.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTNumber.ForeColor = Color.Black;
        TXTNumber.Location = new Point(6, 56);
        TXTNumber.MaxLength = 7;
        TXTNumber.Name = "TXTNumber";
        TXTNumber.RightToLeft = RightToLeft.No;
        TXTNumber.Size = new Size(123, 29);
        TXTNumber.TabIndex = 6;
        TXTNumber.Text = "00001";
        TXTNumber.TextAlign = HorizontalAlignment.Center;
        TXTNumber.GotFocus += TXTNumber_GotFocus;
        TXTNumber.LostFocus += TXTNumber_LostFocus;
        //
        // TXTPrice
        //
        TXTPrice.AllowEmpty = true;
        TXTPrice.BackColor = Color.White;
        TXTPrice.BackColorTextBoxWhenFocus = Color.FromArgb(255, 255, 128);
        TXTPrice.BackColorTextBoxWhenLostFocus = Color.White;
        TXTPrice.BackcolorTooltip = Color.Red;
        TXTPrice.CurrencyFormat = "N0";
        TXTPrice.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTPrice.ForeColor = Color.Black;
        TXTPrice.ForeColorTooltip = Color.Black;
        TXTPrice.GetColoresFromSettingDLL = true;
        TXTPrice.HandleKeydown = false;
        TXTPrice.Location = new Point(245, 125);
        TXTPrice.MaxLength = 19;
        TXTPrice.Name = "TXTPrice";
        TXTPrice.SendShiftTabAfterDown = true;
        TXTPrice.SendShiftTabAfterEnter = false;
        TXTPrice.SendTabAfterEnter = false;
        TXTPrice.SendTabAfterUP = true;
        TXTPrice.ShowHorofi = TextBoxFa.ENShowHorofi.ToolTip;
        TXTPrice.ShowToolTipText = true;
        TXTPrice.Size = new Size(158, 29);
        TXTPrice.TabIndex = 10;
        TXTPrice.Text = "0";
        TXTPrice.ToolTipFont = new Font("B Traffic", 15f, FontStyle.Bold, GraphicsUnit.Point, 178);
        TXTPrice.ToolTipPostFix = "";
        TXTPrice.TootTipDelay = 10000;
        TXTPrice.Value = 0m;
        //
        // TXTPardazande
        //
        TXTPardazande.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTPardazande.Location = new Point(158, 21);
        TXTPardazande.Margin = new Padding(3, 4, 3, 4);
        TXTPardazande.MaxLength = 11;
        TXTPardazande.Name = "TXTPardazande";
        TXTPardazande.Size = new Size(245, 29);
        TXTPardazande.TabIndex = 1;
        TXTPardazande.TextChanged += TXTPardazande_TextChanged;
        TXTPardazande.GotFocus += TXTPardazande_GotFocus;
        TXTPardazande.KeyDown += TXTPardazande_KeyDown;
        TXTPardazande.LostFocus += TXTPardazande_LostFocus;
        //
        // TXTDescription
        //
        TXTDescription.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
        TXTDescription.Location = new Point(6, 160);
        TXTDescription.Margin = new Padding(3, 4, 3, 4);
        TXTDescription.MaxLength = 250;
        TXTDescription.Multiline = true;
        TXTDescription.Name = "TXTDescription";
        TXTDescription.Size = new Size(397, 74);
        TXTDescription.TabIndex = 12;
        TXTDescription.GotFocus += TXTDescription_GotFocus;
        TXTDescription.LostFocus += TXTDescription_LostFocus;
        //
        // Label19
        //
        Label19.BackColor = Color.Transparent;
        Label19.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label19.Location = new Point(137, 56);
        Label19.Name = "Label19";
        Label19.Size = new Size(107, 29);
        Label19.TabIndex = 5;
        Label19.Text = "[&شماره :]";
        Label19.TextAlign = ContentAlignment.MiddleRight;
        //
        // Label15
        //
        Label15.BackColor = Color.Transparent;
        Label15.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label15.Location = new Point(409, 125);
        Label15.Name = "Label15";
        Label15.Size = new Size(107, 29);
        Label15.TabIndex = 9;
        Label15.Text = "[&مبلغ :]";
        Label15.TextAlign = ContentAlignment.MiddleRight;
        //
        // Label2
        //
        Label2.BackColor = Color.Transparent;
        Label2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label2.Location = new Point(409, 21);
        Label2.Name = "Label2";
        Label2.Size = new Size(107, 29);
        Label2.TabIndex = 0;
        Label2.Text = "[&گیرنده :]";
        Label2.TextAlign = ContentAlignment.MiddleRight;
        //
        // Label1
        //
        Label1.BackColor = Color.Transparent;
        Label1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label1.Location = new Point(409, 160);
        Label1.Name = "Label1";
        Label1.Size = new Size(107, 29);
        Label1.TabIndex = 11;
        Label1.Text = "[ش&رح :]";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        //
        // Label10
        //
        Label10.BackColor = Color.Transparent;
        Label10.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label10.Location = new Point(409, 91);
        Label10.Name = "Label10";
        Label10.Size = new Size(107, 29);
        Label10.TabIndex = 7;
        Label10.Text = "[تاریخ &سررسید :]";
        Label10.TextAlign = ContentAlignment.MiddleRight;
        //
        // Label20
        //
        Label20.BackColor = Color.Transparent;
        Label20.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Label20.Location = new Point(409, 56);
        Label20.Name = "Label20";
        Label20.Size = new Size(107, 29);
        Label20.TabIndex = 3;
        Label20.Text = "[تاریخ &صدور :]";
        Label20.TextAlign = ContentAlignment.MiddleRight;
        //
        // PanelEx1
        //
        PanelEx1.CanvasColor = SystemColors.Control;
        PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(GroupBox1);
        PanelEx1.Controls.Add(BTNCancel);
        PanelEx1.Controls.Add(BTNOK);
        PanelEx1.DisabledBackColor = Color.Empty;
        PanelEx1.Dock = DockStyle.Fill;
        PanelEx1.Location = new Point(0, 0);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new Size(548, 312);
        PanelEx1.Style.Alignment = StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 36;
        //
        // FRMAghsateSH
        //
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(548, 312);
        Controls.Add(PanelEx1);
        Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FRMAghsateSH";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "[صدور قسط پرداختنی (شخصی)]";
        FormClosed += FRMAghsateSH_FormClosed;
        KeyDown += FRMAghsateSH_KeyDown;
        GroupBox1.ResumeLayout(false);
        GroupBox1.PerformLayout();
        PanelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
