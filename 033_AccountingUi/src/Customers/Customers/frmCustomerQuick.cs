/*
 * Runs a dialog that creates or edits one customer record, held in Str, and fills its controls
 * from background lookups. The constructor maps Str into a fresh _originalObject. Load checks save
 * access, then starts LoadDataAsync under a 60-second token. That method fetches groups, titles,
 * the stored code and meta data, runs the number, group and title loaders in parallel, and posts
 * every control update to the UI thread with BeginInvoke. While editing,
 * cmb_group_SelectedIndexChanged, SetCodeAsync and RefreshCodeAsync keep TxtCode inside the
 * group's tafsil range and flash it when another record owns it. btn_sabt_OnClick copies the
 * fields into Str, builds lstTafsilNumber from the grid, validates and saves; Dispose calls the
 * mapper with the pair reversed whenever the dialog did not end with OK.
 */
using AccountingDal.Settings;
using AccountingUi.Customers.Customers.UC;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Mapping.BusinessMappers.Customer;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
#pragma warning disable CS0168 // The variable 'ex' is declared but never used
#pragma warning disable CS8605 // Unboxing a possibly null value.
#pragma warning disable CS8602 // Dereference of a possibly null reference.
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
#pragma warning disable CS8600 // Converting null literal or possible null value to non-nullable type.
#pragma warning disable CS8603 // Possible null reference return.
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS8632
#pragma warning disable CS8632

namespace AccountingUi.Customers.Customers;

public class frmCustomerQuick : CacheBaseForm
{
    /// <summary>
    /// Rebuilt from the grid by FillTafsilNumbers on every save attempt, then passed to both
    /// CheckValidationAsync and SaveAsync, so it only holds rows that passed the grid checks.
    /// </summary>
    private List<TafsilNumberBusiness> lstTafsilNumber = new List<TafsilNumberBusiness>();

    /// <summary>
    /// Replaced with a 60-second source on each Load and cancelled in Dispose; LoadDataAsync and
    /// its three parallel loaders all share its token and stop posting UI updates once it is
    /// cancelled or times out.
    /// </summary>
    private CancellationTokenSource _loadDataToken = new CancellationTokenSource();

    /// <summary>
    /// Cancelled and replaced on every focused keystroke in the name or family box, so only the
    /// newest similar-name lookup keeps running; Dispose cancels it and sets it to null.
    /// </summary>
    private CancellationTokenSource _loadSimilarNameToken = new CancellationTokenSource();

    /// <summary>
    /// The customer being edited; the constructor guarantees an instance, and it is the same
    /// reference as _currentObject.
    /// </summary>
    public CusBusiness Str;

    public CusBusiness _currentObject;

    /// <summary>
    /// Filled by the mapper in the constructor and used again as one side of the mapping in Dispose
    /// when the dialog closes without OK.
    /// </summary>
    public CusBusiness? _originalObject;

    private bool _isDisposed;

    private IContainer components;

    private UcButtons btn_sabt;

    private UcButtons btn_cancel;

    internal UCName_Family UcName_Family1;

    private DevComponents.DotNetBar.PanelEx pnlPublicInfo;

    internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;

    private DataGridViewTextBoxColumn dg_Radif;

    private DataGridViewComboBoxColumn dg_Title;

    private DataGridViewTextBoxColumn dg_Number;

    private DataGridViewImageColumn dg_RemoveNumber;

    private ContextMenuStrip contextMenuStrip1;

    private ToolStripMenuItem mnuAddNewNumber;

    private UcButtons BTNTitle;

    private UcButtons BTNGroup;

    internal Label Label19;

    internal PictureBox PictureBox1;

    internal Label Label3;

    internal Label label2;

    internal ComboBox cmb_group;

    internal BindingSource CoustomersgroupBindingSource;

    internal Label label4;

    internal TextBox TxtCode;

    internal Label Label5;

    internal ComboBox CMBTitle;

    internal BindingSource CustomersTitleBindingSource;

    internal TextBox txt_name;

    internal TextBox TXTFamily;

    internal System.Windows.Forms.Timer Timer_Code;

    internal BindingSource VCustomersVSBindingSource;

    internal DateBoxFa New_RDate1;

    internal CheckBox CBDate1;

    internal Label Label53;

    internal TextBox TXTCodeMeli;

    internal Label Label48;

    internal TextBox TXTJob;

    internal Label lblAdd2;

    internal TextBox txt_address_work;

    internal TextBox txt_desciption;

    internal Label lblDesc;

    /// <summary>
    /// When not empty at the time LoadNumbersAsync runs, it is parsed to a long and added as an
    /// extra grid row with an empty title, after the blank entry row.
    /// </summary>
    public string Number { get; set; }

    /// <summary>
    /// Converts the cross image resource to a byte array on every read; rows added by
    /// LoadNumbersAsync use it as the value of their remove-image cell.
    /// </summary>
    public byte[] RemoveNumberIcon => (byte[])new ImageConverter().ConvertTo(AccountingUi.Properties.Resources.crossed, typeof(byte[]));

    /// <summary>
    /// Set only on a successful save, just before the form closes with DialogResult.OK; it stays
    /// Guid.Empty on cancel or failure.
    /// </summary>
    public Guid CurrentCustumerGuid { get; private set; }

