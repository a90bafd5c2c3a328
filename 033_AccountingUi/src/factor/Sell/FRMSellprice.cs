/*
 * Shows a borderless modal dialog in which the user picks the price list for a customer's sale:
 * one of eight configurable sell prices, the last price charged to this customer, or the last
 * price charged to any customer. Each button click stores its choice in the public PriceType field
 * and sets DialogResult to OK, and Escape sets Cancel. On Load the form reads local settings and
 * may cancel itself at once. Otherwise it fills a customer summary box, selects a button from the
 * customer's role, and then may override that selection with a suggestion based on the customer's
 * average sales. Separately, the constructor starts a background task that focuses the role's
 * button once the window handle exists, so the two focus paths run concurrently.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using FormCustom;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.factor.Sell;


/// <summary>
/// Callers should read PriceType only after ShowDialog returns OK, because Cancel paths never
/// assign it.
/// </summary>
[DesignerGenerated]
public class FRMSellprice : AccountingBaseForm
{
    /// <summary>
    /// Assigned only by the ten click handlers, each immediately before it sets DialogResult to OK;
    /// it otherwise keeps its default value.
    /// </summary>
    public EnPriceType PriceType;
    /// <summary>
    /// Built in the constructor from the tafsil guid; Load uses it for the customer name, sales
    /// totals and the last sale.
    /// </summary>
    public STRCustomerSale stCustomer;

    /// <summary>
    /// Set as the first step of Dispose so repeated calls return early; the background focus task
    /// also polls it through IsDisposed.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Hides the base property with new, so only code typed as FRMSellprice sees the combined flag.
    /// </summary>
    public new bool IsDisposed
    {
        get { return base.IsDisposed || _isDisposed; }
    }

    /// <summary>
    /// Loads the customer for _tafsilGuid, then its role, and focuses the button that matches the
    /// role's price type. It returns without effect on an empty guid, a missing customer or role,
    /// disposal or cancellation. Any role value outside the ten listed cases focuses Sell1.
    /// </summary>
    private async Task SetRoleAsync(CancellationToken token = default)
    {
        try
        {
            if (_tafsilGuid == Guid.Empty)
                return;
            var cus = await CusBusiness.GetAsync(ContextGuid, system, _tafsilGuid, token);
            if (cus == null || IsDisposed || token.IsCancellationRequested)
                return;
            var role = await cus.GetRoleAsync(token);
            if (role == null || IsDisposed || token.IsCancellationRequested)
                return;
            // This runs from Task.Run in the constructor, usually before the handle exists, and
            // BeginInvoke needs a handle. Task.Delay is not given the token, so cancellation is
            // noticed only after each 100 ms wait.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            if (IsDisposed || token.IsCancellationRequested)
                return;
            // Marshals the focus change to the UI thread; the state is checked again because the
            // form may be disposed between posting the call and running it.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    switch (role.PriceType)
                    {
                        case EnPriceType.sell1:
                            Sell1.Focus();
                            break;
                        case EnPriceType.sell2:
                            Sell2.Focus();
                            break;
                        case EnPriceType.sell3:
                            Sell3.Focus();
                            break;
                        case EnPriceType.sell4:
                            Sell4.Focus();
                            break;
                        case EnPriceType.sell5:
                            Sell5.Focus();
                            break;
                        case EnPriceType.sell6:
                            Sell6.Focus();
                            break;
                        case EnPriceType.sell7:
                            Sell7.Focus();
                            break;
                        case EnPriceType.sell8:
                            Sell8.Focus();
                            break;
                        case EnPriceType.LastSellToAll:
                            BTNAllCust.Focus();
                            break;
                        case EnPriceType.LastSellToCus:
                            LastCust.Focus();
                            break;
                        default:
                            Sell1.Focus();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Guarded by _isDisposed, so components and base.Dispose are released once even when both
    /// FormClosing and the normal close path call this method; exceptions are logged and not
    /// rethrown.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private Guid _tafsilGuid = Guid.Empty;
    /// <summary>
    /// InitializeComponent must run before the background task starts, because that task refers to
    /// the Sell buttons.
    /// </summary>
    public FRMSellprice(string contextGuid, Guid tafsilGuid) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            _tafsilGuid = tafsilGuid;
            stCustomer = new STRCustomerSale(ContextGuid, _tafsilGuid);
            // Fire-and-forget with no token, so this task stops only at its IsDisposed checks; it
            // races with Load, and whichever sets focus last decides the highlighted button.
            Task.Run(() => SetRoleAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Sell1 handler; Button2_Click to Button8_Click repeat this pattern for sell2..sell8. Setting
    /// DialogResult on a modal form closes it.
    /// </summary>
    public void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell1;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button2_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell2;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button3_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell3;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button4_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell4;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button5_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell5;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button6_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell6;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button7_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell7;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void Button8_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.sell8;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// KeyPreview is true, so the form receives these keys before the focused button does. Escape
    /// cancels the dialog, and F12 calls Calc.show with this form as the owner.
    /// </summary>
    public void FRMSellprice_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }

            if (e.KeyCode == Keys.F12)
            {
                AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// async void: every failure is caught and logged here, and because of the awaits the labels
    /// and selection may be filled in after the form is already visible.
    /// </summary>
    public async void FRMSellprice_Load(object sender, EventArgs e)
    {
        try
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            // When the summary setting is off, the whole dialog cancels, so the caller gets Cancel
            // and no price type.
            if (!setting.Sells.ShowKholaseGardeshCustomer)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            // A customer in the cashier's CusMotafaregheList cancels the dialog when the exception
            // setting is on, and always skips the sales-based suggestion below.
            var motafaregheCustomer = cashier.Settings.CusMotafaregheList.Contains(stCustomer.GetTafsilGuid());
            if (motafaregheCustomer && setting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            LBLForoshAVG.Visible = setting.Sells.ShowKholaseGardeshCustomerAvgSell3Month;
            LBLForoshSum.Visible = setting.Sells.ShowKholaseGardeshCustomerSumOfSell;
            LastSaleDate.Visible = setting.Sells.ShowKholaseGardeshCustomerDateAndLastSell;
            LastSaleSum.Visible = setting.Sells.ShowKholaseGardeshCustomerDateAndLastSell;
            // The 90-day total divided by 3 gives a monthly average; for example, 900,000 over 90
            // days gives 300,000. It is queried here only if its label is shown; otherwise it
            // stays 0 until the suggestion step needs it.
            decimal avg3Sell = 0;
            if (LBLForoshAVG.Visible && LBLForoshAVG.Enabled)
            {
                avg3Sell = await stCustomer.TotalSumOfSalesAsync(90) / 3;
            }

            Sell1.Text = setting.Products.Sell1Name;
            Sell2.Text = setting.Products.Sell2Name;
            Sell3.Text = setting.Products.Sell3Name;
            Sell4.Text = setting.Products.Sell4Name;
            Sell5.Text = setting.Products.Sell5Name;
            Sell6.Text = setting.Products.Sell6Name;
            Sell7.Text = setting.Products.Sell7Name;
            Sell8.Text = setting.Products.Sell8Name;

            // The role's price type selects a button; none, or a missing customer or role, leaves
            // the selection unchanged, unlike SetRoleAsync, which falls back to Sell1.
            var priceTypeCh = EnPriceType.none;

            var tafsil = await stCustomer.GetTafsilAsync();
            CustomerRoleBusiness CusRole = null;
            var cus = await CusBusiness.GetAsync(ContextGuid, system, tafsil?.Guid ?? Guid.Empty);
            if (cus is not null)
                CusRole = await cus.GetRoleAsync();
            priceTypeCh = CusRole?.PriceType ?? EnPriceType.none;
            switch (priceTypeCh)
            {
                case EnPriceType.sell1:
                    Sell1.Select();
                    break;
                case EnPriceType.sell2:
                    Sell2.Select();
                    break;
                case EnPriceType.sell3:
                    Sell3.Select();
                    break;
                case EnPriceType.sell4:
                    Sell4.Select();
                    break;
                case EnPriceType.sell5:
                    Sell5.Select();
                    break;
                case EnPriceType.sell6:
                    Sell6.Select();
                    break;
                case EnPriceType.sell7:
                    Sell7.Select();
                    break;
                case EnPriceType.sell8:
                    Sell8.Select();
                    break;
                case EnPriceType.LastSellToAll:
                    BTNAllCust.Select();
                    break;
                case EnPriceType.LastSellToCus:
                    LastCust.Select();
                    break;
            }

            // The suggestion overrides the role selection above. The ranges are tested in order
            // from Sell1 to Sell8, and the first inclusive match wins. Example: with an average of
            // 300,000, a Sell1 range of 0–100,000 and a Sell2 range of 100,001–500,000, Sell2 is
            // selected. If nothing matches, Sell1 is selected.
            if (!motafaregheCustomer)
            {
                if (setting.Sells.SegestSellPrice)
                {
                    // A value of 0 also covers a real zero average, in which case the same 90-day
                    // total is queried a second time.
                    if (avg3Sell <= 0)
                    {
                        avg3Sell = await stCustomer.TotalSumOfSalesAsync(90) / 3;
                    }

                    if (avg3Sell >= setting.Sells.Sell1MinSegest && avg3Sell <= setting.Sells.Sell1MaxSegest)
                    {
                        Sell1.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell2MinSegest && avg3Sell <= setting.Sells.Sell2MaxSegest)
                    {
                        Sell2.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell3MinSegest && avg3Sell <= setting.Sells.Sell3MaxSegest)
                    {
                        Sell3.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell4MinSegest && avg3Sell <= setting.Sells.Sell4MaxSegest)
                    {
                        Sell4.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell5MinSegest && avg3Sell <= setting.Sells.Sell5MaxSegest)
                    {
                        Sell5.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell6MinSegest && avg3Sell <= setting.Sells.Sell6MaxSegest)
                    {
                        Sell6.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell7MinSegest && avg3Sell <= setting.Sells.Sell7MaxSegest)
                    {
                        Sell7.Select();
                    }
                    else if (avg3Sell >= setting.Sells.Sell8MinSegest && avg3Sell <= setting.Sells.Sell8MaxSegest)
                    {
                        Sell8.Select();
                    }
                    else
                    {
                        Sell1.Select();
                    }
                }
            }

            //فونت لیبل ها تغییر کند
            var font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
            // Only labels that are direct children of GroupBox1 get the application font; the
            // buttons keep the designer font.
            foreach (var control in GroupBox1.Controls)
            {
                switch (control)
                {
                    case Label label when label != null: // Explicitly check for Label
                        label.Font = font;
                        break;
                }
            }

            // The customer record is fetched again here with EnSystem.Customer, not the system
            // field, and its Date is converted to a Shamsi date for display.
            LBLCustomer.Text = (await stCustomer.GetTafsilAsync())?.Name;
            LBLEftetaheHesab.Text = PacketParser.Calendar.MiladiToShamsi((await CusBusiness.GetAsync(ContextGuid, EnSystem.Customer, stCustomer.GetTafsilGuid()))?.Date);
            if (LBLForoshAVG.Visible && LBLForoshAVG.Enabled)
                LBLForoshAVG.Text = Strings.Format(avg3Sell, "N0");
            if (LBLForoshSum.Visible && LBLForoshSum.Enabled)
                LBLForoshSum.Text = Strings.Format(await stCustomer.TotalSumOfSalesAsync(9999), "N0");
            if (LastSaleDate.Visible || LastSaleSum.Visible)
            {
                // If no order is found for LastSale(), both labels keep their designer placeholder
                // "-".
                var lastSale = await OrderBusiness.GetAsync(ContextGuid, stCustomer.LastSale());
                if (lastSale != null)
                {
                    LastSaleDate.Text = PacketParser.Calendar.MiladiToCalture(lastSale.GetDate());
                    LastSaleSum.Text = Strings.Format(lastSale.Sum, "N0");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Shared GotFocus handler for all ten buttons. It resets every Button placed directly on the
    /// form to white, then highlights the sender, so exactly one button appears selected.
    /// </summary>
    public void Button1_GotFocus(object sender, EventArgs e)
    {
        try
        {
            foreach (Control ctl in Controls)
            {
                if (ctl is Button)
                {
                    ctl.BackColor = Color.White;
                }
            }

            ((Button)sender).BackColor = Color.LightBlue;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void LastCust_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.LastSellToCus;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNAllCust_Click(object sender, EventArgs e)
    {
        try
        {
            PriceType = EnPriceType.LastSellToAll;
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Disposes the form as soon as it starts closing; the _isDisposed guard turns the later
    /// Dispose call into a no-op, and the background task sees IsDisposed and exits.
    /// </summary>
    private void FRMSellprice_FormClosing(object sender, FormClosingEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Wired to Label3.Click in InitializeComponent; clicking the label has no effect.
    /// </summary>
    private void Label3_Click(object sender, EventArgs e)
    {
    }

    private System.ComponentModel.Container components;
    /// <summary>
    /// The designer captions of Sell1 to Sell8 are replaced in Load by Sell1Name to Sell8Name from
    /// the product settings.
    /// </summary>
    internal Button Sell1;
    internal Button Sell2;
    internal Button Sell3;
    internal Button Sell4;
    internal Button Sell5;
    internal Button Sell6;
    internal Button Sell7;
    internal Button Sell8;
    /// <summary>
    /// Holds the summary: the LBL* and LastSale* labels show values on the left, and Label1 to
    /// Label8 are their right-to-left captions.
    /// </summary>
    internal GroupBox GroupBox1;
    internal Label LBLEftetaheHesab;
    internal Label Label7;
    internal Label LBLForoshAVG;
    internal Label Label5;
    internal Label LBLForoshSum;
    internal Label Label3;
    internal Label LBLCustomer;
    internal Label Label1;
    internal Label LastSaleSum;
    internal Label Label8;
    internal Label LastSaleDate;
    internal Label Label4;
    internal Button LastCust;
    internal Button BTNAllCust;

    /// <summary>
    /// Wires each button's Click and GotFocus handlers and the form's Load, KeyDown and FormClosing
    /// events. Tab order runs from Sell1 to Sell8 (0–7), then BTNAllCust (9) and LastCust (10),
    /// although BTNAllCust and LastCust are placed above the Sell buttons on screen.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        Sell1 = new Button();
        Sell2 = new Button();
        Sell3 = new Button();
        Sell4 = new Button();
        Sell5 = new Button();
        Sell6 = new Button();
        Sell7 = new Button();
        Sell8 = new Button();
        GroupBox1 = new GroupBox();
        LastSaleSum = new Label();
        Label8 = new Label();
        LastSaleDate = new Label();
        Label4 = new Label();
        LBLEftetaheHesab = new Label();
        Label7 = new Label();
        LBLForoshAVG = new Label();
        Label5 = new Label();
        LBLForoshSum = new Label();
        Label3 = new Label();
        LBLCustomer = new Label();
        Label1 = new Label();
        LastCust = new Button();
        BTNAllCust = new Button();
        GroupBox1.SuspendLayout();
        SuspendLayout();
        //
        // Sell1
        //
        Sell1.BackColor = Color.White;
        Sell1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell1.Location = new Point(14, 323);
        Sell1.Margin = new Padding(4, 6, 4, 6);
        Sell1.Name = "Sell1";
        Sell1.Size = new Size(459, 34);
        Sell1.TabIndex = 0;
        Sell1.Text = "[خرده فروشی]";
        Sell1.UseVisualStyleBackColor = false;
        Sell1.Click += new EventHandler(Button1_Click);
        Sell1.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell2
        //
        Sell2.BackColor = Color.White;
        Sell2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell2.Location = new Point(14, 366);
        Sell2.Margin = new Padding(4, 6, 4, 6);
        Sell2.Name = "Sell2";
        Sell2.Size = new Size(459, 34);
        Sell2.TabIndex = 1;
        Sell2.Text = "[جزئی]";
        Sell2.UseVisualStyleBackColor = false;
        Sell2.Click += new EventHandler(Button2_Click);
        Sell2.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell3
        //
        Sell3.BackColor = Color.White;
        Sell3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell3.Location = new Point(14, 409);
        Sell3.Margin = new Padding(4, 6, 4, 6);
        Sell3.Name = "Sell3";
        Sell3.Size = new Size(459, 34);
        Sell3.TabIndex = 2;
        Sell3.Text = "[کلی]";
        Sell3.UseVisualStyleBackColor = false;
        Sell3.Click += new EventHandler(Button3_Click);
        Sell3.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell4
        //
        Sell4.BackColor = Color.White;
        Sell4.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell4.Location = new Point(14, 452);
        Sell4.Margin = new Padding(4, 6, 4, 6);
        Sell4.Name = "Sell4";
        Sell4.Size = new Size(459, 34);
        Sell4.TabIndex = 3;
        Sell4.Text = "[فروش 1 ماهه]";
        Sell4.UseVisualStyleBackColor = false;
        Sell4.Click += new EventHandler(Button4_Click);
        Sell4.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell5
        //
        Sell5.BackColor = Color.White;
        Sell5.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell5.Location = new Point(14, 495);
        Sell5.Margin = new Padding(4, 6, 4, 6);
        Sell5.Name = "Sell5";
        Sell5.Size = new Size(459, 34);
        Sell5.TabIndex = 4;
        Sell5.Text = "[فروش 3 ماهه]";
        Sell5.UseVisualStyleBackColor = false;
        Sell5.Click += new EventHandler(Button5_Click);
        Sell5.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell6
        //
        Sell6.BackColor = Color.White;
        Sell6.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell6.Location = new Point(14, 538);
        Sell6.Margin = new Padding(4, 6, 4, 6);
        Sell6.Name = "Sell6";
        Sell6.Size = new Size(459, 34);
        Sell6.TabIndex = 5;
        Sell6.Text = "[فروش 6 ماهه]";
        Sell6.UseVisualStyleBackColor = false;
        Sell6.Click += new EventHandler(Button6_Click);
        Sell6.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell7
        //
        Sell7.BackColor = Color.White;
        Sell7.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell7.Location = new Point(14, 582);
        Sell7.Margin = new Padding(4, 6, 4, 6);
        Sell7.Name = "Sell7";
        Sell7.Size = new Size(459, 34);
        Sell7.TabIndex = 6;
        Sell7.Text = "[فروش نمایشگاه]";
        Sell7.UseVisualStyleBackColor = false;
        Sell7.Click += new EventHandler(Button7_Click);
        Sell7.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // Sell8
        //
        Sell8.BackColor = Color.White;
        Sell8.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Sell8.Location = new Point(14, 625);
        Sell8.Margin = new Padding(4, 6, 4, 6);
        Sell8.Name = "Sell8";
        Sell8.Size = new Size(459, 34);
        Sell8.TabIndex = 7;
        Sell8.Text = "[فروش فصلی]";
        Sell8.UseVisualStyleBackColor = false;
        Sell8.Click += new EventHandler(Button8_Click);
        Sell8.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // GroupBox1
        //
        GroupBox1.BackColor = Color.Transparent;
        GroupBox1.Controls.Add(LastSaleSum);
        GroupBox1.Controls.Add(Label8);
        GroupBox1.Controls.Add(LastSaleDate);
        GroupBox1.Controls.Add(Label4);
        GroupBox1.Controls.Add(LBLEftetaheHesab);
        GroupBox1.Controls.Add(Label7);
        GroupBox1.Controls.Add(LBLForoshAVG);
        GroupBox1.Controls.Add(Label5);
        GroupBox1.Controls.Add(LBLForoshSum);
        GroupBox1.Controls.Add(Label3);
        GroupBox1.Controls.Add(LBLCustomer);
        GroupBox1.Controls.Add(Label1);
        GroupBox1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        GroupBox1.ForeColor = Color.FloralWhite;
        GroupBox1.Location = new Point(14, 0);
        GroupBox1.Margin = new Padding(4, 5, 4, 5);
        GroupBox1.Name = "GroupBox1";
        GroupBox1.Padding = new Padding(4, 5, 4, 5);
        GroupBox1.Size = new Size(459, 226);
        GroupBox1.TabIndex = 8;
        GroupBox1.TabStop = false;
        GroupBox1.Text = "[خلاصه عملکرد مشتری]";
        //
        // LastSaleSum
        //
        LastSaleSum.BackColor = Color.Transparent;
        LastSaleSum.ForeColor = Color.Tomato;
        LastSaleSum.Location = new Point(8, 188);
        LastSaleSum.Margin = new Padding(4, 0, 4, 0);
        LastSaleSum.Name = "LastSaleSum";
        LastSaleSum.Size = new Size(224, 28);
        LastSaleSum.TabIndex = 27;
        LastSaleSum.Text = "-";
        LastSaleSum.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label8
        //
        Label8.BackColor = Color.Transparent;
        Label8.ForeColor = Color.FloralWhite;
        Label8.Location = new Point(238, 188);
        Label8.Margin = new Padding(4, 0, 4, 0);
        Label8.Name = "Label8";
        Label8.RightToLeft = RightToLeft.Yes;
        Label8.Size = new Size(220, 28);
        Label8.TabIndex = 26;
        Label8.Text = "[مبلغ آخرین فاکتور فروش :]";
        Label8.TextAlign = ContentAlignment.MiddleRight;
        //
        // LastSaleDate
        //
        LastSaleDate.BackColor = Color.Transparent;
        LastSaleDate.ForeColor = Color.Tomato;
        LastSaleDate.Location = new Point(8, 154);
        LastSaleDate.Margin = new Padding(4, 0, 4, 0);
        LastSaleDate.Name = "LastSaleDate";
        LastSaleDate.Size = new Size(224, 28);
        LastSaleDate.TabIndex = 25;
        LastSaleDate.Text = "-";
        LastSaleDate.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label4
        //
        Label4.BackColor = Color.Transparent;
        Label4.ForeColor = Color.FloralWhite;
        Label4.Location = new Point(238, 154);
        Label4.Margin = new Padding(4, 0, 4, 0);
        Label4.Name = "Label4";
        Label4.RightToLeft = RightToLeft.Yes;
        Label4.Size = new Size(220, 28);
        Label4.TabIndex = 24;
        Label4.Text = "[تاریخ آخرین فاکتور فروش :]";
        Label4.TextAlign = ContentAlignment.MiddleRight;
        //
        // LBLEftetaheHesab
        //
        LBLEftetaheHesab.BackColor = Color.Transparent;
        LBLEftetaheHesab.ForeColor = Color.Tomato;
        LBLEftetaheHesab.Location = new Point(8, 57);
        LBLEftetaheHesab.Margin = new Padding(4, 0, 4, 0);
        LBLEftetaheHesab.Name = "LBLEftetaheHesab";
        LBLEftetaheHesab.Size = new Size(224, 28);
        LBLEftetaheHesab.TabIndex = 23;
        LBLEftetaheHesab.Text = "-";
        LBLEftetaheHesab.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label7
        //
        Label7.BackColor = Color.Transparent;
        Label7.ForeColor = Color.FloralWhite;
        Label7.Location = new Point(238, 57);
        Label7.Margin = new Padding(4, 0, 4, 0);
        Label7.Name = "Label7";
        Label7.RightToLeft = RightToLeft.Yes;
        Label7.Size = new Size(220, 28);
        Label7.TabIndex = 22;
        Label7.Text = "[تاریخ افتتاح حساب :]";
        Label7.TextAlign = ContentAlignment.MiddleRight;
        //
        // LBLForoshAVG
        //
        LBLForoshAVG.BackColor = Color.Transparent;
        LBLForoshAVG.ForeColor = Color.Tomato;
        LBLForoshAVG.Location = new Point(8, 123);
        LBLForoshAVG.Margin = new Padding(4, 0, 4, 0);
        LBLForoshAVG.Name = "LBLForoshAVG";
        LBLForoshAVG.Size = new Size(224, 28);
        LBLForoshAVG.TabIndex = 21;
        LBLForoshAVG.Text = "-";
        LBLForoshAVG.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label5
        //
        Label5.BackColor = Color.Transparent;
        Label5.ForeColor = Color.FloralWhite;
        Label5.Location = new Point(238, 123);
        Label5.Margin = new Padding(4, 0, 4, 0);
        Label5.Name = "Label5";
        Label5.RightToLeft = RightToLeft.Yes;
        Label5.Size = new Size(220, 28);
        Label5.TabIndex = 20;
        Label5.Text = "[میانگین فروش 3 ماه گذشته :]";
        Label5.TextAlign = ContentAlignment.MiddleRight;
        //
        // LBLForoshSum
        //
        LBLForoshSum.BackColor = Color.Transparent;
        LBLForoshSum.ForeColor = Color.Tomato;
        LBLForoshSum.Location = new Point(8, 89);
        LBLForoshSum.Margin = new Padding(4, 0, 4, 0);
        LBLForoshSum.Name = "LBLForoshSum";
        LBLForoshSum.Size = new Size(224, 28);
        LBLForoshSum.TabIndex = 19;
        LBLForoshSum.Text = "-";
        LBLForoshSum.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label3
        //
        Label3.BackColor = Color.Transparent;
        Label3.ForeColor = Color.FloralWhite;
        Label3.Location = new Point(238, 89);
        Label3.Margin = new Padding(4, 0, 4, 0);
        Label3.Name = "Label3";
        Label3.RightToLeft = RightToLeft.Yes;
        Label3.Size = new Size(220, 28);
        Label3.TabIndex = 18;
        Label3.Text = "[جمع کل فروش :]";
        Label3.TextAlign = ContentAlignment.MiddleRight;
        Label3.Click += new EventHandler(Label3_Click);
        //
        // LBLCustomer
        //
        LBLCustomer.BackColor = Color.Transparent;
        LBLCustomer.ForeColor = Color.Tomato;
        LBLCustomer.Location = new Point(8, 26);
        LBLCustomer.Margin = new Padding(4, 0, 4, 0);
        LBLCustomer.Name = "LBLCustomer";
        LBLCustomer.Size = new Size(224, 28);
        LBLCustomer.TabIndex = 17;
        LBLCustomer.Text = "-";
        LBLCustomer.TextAlign = ContentAlignment.MiddleLeft;
        //
        // Label1
        //
        Label1.BackColor = Color.Transparent;
        Label1.ForeColor = Color.FloralWhite;
        Label1.Location = new Point(238, 26);
        Label1.Margin = new Padding(4, 0, 4, 0);
        Label1.Name = "Label1";
        Label1.RightToLeft = RightToLeft.Yes;
        Label1.Size = new Size(220, 28);
        Label1.TabIndex = 16;
        Label1.Text = "[مشتری : ]";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        //
        // LastCust
        //
        LastCust.BackColor = Color.White;
        LastCust.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        LastCust.Location = new Point(14, 280);
        LastCust.Margin = new Padding(4, 6, 4, 6);
        LastCust.Name = "LastCust";
        LastCust.Size = new Size(459, 34);
        LastCust.TabIndex = 10;
        LastCust.Text = "[آخرین قیمت فروش به این مشتری]";
        LastCust.UseVisualStyleBackColor = false;
        LastCust.Click += new EventHandler(LastCust_Click);
        LastCust.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // BTNAllCust
        //
        BTNAllCust.BackColor = Color.White;
        BTNAllCust.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNAllCust.Location = new Point(14, 237);
        BTNAllCust.Margin = new Padding(4, 6, 4, 6);
        BTNAllCust.Name = "BTNAllCust";
        BTNAllCust.Size = new Size(459, 34);
        BTNAllCust.TabIndex = 9;
        BTNAllCust.Text = "[آخرین قیمت فروش به کلیه مشتریان]";
        BTNAllCust.UseVisualStyleBackColor = false;
        BTNAllCust.Click += new EventHandler(BTNAllCust_Click);
        BTNAllCust.GotFocus += new EventHandler(Button1_GotFocus);
        //
        // FRMSellprice
        //
        AutoScaleDimensions = new SizeF(9F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.DarkSlateGray;
        ClientSize = new Size(489, 669);
        Controls.Add(BTNAllCust);
        Controls.Add(LastCust);
        Controls.Add(GroupBox1);
        Controls.Add(Sell8);
        Controls.Add(Sell7);
        Controls.Add(Sell6);
        Controls.Add(Sell5);
        Controls.Add(Sell4);
        Controls.Add(Sell3);
        Controls.Add(Sell2);
        Controls.Add(Sell1);
        FormBorderStyle = FormBorderStyle.None;
        KeyPreview = true;
        Margin = new Padding(4, 6, 4, 6);
        Name = "FRMSellprice";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        FormClosing += new FormClosingEventHandler(FRMSellprice_FormClosing);
        Load += new EventHandler(FRMSellprice_Load);
        KeyDown += new KeyEventHandler(FRMSellprice_KeyDown);
        GroupBox1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
