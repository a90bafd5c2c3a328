/*
 * Lets the user choose a paper size and which rows of the supplied list to include, then builds a
 * report and opens it in the designer, previews it, prints it or exports it to a file. The
 * constructor stores the list, report type, optional document Guid and export file name, and SetUi
 * then adjusts the controls and shows row counts. The design, preview and print buttons and the
 * four export icons all call PrintAsync. PrintAsync reads Paper and GetList at click time and
 * fills the report with row data, a reference id or account variables, depending on ReportType. On
 * success it closes the form with DialogResult.OK, and closing the form runs the guarded Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using PrintV6;
using Stimulsoft.Report;
using EntityCache.Business.Global;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Report
{
    public partial class frmOptionalPrint : FormCustom.AccountingBaseForm
    {
        #region Varialbe && Objects

        #region Varialbe

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once; IsDisposed also reads
        /// it.
        /// </summary>
        private bool _isDisposed;

        #endregion Varialbe

        #region Objects

        /// <summary>
        /// Source rows, which may be null; a null list gives zero counts in SetUi, and GetList then
        /// returns null.
        /// </summary>
        private IEnumerable<IHasIsChecked> _list;

        #endregion Objects

        #endregion Varialbe && Object

        #region Property

        /// <summary>
        /// A4 is the default; A5 or 8cm override it only when checked, so selecting 8cm yields
        /// Thermal.
        /// </summary>
        public ENPrintType Paper
        {
            get
            {
                var res = ENPrintType.A4;

                if (RBtnA5.Checked)
                    res = ENPrintType.A5;
                else if (RBtn8cm.Checked)
                    res = ENPrintType.Thermal;

                return res;
            }
        }

        /// <summary>
        /// Where is deferred, so IsChecked is read when PrintAsync enumerates the result, not when
        /// this getter runs. If "all" is checked or the getter throws, the whole list is returned.
        /// </summary>
        private IEnumerable<IHasIsChecked> GetList
        {
            get
            {
                try
                {
                    if (rbtnPrintSelected.Checked)
                        return _list?.Where(q => q.IsChecked);

                    if (rbtnPrintNotSelected.Checked)
                        return _list?.Where(q => !q.IsChecked);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                return _list;
            }
        }

        /// <summary>
        /// اگر این مقدار داده شود در چاپ از این، گیوید سند به عنوان شرط استفاده میشود
        /// </summary>
        public Guid? SanadGuid { get; private set; } = null;

        /// <summary>
        /// Decides which branches run in SetUi and in PrintAsync.
        /// </summary>
        public StiType ReportType { get; private set; }

        /// <summary>
        /// شماره رفرنس چاپ که در زمان چاپ دسته ای ارسال میشود
        /// </summary>
        public int RefrencedId { get; private set; }

        /// <summary>
        /// If empty at export time, PrintAsync replaces it with a new Guid string.
        /// </summary>
        public string ExportFileName { get; private set; }

        #region بدنه اصلی فرم

        /// <summary>
        /// True once the base form reports disposed or once this class's Dispose has run.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion بدنه اصلی فرم

        #endregion Property

        #region Method

        #region Class

        /// <summary>
        /// When handleListPrint is false the selection panel is disabled, so the "all" option that
        /// SetUi checks stays in force and the full list is printed.
        /// </summary>
        public frmOptionalPrint(
            string contextGuid,
            StiType reportType,
            IEnumerable<IHasIsChecked> list,
            string exportFileName,
            Guid? sanadGuid = null,
            bool handleListPrint = true)
            : base(contextGuid)
        {
            try
            {
                // Must run first, because the assignments below use panelEx3 and SetUi uses the
                // other controls.
                InitializeComponent();

                #region Variable

                _list = list;
                ReportType = reportType;
                SanadGuid = sanadGuid;
                panelEx3.Enabled = handleListPrint;
                ExportFileName = exportFileName;

                #endregion Variable

                SetUi();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Class

        #region Dispose

        /// <summary>
        /// Safe to call more than once: FormClosed already calls it, so a later dispose by the
        /// caller returns early because of the flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Dispose

        #region Private

        private void SetUi()
        {
            try
            {
                // Sanad reports cannot use the 8cm paper option.
                switch (ReportType)
                {
                    case StiType.SanadLarge:
                    case StiType.SanadSmall:
                        RBtn8cm.Enabled = false;
                        break;
                    default: break;
                }

                rbtnPrintAll.Checked = true;

                // A null list gives zero for all three counts. For example, with 5 rows of which 2
                // are checked, the labels show 2, 3 and 5.
                var checkedListCount = _list?.Count(q => q.IsChecked) ?? 0;
                var uncheckedListCount = _list?.Count(q => !q.IsChecked) ?? 0;
                var AllCount = _list?.Count() ?? 0;
                rbtnPrintSelected.Text =
                    $"{GetTranslate("چاپ داده های انتخاب شده ")}" +
                    $" -{GetTranslate($"{checkedListCount}")} " +
                    $"{GetTranslate(" مورد")}";

                rbtnPrintNotSelected.Text =
                    $"{GetTranslate("چاپ داده های انتخاب نشده")}" +
                    $"-{GetTranslate($"{uncheckedListCount}")} " +
                    $"{GetTranslate("مورد")}";

                rbtnPrintAll.Text =
                    $"{GetTranslate("چاپ همه داده ها")}" +
                    $"-{GetTranslate($"{AllCount}")}{GetTranslate("مورد")}";

                // Tooltips name the export format behind each icon.
                ToolTip toolTip1 = new ToolTip();
                toolTip1.SetToolTip(this.picJpeg, GetTranslate("خروجی تصویر"));
                toolTip1.SetToolTip(this.picPdf, GetTranslate("خروجی PDF"));
                toolTip1.SetToolTip(this.picXlsx, GetTranslate("خروجی اکسل"));
                toolTip1.SetToolTip(this.picCsv, GetTranslate("خروجی CSV"));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// آماده سازی و چاپ
        /// </summary>
        private async Task PrintAsync(EnPrintMode mode, StiExportFormat? format = null)
        {
            try
            {
                // A new report object is built on every call, using the paper size selected at
                // that moment.
                var cls = await ReportGenerator.GetFactoryAsync(ContextGuid, ReportType, Paper);
                cls.ListData = new List<object>();

                // Only a non-empty Guid is applied; otherwise the report keeps its own default.
                if (SanadGuid != null && SanadGuid != Guid.Empty)
                    cls.SanadGuid = (Guid)SanadGuid;

                var list = GetList;
                // DailyMali rows are left out of ListData; that report receives them through the
                // reference id set below.
                if (list != null && list.Any() && ReportType != StiType.DailyMali)
                {
                    foreach (var sanadDetailModel in list)
                        cls.ListData.Add(sanadDetailModel);
                }

                // For these two types, the row Guids are saved and the returned id is passed as
                // RefrenceId. With an empty list the previous RefrencedId is used, which is 0 on
                // first use.
                switch (ReportType)
                {
                    case StiType.AccountingGroup:
                    case StiType.DailyMali:
                        {
                            if (list != null && list.Any())
                            {
                                var res = await StimulQueryBusiness.SaveAsync(ContextGuid,
                                    list.Select(p => p.Guid));

                                // On a save error the details are shown and the method returns,
                                // leaving the form open.
                                if (res.HasError)
                                {
                                    await this.ShowReturnedSavedFuncInfoAsync(res, memberName: nameof(PrintAsync));
                                    return;
                                }

                                RefrencedId = res.value;
                            }

                            cls.RefrenceId = RefrencedId;
                        }
                        break;

                    case StiType.SanadLarge:
                    case StiType.SanadSmall:
                        {
                            // Gets the account sum for SanadGuid, or for Guid.Empty when no
                            // document was given.
                            var acc = await EntityCache.Business.Accounting.Coding.AccountBusiness.GetAccountSumAsync(
                                ContextGuid,
                                null,
                                SanadGuid ?? Guid.Empty);

                            // Account holds the absolute value formatted with N0, and Tashkhis
                            // holds بس for a positive sum and بد otherwise, zero included. For
                            // example, -1500 gives 1500 with بد.
                            cls.DictionaryVariable = new Dictionary<string, string>
                            {
                                {
                                    "Account",
                                    NpToString(Math.Abs(acc), "N0")
                                },
                                {
                                    "Tashkhis",
                                    acc > 0
                                        ? GetTranslate("بس")
                                        : GetTranslate("بد")
                                }
                            };
                        }
                        break;

                    default: break;
                }

                // A null format means mode decides the action; when a format is given the file is
                // exported and mode is ignored.
                if (format == null)
                {
                    switch (mode)
                    {
                        case EnPrintMode.Design:
                            await cls.DesignAsync();
                            break;

                        case EnPrintMode.Preview:
                            await cls.PrintPreviewAsync(this);
                            break;

                        case EnPrintMode.Print:
                            await cls.Print2PrinterAsync(this);
                            break;

                        // Thrown here, then caught and logged below, so the form stays open.
                        default: throw new ArgumentOutOfRangeException(nameof(mode));
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(ExportFileName))
                        ExportFileName = Guid.NewGuid().ToString();

                    await cls.ExportReportAsync(this, ExportFileName, false, (StiExportFormat)format);
                }

                // Reached only on success; any exception skips the close and is logged.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Private

        #endregion Method

        #region Event Handler

        /// <summary>
        /// Closing the form disposes it, so the instance cannot be shown again.
        /// </summary>
        private void frmOptionalPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// The handler is async void; PrintAsync logs its own exceptions, so none reach the message
        /// loop from here.
        /// </summary>
        private async void btnDesign_OnClick(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Design);
        }

        private async void btnPrintPreview_OnClick(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Preview);
        }

        private async void btnPrint_OnClick(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Print);
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmOptionalPrint_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape goes through the cancel button, so it sets DialogResult.Cancel the same
                // way a click would.
                if (e.KeyCode == Keys.Escape)
                    btnCancel.PerformClick();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The export icons pass Print only because a mode is required; the non-null format sends
        /// PrintAsync down the export path.
        /// </summary>
        private async void picJpeg_Click(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Print, StiExportFormat.Image);
        }

        private async void picPdf_Click(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Print, StiExportFormat.Pdf);
        }

        private async void picXlsx_Click(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Print, StiExportFormat.Excel);
        }

        private async void picCsv_Click(object sender, EventArgs e)
        {
            await PrintAsync(EnPrintMode.Print, StiExportFormat.Csv);
        }
        #endregion Event Handler
    }
}
