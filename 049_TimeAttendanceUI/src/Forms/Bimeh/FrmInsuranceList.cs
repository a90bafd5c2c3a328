/*
 * Shows insurance rows for a set of persons and a date range, and lets the user print them or
 * export them as text files. The constructor stores the dates and person IDs and enables the two
 * buttons from the user's access level. The Load handler then runs LoadDataAsync, which fills
 * _insuranceList with one Insurance per Fish record whose PayTaminGov is positive and binds that
 * list to the grid. Print and export both pass IsValidObjects before doing anything. Load and
 * export share _loadDataToken: each one cancels the previous source before creating its own, and
 * Dispose cancels it.
 */
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.ValidatorAttribute.Insurance;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.View.Salary;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.Salary.Forms;
using Serilog;

namespace TimeAttendanceUI.Forms.Bimeh;

public partial class FrmInsuranceList : BaseForm
{
    /// <summary>
    /// True once this form's Dispose has run or once the base reports disposal. The local flag is
    /// set before base.Dispose, so it already reads true while disposal is still in progress.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    private readonly List<short> _selecteUsers;
    /// <summary>
    /// The only data source for the grid, printing and export; LoadDataAsync fills it. It is
    /// readonly, so the binding always points at this same list.
    /// </summary>
    private readonly List<Insurance> _insuranceList = new();
    private readonly DateTime _dateM1;
    private readonly DateTime _dateM2;
    private bool _isDisposed;
    private CancellationTokenSource? _loadDataToken;
    /// <summary>
    /// Applied to the grid and passed on to FrmFishHoghogh when a row is opened.
    /// </summary>
    private Font _font;
    private List<int> personIDList;