    /// <summary>
    /// Turns a plain Return anywhere on the form into Tab and returns true to consume it. keyData
    /// carries modifier bits, so Ctrl+Return is not equal to Keys.Return and falls through to the
    /// base handler.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Return)
        {
            // Column index 2 is dg_Number, the third column added in InitializeComponent. Return
            // there adds an empty row and sends three Tabs in all, so the focus moves on past the
            // remove column.
            if (((DataGridView)DGrid).CurrentCell?.ColumnIndex == 2)
            {
                ((DataGridView)DGrid).Rows.Add();
                // SendKeys queues these keystrokes; they are processed after this method returns,
                // which is why the row added above already exists when they arrive.
                SendKeys.Send("{Tab}");
                SendKeys.Send("{Tab}");
            }
            SendKeys.Send("{Tab}");
        }
        else
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }
        return true;
    }

    /// <summary>
    /// Appends one number entry, tied to Str.Guid, to lstTafsilNumber. It returns quietly if the
    /// form is disposed, and a failure is only logged, so the row is left out without an error
    /// reaching the caller.
    /// </summary>
    private void SetTafsilNumber(long number, string title)
    {
        try
        {
            if (((Control)this).IsDisposed)
            {
                return;
            }
            TafsilNumberBusiness item = new TafsilNumberBusiness(base.ContextGuid)
            {
                TafsilGuid = Str.Guid,
                OriginalNumber = number,
                Title = title
            };
            lstTafsilNumber.Add(item);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Walks every grid row and rebuilds lstTafsilNumber. On the first row that is too short, has
    /// no title or repeats a title, it clears the list and returns a result with one error naming
    /// that row as 1-based, so the save stops.
    /// </summary>
    private ReturnedSaveFuncInfo FillTafsilNumbers()
    {
        ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
        try
        {
            if (((Control)this).IsDisposed)
            {
                return returnedSaveFuncInfo;
            }
            // Cleared first so that repeated save clicks do not pile up entries from earlier
            // attempts.
            lstTafsilNumber.Clear();
            List<string> lstTitle = new List<string>();
            for (int rowIndex = 0; rowIndex < ((DataGridView)DGrid).RowCount; rowIndex++)
            {
                object value = ((DataGridView)DGrid)[dg_Number.Index, rowIndex].Value;
                string title = ((DataGridView)DGrid)[dg_Title.Index, rowIndex]?.Value?.ToString() ?? "";
                // Rows whose number is empty or not parsable as a long are skipped without an
                // error, even if a title was chosen. For example "abc" or an empty cell is
                // ignored, while "12345678" goes on to the next checks.
                if (value == null || (((DataGridView)DGrid)[dg_Number.Index, rowIndex].Value == null && ((DataGridView)DGrid)[dg_Title.Index, rowIndex].Value == null) || !long.TryParse(value.ToString(), out var _))
                {
                    continue;
                }
                // Counts the characters of the cell's string form. A 7-character entry such as
                // "1234567" fails and "12345678" passes. A number loaded from storage is a long,
                // so any leading zero is not counted.
                if (value != null && value.ToString().Length < 8)
                {
                    returnedSaveFuncInfo.AddError(base.system, $"لطفا شماره در ردیف {rowIndex + 1} اصلاح نمایید. شماره ها حتما باید 10 رقمی باشند");
                    lstTafsilNumber.Clear();
                    return returnedSaveFuncInfo;
                }
                // value is known to be non-null here, so num is always the parsed number.
                long num = ((value == null) ? 0 : PacketParser.Utilities.ParseToLong(value.ToString()));
                if (string.IsNullOrEmpty(title))
                {
                    returnedSaveFuncInfo.AddError(base.system, $"لطفا عنوان شماره را در ردیف {rowIndex + 1} وارد نمایید");
                    lstTafsilNumber.Clear();
                    return returnedSaveFuncInfo;
                }
                // Titles are compared with exact, case-sensitive string equality. Two rows both
                // titled "Home" pass on the first and fail on the second, and the message names
                // the second row.
                if ((lstTitle?.Any((string q) => q == title)).GetValueOrDefault())
                {
                    returnedSaveFuncInfo.AddError(base.system, $"عنوان شماره در ردیف {rowIndex + 1} تکراری می باشد");
                    lstTafsilNumber.Clear();
                    return returnedSaveFuncInfo;
                }
                lstTitle.Add(title);
                SetTafsilNumber(num, title);
            }
        }
        catch (Exception ex2)
        {
            Log.Error(ex2, "");
            // An exception is attached to the returned result instead of being rethrown, so the
            // caller sees it through returnedSaveFuncInfo.
            returnedSaveFuncInfo.AddReturnedValue(ex2);
        }
        return returnedSaveFuncInfo;
    }

    /// <summary>
    /// Runs on a pool thread, started by the Waiter in Load. Everything up to the WhenAll touches
    /// no controls; all control writes happen in the lambda posted with BeginInvoke at the end.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // The setting, group, tafsil group and moein fetched in these steps are awaited, but
            // their results are not used anywhere later in this method.
            await LocalSettingBusiness.GetSettingAsync(base.ContextGuid);
            CusGroupBusiness currentGroup = await CusGroupBusiness.GetAsync(base.ContextGuid, Str.GroupGuid);
            TafsilGroupBusiness tafsilGroup = await TafsilGroupBusiness.GetAsync(base.ContextGuid, currentGroup?.TafsilGroupGuid ?? Guid.Empty);
            if (tafsilGroup != null)
            {
                Guid moeinGuid = await tafsilGroup.GetMoeinGuidAsync();
                await MoeinBusiness.GetAsync(base.ContextGuid, moeinGuid);
            }
            IEnumerable<CusGroupBusiness> allGroups = await CusGroupBusiness.GetAllAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, true, true);
            // The customer's stored code; when it is non-zero it is written to TxtCode in the UI
            // step below.
            long codeTafsili = await Str.GetCodeAsync(PacketParser.Entities.EnSystem.Customers, "", token);
            IEnumerable<CusTitleBusiness> allTitle = await CusTitleBusiness.GetAllAsync(base.ContextGuid, true);
            await LoadMetaDataAsync();
            // BeginInvoke needs a window handle, so this polls every 300 ms until the handle
            // exists. It gives up if the form is disposed or the token is cancelled.
            while (!((Control)this).IsHandleCreated)
            {
                await Task.Delay(300);
                if (((Control)this).IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            // Each of the three loaders waits for the handle on its own and posts its own
            // BeginInvoke. All three have been posted before this one, so the group and title
            // binding updates reach the UI thread ahead of the selection code below.
            await Task.WhenAll(Task.Run(() => LoadNumbersAsync(token)), Task.Run(() => UpdateCustomerGroupAsync(token)), Task.Run(() => UpdateCustomerTitleAsync(token)));
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            ((Control)this).BeginInvoke(new Func<Task>(async () =>
            {
                // BeginInvoke runs this async lambda on the UI thread but does not observe the
                // Task it returns, so this try block is what catches its errors, including those
                // after the await.
                try
                {
                    if (((Control)this).IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    ((ComboBox)cmb_group).DataSource = CoustomersgroupBindingSource;
                    ((Control)txt_name).Text = Str.Name;
                    ((Control)TXTFamily).Text = Str.Family;
                    // A stored group wins. Otherwise the first group with a non-empty Guid and a
                    // non-blank name is chosen. Setting SelectedValue can raise
                    // cmb_group_SelectedIndexChanged, which rewrites TxtCode on its own.
                    if (Str.GroupGuid != Guid.Empty)
                    {
                        ((ListControl)cmb_group).SelectedValue = Str.GroupGuid;
                    }
                    else
                    {
                        Guid? guid = allGroups?.FirstOrDefault((CusGroupBusiness q) => q.Guid != Guid.Empty && !string.IsNullOrEmpty(q.Name.Trim()))?.Guid;
                        if (guid.HasValue)
                        {
                            ((ListControl)cmb_group).SelectedValue = guid;
                        }
                    }
                    // Code precedence: the stored code, otherwise the next code of the selected
                    // group. If neither applies, TxtCode keeps its current text, which starts as
                    // the designer value.
                    if (codeTafsili != 0L)
                    {
                        ((Control)TxtCode).Text = codeTafsili.ToString();
                    }
                    else if (((ComboBox)cmb_group).SelectedValue != null && (Guid)((ComboBox)cmb_group).SelectedValue != Guid.Empty)
                    {
                        TextBox txtCode = TxtCode;
                        string text = (await CusBusiness.GetNextCodeAsync(base.ContextGuid, (Guid)((ComboBox)cmb_group).SelectedValue)).ToString();
                        ((Control)txtCode).Text = text;
                    }
                    // Same fallback as the group, except that here SelectedValue is assigned even
                    // when no usable title was found.
                    if (Str.TitleGuid != Guid.Empty)
                    {
                        ((ListControl)CMBTitle).SelectedValue = Str.TitleGuid;
                    }
                    else
                    {
                        ComboBox cMBTitle = CMBTitle;
                        Guid? guid2 = allTitle?.FirstOrDefault((CusTitleBusiness q) => q.Guid != Guid.Empty && !string.IsNullOrEmpty(q.Name.Trim()))?.Guid;
                        ((ListControl)cMBTitle).SelectedValue = guid2;
                    }
                    TXTCodeMeli.Text = Str.CodeMeli;
                    txt_address_work.Text = Str.Address1;
                    TXTJob.Text = Str.Job;
                    ((Control)New_RDate1).Enabled = false;
                    txt_desciption.Text = Str.Description;
                }
                catch (Exception ex4)
                {
                    Log.Error(ex4, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "FrmCustomer/LoadDataAsync/Invoke");
        }
    }

    /// <summary>
    /// Waits for the handle first; the do-while delays 100 ms at least once. It then fetches the
    /// saved numbers for Str.Guid and loads the combo titles before the rows are posted, so saved
    /// titles can match items in dg_Title.
    /// </summary>
    private async Task LoadNumbersAsync(CancellationToken token)
    {
        List<TafsilNumberBusiness> lstAll;
        try
        {
            do
            {
                await Task.Delay(100);
                if (((Control)this).IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            while (!((Control)this).IsHandleCreated);
            // num stays 0, so every row is added with 1 in the row column; DGrid_CellFormatting
            // then replaces that with the row's position.
            int num = 0;
            List<TafsilNumberBusiness> list = await TafsilNumberBusiness.GetAsync(base.ContextGuid, Str.Guid);
            lstAll = list;
            await LoadTafsilNumberTitlesAsync();
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            ((Control)this).BeginInvoke(new Action(() =>
            {
                try
                {
                    if (token.IsCancellationRequested || ((Control)this).IsDisposed)
                    {
                        return;
                    }
                    ((DataGridView)DGrid).Rows.Clear();
                    foreach (TafsilNumberBusiness item in lstAll)
                    {
                        ((DataGridView)DGrid).Rows.Add(new object[4]
                        {
                            num + 1,
                            item.Title,
                            item.OriginalNumber,
                            RemoveNumberIcon
                        });
                    }
                    ((DataGridView)DGrid).Rows.Add();
                    // With two saved numbers and Number set, the grid ends up with four rows: the
                    // two saved ones, one blank entry row, and the Number row with an empty title.
                    // That last row fails the title check in FillTafsilNumbers until a title is
                    // chosen.
                    if (!string.IsNullOrEmpty(Number))
                    {
                        ((DataGridView)DGrid).Rows.Add(new object[4]
                        {
                            num + 1,
                            "",
                            PacketParser.Utilities.ParseToLong(Number),
                            RemoveNumberIcon
                        });
                    }
                }
                catch (Exception ex2)
                {
                    Log.Error(ex2, "FrnCustomer/LoadNumbers/BeginInvoke");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Called from the suggest-code picture and from save when auto-suggest is on and TxtCode is
    /// empty. It writes Str's code into the box, settles the tafsil group, and replaces the code
    /// with the group's next code when another record already owns it. The final code and tafsil
    /// group are stored back on Str.
    /// </summary>
    private async Task SetCodeAsync()
    {
        try
        {
            TextBox Txt = TxtCode;
            // Assigning Text raises TxtCode_TextChanged, so RefreshCodeAsync runs from that
            // handler as well as from the explicit call below.
            string text = (await Str.GetCodeAsync(PacketParser.Entities.EnSystem.Customers)).ToString();
            ((Control)Txt).Text = text;
            await RefreshCodeAsync();
            await Str.SetCodeAsync(PacketParser.Entities.EnSystem.Customers, PacketParser.Utilities.ParseToLong(TxtCode.Text));
            // Starts as a new random Guid; it is only replaced when Str or the combo has a group.
            // Otherwise that random value is passed to NextCodeInGroupAsync and stored as
            // Str.TafsilGroupGuid.
            Guid TafsilGroupGuid = Guid.NewGuid();
            if (Str.GroupGuid != Guid.Empty)
            {
                CusGroupBusiness cusGroupBusiness = await CusGroupBusiness.GetAsync(base.ContextGuid, Str.GroupGuid);
                TafsilGroupGuid = cusGroupBusiness.TafsilGroupGuid;
            }
            // For a new customer the combo's group overrides Str's group. Because Str.Guid is
            // Empty here, any existing tafsil with this code counts as a clash.
            if (Str.Guid == Guid.Empty)
            {
                if (cmb_group.SelectedValue != null)
                {
                    CusGroupBusiness cusGroupBusiness = await CusGroupBusiness.GetAsync(base.ContextGuid, (Guid)((ComboBox)cmb_group).SelectedValue);
                    TafsilGroupGuid = cusGroupBusiness.TafsilGroupGuid;
                }
                TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text));
                if (tafsilBusiness != null && tafsilBusiness.Guid != Str.Guid)
                {
                    TextBox txtCode = TxtCode;
                    ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, TafsilGroupGuid);
                    ((Control)txtCode).Text = returnedSaveFuncInfoWithValue?.value.ToString();
                }
            }
            else
            {
                // For a saved customer, a new code is only sought when the stored code is 0 or
                // differs from Str's current one. For example: stored 1005, now 1007, and 1007
                // belongs to another record, so TxtCode gets the group's next code.
                CusBusiness savedCustomer = await CusBusiness.GetAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, Str.Guid);
                long savedCode = 0L;
                if (savedCustomer != null)
                {
                    savedCode = await savedCustomer.GetCodeAsync(PacketParser.Entities.EnSystem.Customers);
                }
                if (savedCode == 0L || savedCode != await Str.GetCodeAsync(PacketParser.Entities.EnSystem.Customers))
                {
                    TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text));
                    if (tafsilBusiness != null && tafsilBusiness.Guid != Str.Guid)
                    {
                        TextBox txtCode = TxtCode;
                        ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, TafsilGroupGuid);
                        ((Control)txtCode).Text = returnedSaveFuncInfoWithValue?.value.ToString();
                    }
                }
            }
            // Written last so that Str ends up with the group and code that the steps above
            // settled on.
            Str.TafsilGroupGuid = TafsilGroupGuid;
            await Str.SetCodeAsync(PacketParser.Entities.EnSystem.Customers, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Fetches all titles, waits for the handle, and posts the rebind of
    /// CustomersTitleBindingSource to the UI thread. It is used by LoadDataAsync and after the
    /// title dialogs.
    /// </summary>
    private async Task UpdateCustomerTitleAsync(CancellationToken token = default(CancellationToken))
    {
        try
        {
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            IEnumerable<CusTitleBusiness> title = await CusTitleBusiness.GetAllAsync(base.ContextGuid, true);
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            while (!((Control)this).IsHandleCreated)
            {
                await Task.Delay(100);
                if (((Control)this).IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            ((Control)this).BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!((Control)this).IsDisposed && !token.IsCancellationRequested)
                    {
                        CustomersTitleBindingSource.DataSource = title?.ToSortableBindingList();
                    }
                }
                catch (Exception ex2)
                {
                    Log.Error(ex2, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Builds the group list for the combo. Users without the private-groups permission do not see
    /// groups marked Special. The rebind is posted to the UI thread once the handle exists.
    /// </summary>
    private async Task UpdateCustomerGroupAsync(CancellationToken token = default(CancellationToken))
    {
        try
        {
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
            // When the current cashier has no user, or GetUserAsync returns null, this counts as
            // no access and Special groups are filtered out.
            bool hasAccessForPrivateCustomerGroups = (await cashierBusiness.GetUserAsync())?.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas ?? false;
            IEnumerable<CusGroupBusiness> groups = await CusGroupBusiness.GetAllAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, true, true);
            if (!hasAccessForPrivateCustomerGroups)
            {
                groups = groups?.Where((CusGroupBusiness p) => !p.Special);
            }
            // Materializes the filtered sequence into a sortable binding list before it is handed
            // to the binding source.
            groups = groups?.ToSortableBindingList(token);
            if (((Control)this).IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            while (!((Control)this).IsHandleCreated)
            {
                await Task.Delay(100);
                if (((Control)this).IsDisposed || token.IsCancellationRequested)
                {
                    break;
                }
            }
            // The wait loop above breaks instead of returning, so this re-check is what stops a
            // disposed or cancelled form from posting.
            if (!((Control)this).IsDisposed && !token.IsCancellationRequested)
            {
                ((Control)this).BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!((Control)this).IsDisposed && !token.IsCancellationRequested)
                        {
                            CoustomersgroupBindingSource.DataSource = groups;
                        }
                    }
                    catch (Exception ex2)
                    {
                        Log.Error(ex2, "");
                    }
                }));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Resets TxtCode to black and stops the flash timer, then looks up a customer tafsil with the
    /// typed code. If that tafsil belongs to a record other than Str, the timer starts and flashes
    /// the box. For example, "1005" owned by another customer flashes; Str's own code does not.
    /// </summary>
    private async Task RefreshCodeAsync(CancellationToken token = default(CancellationToken))
    {
        try
        {
            TxtCode.ForeColor = Color.Black;
            Timer_Code.Enabled = false;
            Guid Guid = Guid.Empty;
            if (TxtCode.Text != null)
            {
                Guid = (await TafsilBusiness.GetByTypeAndCodeAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, PacketParser.Entities.HesabType.Customers, PacketParser.Utilities.ParseToLong(TxtCode.Text)))?.Guid ?? Guid.Empty;
            }
            // For a new customer Str.Guid is Empty, so any existing tafsil with this code triggers
            // the flash.
            if (Guid != Guid.Empty && Guid != Str?.Guid)
            {
                Timer_Code.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Enables the save button from the current user's customer update permission. With no current
    /// cashier the button keeps its designer state.
    /// </summary>
    private async Task AccessControlAsync()
    {
        try
        {
            CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
            if (cashierBusiness != null)
            {
                ((Control)btn_sabt).Enabled = cashierBusiness.GetUser(default(CancellationToken), "").UserAccess.Customers.Customer_Update;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The similar-names control sits at the same place and size as DGrid and covers it while
    /// visible. Only the family text decides visibility: a non-blank family shows the control and
    /// refreshes it with the trimmed, fixed name and family, while a blank family hides it.
    /// </summary>
    private void RefreshName_Family(CancellationToken token)
    {
        try
        {
            if (((Control)TXTFamily).Text.Trim() != "")
            {
                if (!((Control)UcName_Family1).Visible)
                {
                    ((Control)UcName_Family1).Visible = true;
                }
                UcName_Family1.RefreshName(base.ContextGuid, PacketParser.Text.FixString(((Control)txt_name).Text.Trim()), PacketParser.Text.FixString(((Control)TXTFamily).Text.Trim()), Str.Guid, token);
            }
            else if (((Control)UcName_Family1).Visible)
            {
                ((Control)UcName_Family1).Visible = false;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Reached from FormClosed as well as from the normal WinForms disposal path; the IsDisposed
    /// guard turns later calls into no-ops. The tokens are cancelled first so pending loaders stop
    /// before they touch controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (((Control)this).IsDisposed)
            {
                return;
            }
            _isDisposed = true;
            _loadDataToken?.Cancel();
            _loadSimilarNameToken?.Cancel();
            _loadSimilarNameToken = null;
            // Cancel, Esc and the title-bar close all leave DialogResult other than OK, so they
            // take this mapping branch; a successful save does not.
            if (((Form)this).DialogResult != DialogResult.OK)
            {
                try
                {
                    CustomerMapper.Instance.MapAsync(base.ContextGuid, _originalObject, _currentObject);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Appends every saved number title to the dg_Title column's items without clearing them first.
    /// Returns early on a null or empty list.
    /// </summary>
    private async Task LoadTafsilNumberTitlesAsync()
    {
        try
        {
            List<string> list = await TafsilNumberBusiness.GetTitleListAsync(base.ContextGuid);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            foreach (string item in list)
            {
                dg_Title.Items.Add(item);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Reads Str's meta data and, for the birth-date key, posts the parsed date into New_RDate1.
    /// With no meta data the designer date stays in place.
    /// </summary>
    private async Task LoadMetaDataAsync()
    {
        try
        {
            // This token has its own 60-second timeout and is not linked to _loadDataToken, so
            // cancelling the form's load does not end this handle wait; only disposal or the
            // timeout does.
            CancellationToken token = new CancellationTokenSource(60000).Token;
            IEnumerable<CustomerMetaDataBusiness> metaDataList = await Str.GetMetaDataListAsync();
            if (metaDataList == null || !metaDataList.Any())
            {
                return;
            }
            while (!((Control)this).IsHandleCreated)
            {
                await Task.Delay(100);
                if (((Control)this).IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            ((Control)this).BeginInvoke(new Action(() =>
            {
                try
                {
                    foreach (CustomerMetaDataBusiness item in metaDataList)
                    {
                        if (item.MetaKey == PacketParser.Entities.CustomerMetaKey.TavalodDate)
                        {
                            New_RDate1.MiladiDate = PacketParser.Utilities.ParseToDate(item.Value);
                        }
                    }
                }
                catch (Exception ex2)
                {
                    Log.Error(ex2, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Replaces Str's meta data with a single birth-date entry from New_RDate1. It is written
    /// whether or not CBDate1 is checked, because the check box only enables the date box.
    /// </summary>
    private void SetMetaData()
    {
        try
        {
            Str.ClearListMetaData();
            Str.AddDet(PacketParser.Entities.CustomerMetaKey.TavalodDate, New_RDate1.MiladiDate.ToString());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// InitializeComponent must run before the following lines, which use the controls it creates.
    /// A null argument yields a new empty customer, so Str is never null after a successful
    /// constructor.
    /// </summary>
    public frmCustomerQuick(string contextGuid, CusBusiness? _cls = null)
        : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            UcName_Family1.ContextGuid = contextGuid;
            ((Control)DGrid).Font = ApllicationSettings.APPSettings.Font;
            Str = _cls;
            if (Str == null)
            {
                Str = new CusBusiness(contextGuid);
            }
            // Str is non-null at this point, so _currentObject is the very same instance as Str,
            // and edits to Str are edits to _currentObject.
            _currentObject = Str ?? new CusBusiness(contextGuid);
            _originalObject = new CusBusiness(contextGuid);
            try
            {
                CustomerMapper.Instance.MapAsync(base.ContextGuid, _currentObject, _originalObject);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        catch (Exception ex2)
        {
            Log.Error(ex2, "");
        }
    }

    /// <summary>
    /// Save path: a duplicate-name prompt, optional code suggestion, copying fields into Str,
    /// checks on the family and number grid, meta data, tafsil sync, business validation, a warning
    /// prompt, then SaveAsync. The finally block re-enables the button and either shows the errors
    /// or closes with OK. hasIgnoreWarning keeps the form open when the user backs out of a prompt.
    /// </summary>
    private async void btn_sabt_OnClick(object sender, EventArgs e)
    {
        ReturnedSaveFuncInfo returnInfo = new ReturnedSaveFuncInfo();
        bool hasIgnoreWarning = false;
        if (((Control)this).IsDisposed)
        {
            return;
        }
        try
        {
            try
            {
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(base.ContextGuid);
                ((Control)btn_sabt).Enabled = false;
                ((DataGridView)DGrid).EndEdit();
                // Looks for another customer with the same trimmed name and family, excluding Str
                // itself by Guid. Answering No returns to the name box without saving or closing.
                if ((await CusBusiness.GetByNameAsync(base.ContextGuid, ((Control)txt_name).Text.Trim(), ((Control)TXTFamily).Text.Trim(), Str.Guid)) != null)
                {
                    string description = "حساب دیگر با این نام وجود دارد ، مایل به ادامه هستید ؟";
                    FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(base.ContextGuid, description, "هشدار سیستم", MessageBoxButtons.YesNo);
                    if (((Form)frmShowErrorMessage).ShowDialog((IWin32Window)this) == DialogResult.No)
                    {
                        ((Component)frmShowErrorMessage).Dispose();
                        ((Control)txt_name).Focus();
                        hasIgnoreWarning = true;
                        return;
                    }
                    ((Component)frmShowErrorMessage).Dispose();
                }
                // An automatic code is only requested when the setting allows it and TxtCode is
                // empty.
                if (setting.Customers.SuggestNextCode && string.IsNullOrEmpty(((Control)TxtCode).Text))
                {
                    await SetCodeAsync();
                }
                Str.Family = PacketParser.Text.FixString(((Control)TXTFamily).Text.Trim());
                Str.Name = PacketParser.Text.FixString(((Control)txt_name).Text.Trim());
                // Uses whatever TxtCode holds after the optional SetCodeAsync; an empty or
                // unparsable box gives whatever ParseToLong returns for it.
                await Str.SetCodeAsync(PacketParser.Entities.EnSystem.Customers, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text));
                if (CMBTitle?.SelectedValue != null)
                {
                    Str.TitleGuid = (Guid)((ListControl)CMBTitle).SelectedValue;
                }
                if (((ComboBox)cmb_group).SelectedValue != null)
                {
                    Str.GroupGuid = (Guid)((ComboBox)cmb_group).SelectedValue;
                }
                Str.DeliveryDate = DateTime.Now;
                Str.Modified = DateTime.Now;
                Str.CodeMeli = ((Control)TXTCodeMeli).Text;
                Str.Address1 = PacketParser.Text.FixString(((Control)txt_address_work).Text.Trim());
                Str.Job = ((Control)TXTJob).Text;
                Str.Description = ((Control)txt_desciption).Text;
                // Only the family is required here; the name may be empty.
                if (((Control)TXTFamily).Text.Trim() == "")
                {
                    returnInfo.AddError(PacketParser.Entities.EnSystem.Customers, "وارد کردن فامیل الزامی است");
                }
                if (returnInfo.HasError)
                {
                    return;
                }
                // Must run before SetMetaData and validation, because lstTafsilNumber is the list
                // that CheckValidationAsync and SaveAsync receive.
                returnInfo.AddReturnedValue(FillTafsilNumbers());
                if (returnInfo.HasError)
                {
                    return;
                }
                SetMetaData();
                // The linked tafsil takes the customer's full name, status and description before
                // validation, so validation sees these values.
                TafsilBusiness tafsilBusiness = await Str.GetTafsilAsync(base.system);
                tafsilBusiness.Name = Str.FullName;
                tafsilBusiness.Status = Str.Status;
                tafsilBusiness.Description = Str.Description;
                returnInfo.AddReturnedValue(await Str.CheckValidationAsync(PacketParser.Entities.EnSystem.Customers, lstTafsilNumber));
                if (returnInfo.HasError)
                {
                    return;
                }
                // The prompt is built with OKCancel buttons, but only a DialogResult of Ignore
                // lets the save go on; any other result keeps the form open without an error.
                if (returnInfo.HasWarning || returnInfo.HasInformation)
                {
                    FrmShowErrorMessage frmShowErrorMessage2 = new FrmShowErrorMessage(base.ContextGuid, returnInfo, "هشدار در ثبت شخص", MessageBoxButtons.OKCancel);
                    if (((Form)frmShowErrorMessage2).ShowDialog((IWin32Window)this) != DialogResult.Ignore)
                    {
                        hasIgnoreWarning = true;
                        return;
                    }
                    ((Component)frmShowErrorMessage2).Dispose();
                }
                // Passed to SaveAsync as isAdminSearch; it is true only when the cache source for
                // this context is ADMIN_Bpm.
                bool isAdminSearch = EntityCache.ClsCache.GetCache(base.ContextGuid).Source == ENSource.ADMIN_Bpm;
                returnInfo.AddReturnedValue(await Str.SaveAsync(PacketParser.Entities.EnSystem.Customers, false, false, 0, isAdminSearch, Priority.High, true, "", "", 60000, false, lstTafsilNumber));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnInfo.AddReturnedValue(exception);
            }
        }
        finally
        {
            // Runs on every return from the try block, including the early ones. With no error and
            // no backed-out prompt, it stores the Guid and closes with OK, so Dispose skips the
            // mapping.
            if (!((Control)this).IsDisposed)
            {
                ((Control)btn_sabt).Enabled = true;
                if (returnInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnInfo, "خطا در ثبت شخص", "btn_sabt_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
                }
                else if (!hasIgnoreWarning)
                {
                    CurrentCustumerGuid = Str?.Guid ?? Guid.Empty;
                    ((Form)this).DialogResult = DialogResult.OK;
                    ((Form)this).Close();
                }
            }
        }
    }

    /// <summary>
    /// Setting Cancel before Close makes Dispose take its non-OK mapping branch.
    /// </summary>
    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            ((Form)this).DialogResult = DialogResult.Cancel;
            ((Form)this).Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// KeyPreview is on, so these keys are seen before the focused control. Esc first hides the
    /// similar-names control and only closes the form when it is already hidden. Ctrl+Return or F5
    /// triggers save, and Shift+Down is swallowed.
    /// </summary>
    private void frmCustomerQuick_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (((Control)UcName_Family1).Visible)
                {
                    ((Control)UcName_Family1).Visible = false;
                    return;
                }
                e.Handled = true;
                ((Form)this).Close();
            }
            if (e.KeyCode == Keys.Return && ((Control)TXTFamily).Focused && ((Control)TXTFamily).Text.Trim() != "")
            {
                e.Handled = true;
            }
            if ((e.KeyCode == Keys.Return && e.Control) || e.KeyCode == Keys.F5)
            {
                btn_sabt.PerformClick();
                e.Handled = true;
            }
            // Return or Shift+Up is marked handled; inside the family box a Tab is sent in both
            // branches, so the family text does not change what happens.
            if (e.KeyCode == Keys.Return || (e.KeyCode == Keys.Up && e.Shift))
            {
                if (((Control)TXTFamily).Focused)
                {
                    if (((Control)TXTFamily).Text.Trim() != "")
                    {
                        SendKeys.Send("{TAB}");
                    }
                    else
                    {
                        SendKeys.Send("{TAB}");
                    }
                }
                e.Handled = true;
            }
            // Return in the grid moves from number to title, and from title to the number cell of
            // a newly added row. On the remove column it deletes the current row after a Yes
            // answer.
            if (e.KeyCode == Keys.Return && ((Control)DGrid).Focused && ((DataGridView)DGrid).CurrentRow != null)
            {
                if (((DataGridView)DGrid).CurrentCell.ColumnIndex == dg_Number.Index)
                {
                    ((DataGridView)DGrid).CurrentCell = ((DataGridView)DGrid)[dg_Title.Index, ((DataGridView)DGrid).CurrentRow.Index];
                }
                else if (((DataGridView)DGrid).CurrentCell.ColumnIndex == dg_Title.Index)
                {
                    ((DataGridView)DGrid).Rows.Add();
                    ((DataGridView)DGrid).CurrentCell = ((DataGridView)DGrid)[dg_Number.Index, ((DataGridView)DGrid).RowCount - 1];
                }
                else if (((DataGridView)DGrid).CurrentCell.ColumnIndex == dg_RemoveNumber.Index)
                {
                    if (MessageBox.Show($"آیا از حذف شماره {((DataGridView)DGrid)[dg_Number.Index, ((DataGridView)DGrid).CurrentRow.Index].Value} اطمینان دارید؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return;
                    }
                    ((DataGridView)DGrid).Rows.RemoveAt(((DataGridView)DGrid).CurrentRow.Index);
                }
            }
            if (e.KeyCode == Keys.Down && e.Shift)
            {
                e.Handled = true;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Access is checked before loading starts. Any earlier load token is cancelled and replaced,
    /// and the Waiter shows a busy message while LoadDataAsync runs on a pool thread.
    /// </summary>
    private async void frmCustomerQuick_Load(object sender, EventArgs e)
    {
        try
        {
            await AccessControlAsync();
            _loadDataToken?.Cancel();
            // After 60 seconds this token cancels itself, and the loaders that share it stop
            // posting updates.
            _loadDataToken = new CancellationTokenSource(60000);
            CancellationToken token = _loadDataToken.Token;
            new Waiter("درحال لود صفحه ...", this, Task.Run(() => LoadDataAsync(token)), waiterType: EnWaiterType.Default, control: (Control)(object)TxtCode, callerMethodName: "frmCustomerQuick_Load", callerFilePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Only reacts while the box has focus, so text set from code, as in LoadDataAsync, does not
    /// start a lookup. Each keystroke cancels the previous lookup.
    /// </summary>
    private void TXTFamily_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (((Control)TXTFamily).Focused)
            {
                _loadSimilarNameToken?.Cancel();
                _loadSimilarNameToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadSimilarNameToken.Token;
                RefreshName_Family(token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs on every change, typed or set from code, so the duplicate-code flash always follows the
    /// current text.
    /// </summary>
    private async void TxtCode_TextChanged(object sender, EventArgs e)
    {
        await RefreshCodeAsync();
    }

    /// <summary>
    /// Opens the title manager, reloads the titles and selects the title the dialog returned. If
    /// the dialog is not confirmed, guid stays Guid.Empty and that is still assigned as the
    /// selected value.
    /// </summary>
    private async void BTNTitle_OnClick(object sender, EventArgs e)
    {
        try
        {
            ((Control)CMBTitle).Focus();
            FRMCustTitleMain frmCustTitleMain = new FRMCustTitleMain(base.ContextGuid);
            Guid guid = Guid.Empty;
            FormCustom.Utilities.CheckVisibility((Form)(object)this, "BTNTitle_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
            if (((Form)frmCustTitleMain).ShowDialog((IWin32Window)this) == DialogResult.OK)
            {
                guid = frmCustTitleMain.Guid;
            }
            CancellationToken token = new CancellationTokenSource(60000).Token;
            await UpdateCustomerTitleAsync(token);
            ((ListControl)CMBTitle).SelectedValue = guid;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Unlike the title button, a cancelled dialog keeps the group that was selected before it
    /// opened.
    /// </summary>
    private async void BTNGroup_OnClick(object sender, EventArgs e)
    {
        try
        {
            ((Control)cmb_group).Focus();
            Guid guid2 = ((((ComboBox)cmb_group).SelectedValue == null) ? Guid.Empty : ((Guid)((ComboBox)cmb_group).SelectedValue));
            Group.FRMCustGroupMain frm = new Group.FRMCustGroupMain(base.ContextGuid);
            FormCustom.Utilities.CheckVisibility((Form)(object)this, "BTNGroup_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
            if (((Form)frm).ShowDialog((IWin32Window)this) == DialogResult.OK)
            {
                guid2 = frm.Guid;
            }
            await UpdateCustomerGroupAsync();
            ((ListControl)cmb_group).SelectedValue = guid2;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Insert opens a new-group form, and F7 opens the selected group for editing. On OK the group
    /// list is reloaded and the form's group is selected. Any exception, including a cast of a null
    /// selection, is logged.
    /// </summary>
    private async void cmb_group_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    {
                        Group.FRMCustGroup frm = new Group.FRMCustGroup(base.ContextGuid);
                        FormCustom.Utilities.CheckVisibility((Form)(object)this, "cmb_group_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
                        if (((Form)frm).ShowDialog((IWin32Window)this) == DialogResult.OK)
                        {
                            await UpdateCustomerGroupAsync();
                            ((ListControl)cmb_group).SelectedValue = frm.Str.Guid;
                        }
                        break;
                    }
                case Keys.F7:
                    {
                        Guid id2 = (Guid)((ComboBox)cmb_group).SelectedValue;
                        Group.FRMCustGroup frm2 = new Group.FRMCustGroup(base.ContextGuid, id2);
                        FormCustom.Utilities.CheckVisibility((Form)(object)this, "cmb_group_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
                        if (((Form)frm2).ShowDialog((IWin32Window)this) == DialogResult.OK)
                        {
                            await UpdateCustomerGroupAsync();
                            ((ListControl)cmb_group).SelectedValue = frm2.Str.Guid;
                        }
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The same Insert and F7 handling as for groups, for titles. Both cases share one 60-second
    /// token for reloading the list.
    /// </summary>
    private async void CMBTitle_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            CancellationToken token = new CancellationTokenSource(60000).Token;
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    {
                        FRMCustTitle frm = new FRMCustTitle(base.ContextGuid);
                        FormCustom.Utilities.CheckVisibility((Form)(object)this, "CMBTitle_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
                        if (((Form)frm).ShowDialog((IWin32Window)this) == DialogResult.OK)
                        {
                            await UpdateCustomerTitleAsync(token);
                            ((ListControl)CMBTitle).SelectedValue = frm.Guid;
                        }
                        break;
                    }
                case Keys.F7:
                    {
                        FRMCustTitle frm2 = new FRMCustTitle(base.ContextGuid, (Guid)((ListControl)CMBTitle).SelectedValue);
                        FormCustom.Utilities.CheckVisibility((Form)(object)this, "CMBTitle_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerQuick.cs");
                        if (((Form)frm2).ShowDialog((IWin32Window)this) == DialogResult.OK)
                        {
                            await UpdateCustomerTitleAsync(token);
                            ((ListControl)CMBTitle).SelectedValue = frm2.Guid;
                        }
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Fires on every selection change, including those made from code and by data binding. It
    /// keeps TxtCode inside the selected group's tafsil range. For a new customer with a range of
    /// 1000–1999 and TxtCode "5", the group's next code is used, for example 1012, and if that is
    /// also out of range, the range's CodeMin, 1000.
    /// </summary>
    private async void cmb_group_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            await RefreshCodeAsync();
            // For a new customer with auto-suggest off, the code is cleared on each group change;
            // the range checks below can still fill it again.
            if (Str?.Guid == Guid.Empty && !LocalSettingBusiness.GetSetting(base.ContextGuid, default(CancellationToken)).Customers.SuggestNextCode)
            {
                ((Control)TxtCode).Text = "";
            }
            // Str.GroupGuid follows the combo immediately, before any save, and the comparison at
            // the end relies on it.
            if (((ComboBox)cmb_group).SelectedValue != null)
            {
                Str.GroupGuid = (Guid)((ComboBox)cmb_group).SelectedValue;
            }
            CusGroupBusiness cusGroupBusiness = null;
            if (((ComboBox)cmb_group).SelectedValue != null)
            {
                cusGroupBusiness = await CusGroupBusiness.GetAsync(base.ContextGuid, (Guid)((ComboBox)cmb_group).SelectedValue);
            }
            if (Str == null || Str.Guid == Guid.Empty)
            {
                // A group with no tafsil group leaves the code empty and stops here.
                if (cusGroupBusiness == null || cusGroupBusiness.TafsilGroupGuid == Guid.Empty)
                {
                    ((Control)TxtCode).Text = null;
                    return;
                }
                if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text), cusGroupBusiness.TafsilGroupGuid))
                {
                    TextBox Txt = TxtCode;
                    ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, cusGroupBusiness.TafsilGroupGuid);
                    ((Control)Txt).Text = returnedSaveFuncInfoWithValue?.value.ToString();
                    if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text), cusGroupBusiness.TafsilGroupGuid))
                    {
                        TextBox txtCode = TxtCode;
                        TafsilGroupBusiness tafsilGroupBusiness = await TafsilGroupBusiness.GetAsync(base.ContextGuid, cusGroupBusiness.TafsilGroupGuid);
                        long num = tafsilGroupBusiness.CodeMin;
                        ((Control)txtCode).Text = num.ToString();
                    }
                }
            }
            else
            {
                // For a saved customer this starts from the code of its stored tafsil; an empty
                // string means it has none yet.
                string str = (await TafsilBusiness.GetAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, Str.Guid))?.Code.ToString() ?? "";
                if (cmb_group.SelectedValue == null)
                {
                    return;
                }
                // With no stored code, the typed code is kept when it is in range, and otherwise
                // it is replaced by the next code or CodeMin, as in the new-customer branch.
                if (string.IsNullOrEmpty(str))
                {
                    cusGroupBusiness = await CusGroupBusiness.GetAsync(base.ContextGuid, Str.GroupGuid);
                    if (cusGroupBusiness == null || cusGroupBusiness.TafsilGroupGuid == Guid.Empty)
                    {
                        ((Control)TxtCode).Text = null;
                        return;
                    }
                    if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(((Control)TxtCode).Text), cusGroupBusiness.TafsilGroupGuid))
                    {
                        ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, cusGroupBusiness.TafsilGroupGuid);
                        str = returnedSaveFuncInfoWithValue?.value.ToString();
                        if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(str), cusGroupBusiness.TafsilGroupGuid))
                        {
                            TafsilGroupBusiness tafsilGroupBusiness2 = await TafsilGroupBusiness.GetAsync(base.ContextGuid, cusGroupBusiness.TafsilGroupGuid);
                            str = tafsilGroupBusiness2.CodeMin.ToString();
                        }
                    }
                    else
                    {
                        str = ((Control)TxtCode).Text;
                    }
                }
                else if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(str), cusGroupBusiness?.TafsilGroupGuid ?? Guid.Empty))
                {
                    ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue2 = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, cusGroupBusiness.TafsilGroupGuid);
                    str = returnedSaveFuncInfoWithValue2?.value.ToString();
                    if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(base.ContextGuid, PacketParser.Utilities.ParseToLong(str), cusGroupBusiness.TafsilGroupGuid))
                    {
                        TafsilGroupBusiness tafsilGroupBusiness3 = await TafsilGroupBusiness.GetAsync(base.ContextGuid, cusGroupBusiness.TafsilGroupGuid);
                        str = tafsilGroupBusiness3.CodeMin.ToString();
                    }
                }
                // Both Str and its tafsil move to the new group's tafsil group, so a later save
                // writes the new link.
                if (cusGroupBusiness != null)
                {
                    Str.TafsilGroupGuid = cusGroupBusiness.TafsilGroupGuid;
                    (await Str.GetTafsilAsync(PacketParser.Entities.EnSystem.Customers)).TafsilGroupGuid = cusGroupBusiness.TafsilGroupGuid;
                }
                // Str.GroupGuid was set from this same selection above, so when they match the
                // code computed in this branch is shown.
                Guid? guid = (Guid?)((ComboBox)cmb_group).SelectedValue;
                Guid guid2 = Str?.GroupGuid ?? Guid.Empty;
                if ((guid ?? Guid.Empty) == guid2)
                {
                    ((Control)TxtCode).Text = str;
                }
                else if (Str.Guid == Guid.Empty)
                {
                    TextBox Txt = TxtCode;
                    ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue3 = await TafsilBusiness.NextCodeInGroupAsync(base.ContextGuid, PacketParser.Entities.EnSystem.Customers, Str.Guid);
                    ((Control)Txt).Text = returnedSaveFuncInfoWithValue3?.value.ToString();
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void PictureBox1_Click(object sender, EventArgs e)
    {
        await SetCodeAsync();
    }

    /// <summary>
    /// The first tick comes after the designer's 1000 ms; from then on it ticks every 300 ms and
    /// switches the text between black and red until RefreshCodeAsync stops the timer.
    /// </summary>
    private void Timer_Code_Tick(object sender, EventArgs e)
    {
        try
        {
            Timer_Code.Interval = 300;
            TxtCode.ForeColor = ((TxtCode.ForeColor != Color.Black) ? Color.Black : Color.Red);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same as the family handler: cancels the previous lookup and starts a new one. Visibility of
    /// the results still depends only on the family text.
    /// </summary>
    private void txt_name_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (((Control)txt_name).Focused)
            {
                _loadSimilarNameToken?.Cancel();
                _loadSimilarNameToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadSimilarNameToken.Token;
                RefreshName_Family(token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Renumbers the row column on every paint, so rows stay numbered 1..n after any add or remove. It is written only
    /// when it differs: a write repaints the cell, so it painted the grid for ever.
    /// </summary>
    private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Equals compares the boxed values. A row at index 2 that already holds int 3 is left
        // alone, while a loaded 1 in that row is replaced by 3.
        if (!Equals(((DataGridView)DGrid).Rows[e.RowIndex].Cells["dg_Radif"].Value, e.RowIndex + 1))
            ((DataGridView)DGrid).Rows[e.RowIndex].Cells["dg_Radif"].Value = e.RowIndex + 1;
    }

    /// <summary>
    /// Enter typed in the grid is turned into Tab, so the next cell takes focus instead of a new
    /// line.
    /// </summary>
    private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            SendKeys.Send("{Tab}");
        }
    }

    /// <summary>
    /// Disposes the form as soon as it closes; the guard in Dispose makes the later framework call
    /// return early.
    /// </summary>
    private void frmCustomerQuick_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(disposing: true);
    }

    /// <summary>
    /// Switches the title combo editor to DropDown so the user can type a title that is not in the
    /// list yet; CellValidating then adds it.
    /// </summary>
    private void DGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        try
        {
            if (e.Control is DataGridViewComboBoxEditingControl dropDownStyle)
            {
                dropDownStyle.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Only acts while a combo cell is being edited. A typed title missing from that cell's items
    /// is added there, set as the cell value, and added to the column's items, so later rows can
    /// pick it too. For example, typing "Fax" once makes "Fax" available in every row.
    /// </summary>
    private void DGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
        try
        {
            if (!(sender is DataGridView dataGridView) || !dataGridView.CurrentCell.IsInEditMode || dataGridView.CurrentCell.GetType() != typeof(DataGridViewComboBoxCell))
            {
                return;
            }
            DataGridViewComboBoxCell dataGridViewComboBoxCell = (DataGridViewComboBoxCell)dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (!dataGridViewComboBoxCell.Items.Contains(e.FormattedValue))
            {
                dataGridViewComboBoxCell.Items.Add(e.FormattedValue);
                dataGridViewComboBoxCell.Value = e.FormattedValue;
                if (!dg_Title.Items.Contains(e.FormattedValue))
                {
                    dg_Title.Items.Add(e.FormattedValue);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// A click on the remove column deletes the current row at once when its number is empty, and
    /// after a Yes answer otherwise.
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (e.ColumnIndex == dg_RemoveNumber.Index && ((DataGridView)DGrid).RowCount > 0)
            {
                object value = ((DataGridView)DGrid)[dg_Number.Index, ((DataGridView)DGrid).CurrentRow.Index].Value;
                if (value == null || string.IsNullOrEmpty(value.ToString()))
                {
                    ((DataGridView)DGrid).Rows.RemoveAt(((DataGridView)DGrid).CurrentRow.Index);
                }
                else if (MessageBox.Show($"آیا از حذف شماره {value} اطمینان دارید؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.No)
                {
                    ((DataGridView)DGrid).Rows.RemoveAt(((DataGridView)DGrid).CurrentRow.Index);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The date box is only editable while this box is ticked; SetMetaData reads the date in either
    /// state.
    /// </summary>
    private void CBDate1_CheckedChanged(object sender, EventArgs e)
    {
        ((Control)New_RDate1).Enabled = CBDate1.Checked;
    }

    /// <summary>
    /// Needed because AllowUserToAddRows is off. It adds an empty row and puts the cursor in its
    /// number cell.
    /// </summary>
    private void mnuAddNewNumber_Click(object sender, EventArgs e)
    {
        try
        {
            ((DataGridView)DGrid).Rows.Add();
            ((DataGridView)DGrid).CurrentCell = ((DataGridView)DGrid)[dg_Number.Index, ((DataGridView)DGrid).RowCount - 1];
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Shared by the name and family boxes, which InitializeComponent wires to the same Enter
    /// handler; it gives the focused box the app's focus colour.
    /// </summary>
    private void txt_name_Enter(object sender, EventArgs e)
    {
        try
        {
            if (sender is TextBox textBox)
            {
                textBox.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Restores white on leaving; it is wired to the same two boxes as the Enter handler.
    /// </summary>
    private void txt_name_Leave(object sender, EventArgs e)
    {
        try
        {
            if (sender is TextBox textBox)
            {
                textBox.BackColor = Color.White;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Builds every control and wires every event handler used in this class. The grid has
    /// AllowUserToAddRows off, the similar-names control shares the grid's location and size and
    /// starts hidden, KeyPreview is on, and TxtCode has a 10-character limit and a designer default
    /// text.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
        Timer_Code = new System.Windows.Forms.Timer(components);
        btn_sabt = new FormCustom.UC.UcButtons();
        btn_cancel = new FormCustom.UC.UcButtons();
        BTNTitle = new FormCustom.UC.UcButtons();
        BTNGroup = new FormCustom.UC.UcButtons();
        Label19 = new System.Windows.Forms.Label();
        Label3 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        cmb_group = new System.Windows.Forms.ComboBox();
        CoustomersgroupBindingSource = new System.Windows.Forms.BindingSource(components);
        PictureBox1 = new System.Windows.Forms.PictureBox();
        label4 = new System.Windows.Forms.Label();
        TxtCode = new System.Windows.Forms.TextBox();
        CMBTitle = new System.Windows.Forms.ComboBox();
        CustomersTitleBindingSource = new System.Windows.Forms.BindingSource(components);
        pnlPublicInfo = new DevComponents.DotNetBar.PanelEx();
        lblAdd2 = new System.Windows.Forms.Label();
        txt_address_work = new System.Windows.Forms.TextBox();
        Label48 = new System.Windows.Forms.Label();
        TXTJob = new System.Windows.Forms.TextBox();
        Label53 = new System.Windows.Forms.Label();
        TXTCodeMeli = new System.Windows.Forms.TextBox();
        New_RDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
        CBDate1 = new System.Windows.Forms.CheckBox();
        DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
        dg_Radif = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dg_Title = new System.Windows.Forms.DataGridViewComboBoxColumn();
        dg_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dg_RemoveNumber = new System.Windows.Forms.DataGridViewImageColumn();
        contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
        mnuAddNewNumber = new System.Windows.Forms.ToolStripMenuItem();
        UcName_Family1 = new AccountingUi.Customers.Customers.UC.UCName_Family();
        Label5 = new System.Windows.Forms.Label();
        txt_name = new System.Windows.Forms.TextBox();
        TXTFamily = new System.Windows.Forms.TextBox();
        VCustomersVSBindingSource = new System.Windows.Forms.BindingSource(components);
        txt_desciption = new System.Windows.Forms.TextBox();
        lblDesc = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).BeginInit();
        ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)CustomersTitleBindingSource).BeginInit();
        ((Control)pnlPublicInfo).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
        contextMenuStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)VCustomersVSBindingSource).BeginInit();
        ((Control)this).SuspendLayout();
        Timer_Code.Interval = 1000;
        Timer_Code.Tick += new System.EventHandler(Timer_Code_Tick);
        ((Control)btn_sabt).Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        ((Control)btn_sabt).BackColor = System.Drawing.Color.Transparent;
        btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
        ((Control)btn_sabt).Cursor = System.Windows.Forms.Cursors.Hand;
        btn_sabt.DisplayText = "تایید (F5)";
        ((Control)btn_sabt).Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btn_sabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btn_sabt.IsShowMoreDetails = false;
        ((Control)btn_sabt).Location = new System.Drawing.Point(192, 495);
        ((Control)btn_sabt).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Control)btn_sabt).Name = "btn_sabt";
        ((Control)btn_sabt).RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ((Control)btn_sabt).Size = new System.Drawing.Size(320, 30);
        ((Control)btn_sabt).TabIndex = 1;
        btn_sabt.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        btn_sabt.Type = FormCustom.UC.EnButtonType.Insert;
        btn_sabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btn_sabt_OnClick);
        ((Control)btn_cancel).Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        ((Control)btn_cancel).BackColor = System.Drawing.Color.Transparent;
        btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
        ((Control)btn_cancel).Cursor = System.Windows.Forms.Cursors.Hand;
        btn_cancel.DisplayText = "انصراف (Esc)";
        ((Control)btn_cancel).Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        btn_cancel.IsShowMoreDetails = false;
        ((Control)btn_cancel).Location = new System.Drawing.Point(28, 495);
        ((Control)btn_cancel).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Control)btn_cancel).Name = "btn_cancel";
        ((Control)btn_cancel).RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ((Control)btn_cancel).Size = new System.Drawing.Size(156, 30);
        ((Control)btn_cancel).TabIndex = 2;
        btn_cancel.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        btn_cancel.Type = FormCustom.UC.EnButtonType.None;
        btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btn_cancel_OnClick);
        ((Control)BTNTitle).BackColor = System.Drawing.Color.Transparent;
        BTNTitle.CornerType = FormCustom.UC.EnButtonCornerType.Right;
        ((Control)BTNTitle).Cursor = System.Windows.Forms.Cursors.Hand;
        BTNTitle.DisplayText = "...";
        ((Control)BTNTitle).Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNTitle.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        BTNTitle.IsShowMoreDetails = true;
        ((Control)BTNTitle).Location = new System.Drawing.Point(30, 43);
        ((Control)BTNTitle).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Control)BTNTitle).Name = "BTNTitle";
        ((Control)BTNTitle).RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ((Control)BTNTitle).Size = new System.Drawing.Size(33, 28);
        ((Control)BTNTitle).TabIndex = 12;
        BTNTitle.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNTitle.Type = FormCustom.UC.EnButtonType.None;
        BTNTitle.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(BTNTitle_OnClick);
        ((Control)BTNGroup).BackColor = System.Drawing.Color.Transparent;
        BTNGroup.CornerType = FormCustom.UC.EnButtonCornerType.Right;
        ((Control)BTNGroup).Cursor = System.Windows.Forms.Cursors.Hand;
        BTNGroup.DisplayText = "...";
        ((Control)BTNGroup).Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNGroup.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        BTNGroup.IsShowMoreDetails = true;
        ((Control)BTNGroup).Location = new System.Drawing.Point(279, 43);
        ((Control)BTNGroup).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Control)BTNGroup).Name = "BTNGroup";
        ((Control)BTNGroup).RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ((Control)BTNGroup).Size = new System.Drawing.Size(33, 28);
        ((Control)BTNGroup).TabIndex = 11;
        BTNGroup.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNGroup.Type = FormCustom.UC.EnButtonType.None;
        BTNGroup.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(BTNGroup_OnClick);
        Label19.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        Label19.AutoSize = true;
        Label19.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        Label19.Location = new System.Drawing.Point(467, 12);
        Label19.Name = "Label19";
        Label19.Size = new System.Drawing.Size(31, 18);
        Label19.TabIndex = 63;
        Label19.Text = "کد:";
        Label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        Label3.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        Label3.AutoSize = true;
        Label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        Label3.Location = new System.Drawing.Point(187, 84);
        Label3.Name = "Label3";
        Label3.Size = new System.Drawing.Size(92, 18);
        Label3.TabIndex = 77;
        Label3.Text = "نام خانوادگی* :";
        Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        label2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        label2.Location = new System.Drawing.Point(469, 83);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(29, 18);
        label2.TabIndex = 76;
        label2.Text = "نام :";
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        cmb_group.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        cmb_group.Cursor = System.Windows.Forms.Cursors.Hand;
        cmb_group.DataSource = CoustomersgroupBindingSource;
        cmb_group.DisplayMember = "Name";
        cmb_group.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cmb_group.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        cmb_group.FormattingEnabled = true;
        cmb_group.Location = new System.Drawing.Point(318, 43);
        cmb_group.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        cmb_group.Name = "cmb_group";
        cmb_group.Size = new System.Drawing.Size(129, 26);
        cmb_group.TabIndex = 2;
        cmb_group.ValueMember = "Guid";
        cmb_group.SelectedIndexChanged += new System.EventHandler(cmb_group_SelectedIndexChanged);
        cmb_group.KeyDown += new System.Windows.Forms.KeyEventHandler(cmb_group_KeyDown);
        CoustomersgroupBindingSource.DataSource = typeof(EntityCache.Business.CusGroupBusiness);
        PictureBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        PictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
        PictureBox1.Image = AccountingUi.Properties.Resources.Suggested;
        PictureBox1.Location = new System.Drawing.Point(279, 9);
        PictureBox1.Name = "PictureBox1";
        PictureBox1.Size = new System.Drawing.Size(35, 29);
        PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        PictureBox1.TabIndex = 78;
        PictureBox1.TabStop = false;
        PictureBox1.Click += new System.EventHandler(PictureBox1_Click);
        label4.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        label4.AutoSize = true;
        label4.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        label4.Location = new System.Drawing.Point(453, 46);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(45, 18);
        label4.TabIndex = 68;
        label4.Text = "گروه :";
        label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        TxtCode.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        TxtCode.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        TxtCode.ForeColor = System.Drawing.Color.Black;
        TxtCode.Location = new System.Drawing.Point(318, 9);
        TxtCode.MaxLength = 10;
        TxtCode.Name = "TxtCode";
        TxtCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
        TxtCode.Size = new System.Drawing.Size(129, 26);
        TxtCode.TabIndex = 0;
        TxtCode.TabStop = false;
        TxtCode.Text = "00001";
        TxtCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        TxtCode.TextChanged += new System.EventHandler(TxtCode_TextChanged);
        CMBTitle.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        CMBTitle.Cursor = System.Windows.Forms.Cursors.Hand;
        CMBTitle.DataSource = CustomersTitleBindingSource;
        CMBTitle.DisplayMember = "Name";
        CMBTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        CMBTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        CMBTitle.FormattingEnabled = true;
        CMBTitle.Location = new System.Drawing.Point(70, 43);
        CMBTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        CMBTitle.Name = "CMBTitle";
        CMBTitle.Size = new System.Drawing.Size(117, 26);
        CMBTitle.TabIndex = 3;
        CMBTitle.ValueMember = "Guid";
        CMBTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(CMBTitle_KeyDown);
        CustomersTitleBindingSource.DataSource = typeof(EntityCache.Business.CusTitleBusiness);
        pnlPublicInfo.CanvasColor = System.Drawing.Color.Transparent;
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)txt_desciption);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)lblDesc);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)lblAdd2);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)txt_address_work);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)Label48);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)TXTJob);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)Label53);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)TXTCodeMeli);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)New_RDate1);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)CBDate1);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)DGrid);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)BTNTitle);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)BTNGroup);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)UcName_Family1);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)Label19);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)PictureBox1);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)Label3);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)label2);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)cmb_group);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)label4);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)TxtCode);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)Label5);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)CMBTitle);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)txt_name);
        ((Control)pnlPublicInfo).Controls.Add((System.Windows.Forms.Control)TXTFamily);
        pnlPublicInfo.DisabledBackColor = System.Drawing.Color.Empty;
        ((Control)pnlPublicInfo).Location = new System.Drawing.Point(12, 3);
        ((Control)pnlPublicInfo).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Control)pnlPublicInfo).Name = "pnlPublicInfo";
        ((Control)pnlPublicInfo).Size = new System.Drawing.Size(523, 472);
        pnlPublicInfo.Style.BackColor1.Color = System.Drawing.Color.White;
        pnlPublicInfo.Style.BackColor2.Color = System.Drawing.Color.White;
        pnlPublicInfo.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        pnlPublicInfo.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
        pnlPublicInfo.Style.BorderWidth = 2;
        pnlPublicInfo.Style.CornerDiameter = 10;
        pnlPublicInfo.Style.CornerType = DevComponents.DotNetBar.eCornerType.Diagonal;
        ((Control)pnlPublicInfo).TabIndex = 0;
        lblAdd2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        lblAdd2.AutoSize = true;
        lblAdd2.BackColor = System.Drawing.Color.Transparent;
        lblAdd2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        lblAdd2.Location = new System.Drawing.Point(457, 152);
        lblAdd2.Name = "lblAdd2";
        lblAdd2.Size = new System.Drawing.Size(41, 18);
        lblAdd2.TabIndex = 226;
        lblAdd2.Text = "آدرس:";
        lblAdd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        txt_address_work.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        txt_address_work.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        txt_address_work.Location = new System.Drawing.Point(30, 149);
        txt_address_work.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        txt_address_work.Name = "txt_address_work";
        txt_address_work.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        txt_address_work.Size = new System.Drawing.Size(417, 26);
        txt_address_work.TabIndex = 9;
        Label48.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        Label48.AutoSize = true;
        Label48.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        Label48.Location = new System.Drawing.Point(214, 118);
        Label48.Name = "Label48";
        Label48.Size = new System.Drawing.Size(40, 18);
        Label48.TabIndex = 224;
        Label48.Text = "شغل :";
        Label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        TXTJob.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        TXTJob.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        TXTJob.Location = new System.Drawing.Point(30, 115);
        TXTJob.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        TXTJob.Name = "TXTJob";
        TXTJob.Size = new System.Drawing.Size(157, 26);
        TXTJob.TabIndex = 8;
        Label53.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        Label53.AutoSize = true;
        Label53.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        Label53.Location = new System.Drawing.Point(203, 12);
        Label53.Name = "Label53";
        Label53.Size = new System.Drawing.Size(51, 18);
        Label53.TabIndex = 222;
        Label53.Text = "کدملی:";
        Label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        TXTCodeMeli.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        TXTCodeMeli.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        TXTCodeMeli.Location = new System.Drawing.Point(30, 9);
        TXTCodeMeli.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        TXTCodeMeli.Name = "TXTCodeMeli";
        TXTCodeMeli.Size = new System.Drawing.Size(157, 26);
        TXTCodeMeli.TabIndex = 1;
        New_RDate1.AllowNull = false;
        ((Control)New_RDate1).Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        New_RDate1.BackcolorTooltip = System.Drawing.Color.Red;
        ((Control)New_RDate1).Enabled = false;
        New_RDate1.EnterToTab = true;
        New_RDate1.EscToClose = true;
        New_RDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShenaseNameSal_Name_Rooz;
        New_RDate1.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
        New_RDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
        New_RDate1.FocusForeColor = System.Drawing.Color.Blue;
        New_RDate1.FocusTextSelect = true;
        ((Control)New_RDate1).Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        ((Control)New_RDate1).Location = new System.Drawing.Point(277, 117);
        New_RDate1.MessageEmptyShowDialog = false;
        New_RDate1.MessegeEmpty = "";
        New_RDate1.MessegeEmptyInFormRight = true;
        New_RDate1.MessegeEmptyShowInForm = false;
        New_RDate1.MiladiDate = new System.DateTime(2023, 4, 11, 5, 1, 40, 98);
        ((Control)New_RDate1).Name = "New_RDate1";
        ((Control)New_RDate1).RightToLeft = System.Windows.Forms.RightToLeft.No;
        New_RDate1.ShowNameOfDayOnToolTip = false;
        New_RDate1.ShowToolTipText = false;
        ((Control)New_RDate1).Size = new System.Drawing.Size(138, 21);
        ((Control)New_RDate1).TabIndex = 7;
        ((Control)New_RDate1).Text = "4/10/2023 ";
        ((TextBox)New_RDate1).TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        New_RDate1.TootTipDelay = 500;
        CBDate1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        CBDate1.AutoSize = true;
        CBDate1.Cursor = System.Windows.Forms.Cursors.Hand;
        CBDate1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        CBDate1.Location = new System.Drawing.Point(414, 117);
        CBDate1.Name = "CBDate1";
        CBDate1.Size = new System.Drawing.Size(81, 22);
        CBDate1.TabIndex = 6;
        CBDate1.Text = "تاریخ تولد :";
        CBDate1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        CBDate1.CheckedChanged += new System.EventHandler(CBDate1_CheckedChanged);
        ((DataGridView)DGrid).AllowUserToAddRows = false;
        ((DataGridView)DGrid).AllowUserToDeleteRows = false;
        ((DataGridView)DGrid).AllowUserToResizeRows = false;
        ((Control)DGrid).Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        ((DataGridView)DGrid).ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        ((DataGridView)DGrid).Columns.AddRange(dg_Radif, dg_Title, dg_Number, dg_RemoveNumber);
        ((Control)DGrid).ContextMenuStrip = contextMenuStrip1;
        dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        ((DataGridView)DGrid).DefaultCellStyle = dataGridViewCellStyle;
        ((DataGridView)DGrid).GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        ((Control)DGrid).Location = new System.Drawing.Point(30, 298);
        ((Control)DGrid).Name = "DGrid";
        ((DataGridView)DGrid).RowHeadersVisible = false;
        ((DataGridView)DGrid).RowTemplate.Height = 29;
        ((Control)DGrid).Size = new System.Drawing.Size(465, 158);
        ((Control)DGrid).TabIndex = 11;
        ((DataGridView)DGrid).CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(DGrid_CellClick);
        ((DataGridView)DGrid).CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(DGrid_CellFormatting);
        ((DataGridView)DGrid).CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(DGrid_CellValidating);
        ((DataGridView)DGrid).EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(DGrid_EditingControlShowing);
        ((Control)DGrid).KeyPress += new System.Windows.Forms.KeyPressEventHandler(DGrid_KeyPress);
        dg_Radif.HeaderText = "ردیف";
        dg_Radif.Name = "dg_Radif";
        dg_Radif.ReadOnly = true;
        dg_Radif.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        dg_Radif.Width = 50;
        dg_Title.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        dg_Title.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
        dg_Title.HeaderText = "عنوان";
        dg_Title.Name = "dg_Title";
        dg_Title.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        dg_Title.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        dg_Number.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        dg_Number.HeaderText = "شماره";
        dg_Number.MinimumWidth = 100;
        dg_Number.Name = "dg_Number";
        dg_Number.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        dg_RemoveNumber.HeaderText = "";
        dg_RemoveNumber.Image = AccountingUi.Properties.Resources.crossed;
        dg_RemoveNumber.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
        dg_RemoveNumber.Name = "dg_RemoveNumber";
        dg_RemoveNumber.Width = 25;
        contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { mnuAddNewNumber });
        contextMenuStrip1.Name = "contextMenuStrip1";
        contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        contextMenuStrip1.Size = new System.Drawing.Size(173, 28);
        mnuAddNewNumber.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        mnuAddNewNumber.Name = "mnuAddNewNumber";
        mnuAddNewNumber.Size = new System.Drawing.Size(172, 24);
        mnuAddNewNumber.Text = "افزودن شماره جدید";
        mnuAddNewNumber.Click += new System.EventHandler(mnuAddNewNumber_Click);
        UcName_Family1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        UcName_Family1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        UcName_Family1.ContextGuid = null;
        UcName_Family1.Location = new System.Drawing.Point(30, 298);
        UcName_Family1.Margin = new System.Windows.Forms.Padding(9, 22, 9, 22);
        UcName_Family1.Name = "UcName_Family1";
        UcName_Family1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        UcName_Family1.Size = new System.Drawing.Size(465, 158);
        UcName_Family1.TabIndex = 218;
        UcName_Family1.Visible = false;
        Label5.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        Label5.AutoSize = true;
        Label5.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        Label5.Location = new System.Drawing.Point(212, 47);
        Label5.Name = "Label5";
        Label5.Size = new System.Drawing.Size(42, 18);
        Label5.TabIndex = 75;
        Label5.Text = "عنوان :";
        Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        txt_name.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        txt_name.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        txt_name.Location = new System.Drawing.Point(279, 80);
        txt_name.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        txt_name.Name = "txt_name";
        txt_name.Size = new System.Drawing.Size(168, 26);
        txt_name.TabIndex = 4;
        txt_name.TextChanged += new System.EventHandler(txt_name_TextChanged);
        txt_name.Enter += new System.EventHandler(txt_name_Enter);
        txt_name.Leave += new System.EventHandler(txt_name_Leave);
        TXTFamily.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        TXTFamily.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        TXTFamily.Location = new System.Drawing.Point(30, 80);
        TXTFamily.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        TXTFamily.Name = "TXTFamily";
        TXTFamily.Size = new System.Drawing.Size(157, 26);
        TXTFamily.TabIndex = 5;
        TXTFamily.TextChanged += new System.EventHandler(TXTFamily_TextChanged);
        TXTFamily.Enter += new System.EventHandler(txt_name_Enter);
        TXTFamily.Leave += new System.EventHandler(txt_name_Leave);
        VCustomersVSBindingSource.DataSource = typeof(EntityCache.Business.CusCompactBusiness);
        txt_desciption.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        txt_desciption.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        txt_desciption.Location = new System.Drawing.Point(30, 183);
        txt_desciption.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        txt_desciption.Multiline = true;
        txt_desciption.Name = "txt_desciption";
        txt_desciption.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        txt_desciption.Size = new System.Drawing.Size(417, 105);
        txt_desciption.TabIndex = 10;
        lblDesc.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        lblDesc.AutoSize = true;
        lblDesc.BackColor = System.Drawing.Color.Transparent;
        lblDesc.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
        lblDesc.Location = new System.Drawing.Point(453, 186);
        lblDesc.Name = "lblDesc";
        lblDesc.Size = new System.Drawing.Size(62, 18);
        lblDesc.TabIndex = 228;
        lblDesc.Text = "توضیحات :";
        lblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ((Control)this).ClientSize = new System.Drawing.Size(539, 531);
        ((Control)this).Controls.Add((System.Windows.Forms.Control)btn_sabt);
        ((Control)this).Controls.Add((System.Windows.Forms.Control)btn_cancel);
        ((Control)this).Controls.Add((System.Windows.Forms.Control)pnlPublicInfo);
        ((Control)this).Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        base.KeyPreview = true;
        base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ((Form)this).MaximizeBox = false;
        ((Form)this).MinimizeBox = false;
        ((Form)this).Name = "frmCustomerQuick";
        ((Control)this).RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ((Form)this).StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        ((Control)this).Text = "افزودن شخص جدید";
        ((Form)this).FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmCustomerQuick_FormClosed);
        ((Form)this).Load += new System.EventHandler(frmCustomerQuick_Load);
        ((Control)this).KeyDown += new System.Windows.Forms.KeyEventHandler(frmCustomerQuick_KeyDown);
        ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).EndInit();
        ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)CustomersTitleBindingSource).EndInit();
        ((Control)pnlPublicInfo).ResumeLayout(performLayout: false);
        ((Control)pnlPublicInfo).PerformLayout();
        ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
        contextMenuStrip1.ResumeLayout(performLayout: false);
        ((System.ComponentModel.ISupportInitialize)VCustomersVSBindingSource).EndInit();
        ((Control)this).ResumeLayout(performLayout: false);
    }
}