    /// <summary>
    /// Any exception in the try block is logged and the form is still built; if the exception comes
    /// before the last assignment, personIDList stays null when Load runs.
    /// </summary>
    public FrmInsuranceList(string contextGuid, List<int> personIDs, DateTime date1, DateTime date2, Font font) : base(contextGuid)
    {
        _font = font;
        InitializeComponent();

        try
        {
            DGrid.Focus();
            DGrid.Font = font;
            _dateM1 = date1;
            _dateM2 = date2;

            var user = UserAttendance.SelectedUser;

            var level = user.AccessLevelMerg;

            // The click handlers check Enabled again, so Ctrl+P, which goes through PerformClick,
            // cannot print when permission is off.
            BtnDiskette.Enabled = level.Insurance.PreparedDiskett;
            BtnPrint.Enabled = level.Insurance.InsurancePrint;
            personIDList = personIDs;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Exceptions are caught and logged here, so no partial binding happens: the grid is bound only
    /// if every fetch succeeds.
    /// </summary>
    private async Task LoadDataAsync(List<int> personIDs, CancellationToken token)
    {
        try
        {
            var lst = await Fish.GetAllForInsuranceAsync(ContextGuid, personIDs, _dateM1, _dateM2, _selecteUsers, token);

            if (lst is not null)
            {
                foreach (var fish in lst)
                {
                    var i = await Insurance.GetAsync(ContextGuid, fish, token);

                    // Records whose payment is zero or less are dropped. For example, three
                    // records with PayTaminGov 0, 1500 and 2000 give two grid rows.
                    if (i.PayTaminGov > 0)
                        _insuranceList.Add(await Insurance.GetAsync(ContextGuid, fish, token));
                }
            }

            // The list is assigned after the loop, so the grid binds once to the complete set of
            // rows.
            insuranceBindingSource.DataSource = _insuranceList;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Close is called before base.OnLoad, so the Load event, and with it data loading, never fires
    /// for users without this flag.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        try
        {
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportAmarPersonnel)
            {
                Close();
                return;
            }

            base.OnLoad(e);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Reads the hidden DGFishId cell of the current row. It returns 0 when the grid is empty or
    /// has no current row. It also returns 0, after logging, when the value is null or outside the
    /// short range, because then short.Parse throws.
    /// </summary>
    public short FishId
    {
        get
        {
            try
            {
                return DGrid.Rows.Count == 0 || DGrid.CurrentRow == null
                  ? (short)0
                  : short.Parse(DGrid [DGFishId.Index, DGrid.CurrentRow.Index].Value.ToString());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return 0;
        }
    }

    /// <summary>
    /// Finds the row by the current FishId. It returns a fresh Insurance instead of null when
    /// nothing matches.
    /// </summary>
    public Insurance SelectedInsurance
    {
        get
        {
            try
            {
                return _insuranceList.FirstOrDefault(q => q.FishId == FishId) ?? new Insurance(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return new Insurance(ContextGuid);
        }
    }

    /// <summary>
    /// Enter opens the current row's Fish record in FrmFishHoghogh, Escape closes the form with
    /// Cancel, Ctrl+P prints and F12 opens the calculator.
    /// </summary>
    private async void InsuranceList_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;

                    var fish = await Fish.GetAsync(ContextGuid, FishId);
                    var frmFish = new FrmFishHoghogh(ContextGuid, fish, _font, true);
                    await frmFish.ShowAsync(this);
                    frmFish.Dispose();
                    break;

                case Keys.Escape:
                    e.Handled = true;

                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;

                case Keys.P:
                    if (e.Control)
                        BtnPrint.PerformClick();
                    break;
                case Keys.F12:
                    e.Handled = true;
                    FrmCalc frm = new FrmCalc(ContextGuid);
                    await frm.ShowAsync(this);
                    frm.Dispose();

                    break;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private async void BtnPrint_Click(object sender, EventArgs e)
    {
        try
        {
            // Because of short-circuit order, IsValidObjects runs before the count test, so its
            // validation can run even when the list is empty.
            if (!BtnPrint.Enabled || !BtnPrint.Visible || !IsValidObjects() || _insuranceList?.Count <= 0) return;

            DGrid.Focus();

            if (_insuranceList is null) return;

            var dt = new List<object>();

            foreach (var ins in _insuranceList)
            {
                // Each row carries its own month label, so the print form receives flat anonymous
                // objects rather than Insurance instances.
                string monthName = ins.GetMonthYear();

                dt.Add(new
                {
                    MonthName = monthName,
                    ins.InsuranceNo,
                    ins.FullName,
                    ins.FatherName,
                    ins.CodeMelie,
                    ins.ShSh,
                    ins.PlaceIssue,
                    ins.BirthDate,
                    ins.Sexuality,
                    ins.StartWorkDate,
                    ins.EndWorkDate,
                    ins.WorkingDaysNo,
                    ins.SalaryOnDay,
                    ins.SalaryOnMonth,
                    ins.AdvantagesMonthly,
                    ins.TotalWagesMonthlyBenefits,
                    ins.UnemploymentInsurance,
                    ins.EmployerInsurance,
                    ins.PremiumInsured,
                    ins.PayTaminGov
                });
            }

            // The InsuranceList layout receives the anonymous rows. The dialog is awaited before
            // Dispose, so the form is released only after it closes.
            var frm = new FrmPrint(ContextGuid, EnumPrintShow.InsuranceList, dt);
            await frm.ShowAsync(this);
            frm.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private async void BtnDiskette_Click(object sender, EventArgs e)
    {
        // A progress marker that goes into the logged message, so a failure can be traced to the
        // step that threw.
        int line = 0;
        try
        {
            if (!BtnDiskette.Enabled || !BtnDiskette.Visible || !IsValidObjects() || _insuranceList?.Count <= 0) return;

            line = 1;
            using var fbd = new FolderBrowserDialog();
            line = 2;
            var result = fbd.ShowDialog(this);
            line = 3;
            if (result != DialogResult.OK || string.IsNullOrWhiteSpace(fbd.SelectedPath)) return;

            line = 4;
            // Cancels any load still running before export starts with its own token.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            // The first export produces a single text value, which is written with WriteAllText;
            // the second produces lines, which are written with WriteAllLines.
            var listMakeDisketteDskkar = await Insurance.MakeDisketteDskkarAsync(ContextGuid, _insuranceList, token);

            if (listMakeDisketteDskkar.HasError)
            {
                var frmError = new FrmShowErrorMessage(ContextGuid, listMakeDisketteDskkar, " [خطای ایجاد لیست بیمه کارگاه]");
                await frmError.ShowAsync(this);
                frmError.Close();
                return;
            }

            var dskWor = await Insurance.MakeDisketteDskworAsync(ContextGuid, _insuranceList);

            if (dskWor.HasError)
            {
                var frmError = new FrmShowErrorMessage(ContextGuid, dskWor, "[خطای ایجاد لیست بیمه کارکنان]");
                await frmError.ShowAsync(this);
                frmError.Close();
                return;
            }

            line = 7;
            // Both file names use the first row's year and month. For example, Year 1402 and Month
            // 5 give DSKKAR00-1402-05.txt.
            File.WriteAllText(fbd.SelectedPath + "\\DSKKAR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt", listMakeDisketteDskkar.value, Encoding.GetEncoding("windows-1256"));
            File.WriteAllLines(fbd.SelectedPath + "\\DSKWOR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt", dskWor.value, Encoding.GetEncoding("windows-1256"));

            line = 777;
            // Each exported file is passed with a second path under the same name prefixed
            // "Farsi-", so the folder ends up with four files.
            await Utility.CreateUnicodeFileDosFileAsync(ContextGuid, fbd.SelectedPath + "\\DSKKAR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt", fbd.SelectedPath + "\\Farsi-DSKKAR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt");
            await Utility.CreateUnicodeFileDosFileAsync(ContextGuid, fbd.SelectedPath + "\\DSKWOR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt", fbd.SelectedPath + "\\Farsi-DSKWOR00-" + _insuranceList[0].Year.ToString() + "-" + _insuranceList[0].Month.ToString("00") + ".txt");

            line = 8;

            Utility.MessageBoxShowByNotif(true, NotificationEnum.ItemSuccessfullyRegistered, "[تهیه دیسکت بیمه تامین اجتماعی با موفقیت انجام شد]");
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex, " the line no is " + line + " and _insuranceList?.Count: " + _insuranceList?.Count);
        }
    }

    /// <summary>
    /// Ignore, OK and Yes all mean continue; any other dialog result, such as Cancel or No, stops
    /// print and export.
    /// </summary>
    private bool IsValidObjects()
    {
        var result = InsuranceCheckValidation.CheckValidation(ContextGuid, _insuranceList, true);

        return result == DialogResult.Ignore || result == DialogResult.OK || result == DialogResult.Yes;
    }

    /// <summary>
    /// The flag makes a second call return at once. Cancelling the token lets a pending load or
    /// export observe cancellation before its source is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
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

    /// <summary>
    /// A fresh token for each load, so cancelling earlier work cannot stop this one.
    /// </summary>
    private async void FrmInsuranceList_Load(object sender, EventArgs e)
    {
        try
        {
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;

            await LoadDataAsync(personIDList, token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, string.Empty);
        }
    }
}
