/*
 * Loads the first sheet of a chosen Excel file into a read-only grid and turns each row into an
 * inventory-count detail item. Choosing a file runs LoadSheets, which fetches the depots and fills
 * the grid; pressing the add button then calls GetItemAsync once per row. The user types column
 * numbers into the text boxes, and those boxes are reread on every call. Each row is matched to a
 * product, a depot and the latest kardex record up to DateM. The results collect in
 * LstAnbargardani, and the form closes with OK only when no row failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using ExcelDataReader;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Extensions;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FrmAnbargardaniAddExcel : AccountingBaseForm
    {
        private bool _isDisposed;
        private IEnumerable<DepotBusiness> _allDepots;
        #region Initial

        public List<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>> LstAnbargardani { get; private set; }
        /// <summary>
        /// Converts the 1-based column number the user types into a 0-based grid index, so a typed
        /// 3 becomes 2; with 0 as the parse fallback, blank text gives -1.
        /// </summary>
        public int ColPrdCode => Utilities.ParseToShort(TXTCode.Text , 0) - 1;
        public int ColPrdName => Utilities.ParseToShort(TXTName.Text, 0) - 1;
        public int ColDptName => COMAnbarName.SelectedIndex;
        public int ColRealAmount => Utilities.ParseToInt(TXTRealAmount.Text, 0) - 1;
        public int ColKardexPrice => Utilities.ParseToInt(TXTKardexPrice.Text, 0) - 1;
        
        /// <summary>
        /// Hides the base property so the form also reports disposed once Dispose has set
        /// _isDisposed, before base disposal finishes.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// The cutoff date handed to the kardex lookup for every row; set only by the constructor.
        /// </summary>
        public DateTime DateM { get; private set; }


        /// <summary>
        /// Runs as async void, so the caller does not wait and every failure, including a file that
        /// cannot be opened or read, ends in the catch and is logged. Depots are refetched each
        /// time a file is chosen.
        /// </summary>
        private async void LoadSheets()
        {
            try
            {

                _allDepots = await DepotBusiness.GetAllAsync(ContextGuid, system, true);

                // The depot combo is bound only when there are two or more depots. Otherwise it
                // and its label are hidden, and GetItemAsync falls back to the first depot.
                if (_allDepots.Count() > 1)
                    bindListDip.DataSource = _allDepots?.ToSortableBindingList();

                if (_allDepots.Count() <= 1)
                {
                    COMAnbarName.Visible = false;
                    LabelX4.Visible = false;
                }
                using (var stream = File.Open(TXTFile_Address.Text, FileMode.Open, FileAccess.Read))
                {
                    // Auto-detect format, supports:
                    //  - Binary Excel files (2.0-2003 format; *.xls)
                    //  - OpenXml Excel files (2007 format; *.xlsx, *.xlsb)
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        var conf = new ExcelDataSetConfiguration
                        {
                            ConfigureDataTable = _ => new ExcelDataTableConfiguration
                            {
                                UseHeaderRow = true // To set First Row As Column Names    
                            }
                        };
                        // UseHeaderRow makes the sheet's first row the column names, so it never
                        // becomes a data row; only the first sheet is shown.
                        var ds = reader.AsDataSet(conf);
                        var dt = ds.Tables[0];
                        DGrid.DataSource = dt;
                        // Header texts are replaced by 1-based positions so they match the numbers
                        // the user types into the column boxes.
                        if (DGrid.Columns.Count > 0)
                        {
                            for (var i = 0; i <= DGrid.Columns.Count - 1; i++)
                                DGrid.Columns[i].HeaderText = $@"{i + 1}";

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Reports each row problem as an error inside the returned result instead of throwing. The
        /// row number in messages is the 0-based grid index i.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>> GetItemAsync(int i, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>();
            try
            {
                // A null cell or a column index of -1 throws here; the catch below turns that into
                // an error result for this row.
                var code = DGrid[ColPrdCode, i].Value.ToString();
                if (string.IsNullOrEmpty(code))
                    return ret.AddError(Utilities.GetTranslate($@"کد کالا در ردیف({i}) خالی است."));
                var prd = await ProductCompactBusiness.GetAsync(ContextGuid, code, EnSystem.Accounting);
                if ((prd?.Guid ?? Guid.Empty) == Guid.Empty)
                    return ret.AddError(Utilities.GetTranslate($@"کالای ردیف({i}) در سیستم یافت نشد"));

                // The depot is the binding source's current item and is the same for every row; it
                // is not read from a grid column.
                var dpt = (DepotBusiness)bindListDip.Current;
                if (dpt == null && _allDepots != null && _allDepots.Any())
                    dpt = _allDepots.First();

                if ((dpt?.Guid ?? Guid.Empty) == Guid.Empty)
                    return ret.AddError(Utilities.GetTranslate($@"انبار ردیف({i}) در سیستم یافت نشد"));

                // The system amount is RemQT of the first returned kardex record, or 0 when there
                // is none.
                var kardexs = await KardexBusiness.GetLastRecordsByDateAsync(ContextGuid, DateM, prd?.Guid, dpt?.Guid, token);
                // The price column, when given, is read for every row, but a parsed value of zero or less
                // leaves UnitPrice at its default; only a positive price overrides it.
                var kardexPrice = ColKardexPrice < 0 ? 0m : Utilities.ParseToDecimal( DGrid[ColKardexPrice, i].Value.ToString());

                ret.value = new PrdAnbarGardaniDetBusiness(ContextGuid)
                {
                    PrdGuid = prd?.Guid ?? Guid.Empty,
                    Amount = kardexs?.FirstOrDefault()?.RemQT ?? 0,
                    QtRealAmount = Utilities.ParseToDecimal(DGrid[ColRealAmount, i].Value.ToString(), 0, 3),
                    DptGuid= dpt?.Guid ?? Guid.Empty,
                    PrdCode = prd?.IdProduct ?? "",
                    PrdDepotName = dpt?.Name ?? "" ,
                    PrdGroupName = prd?.GroupName ?? "",
                    PrdName = prd?.Name ?? "",
                    PrdVahedName = prd?.VahedName ?? "",
                };

                if (kardexPrice > 0)
                    ret.value.UnitPrice = kardexPrice;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception is folded into the result so the caller's HasError check sees this
                // row as failed.
                return ret.AddReturnedValue(e);
            }

            return ret;
        }


        #endregion

        #region Tools & Utilities

        /// <summary>
        /// The _isDisposed guard lets the body run once, even though FormClosed calls Dispose(true)
        /// and the framework may dispose the form again later.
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

        #region Constructor

        /// <summary>
        /// The date is stored for the kardex lookups; a failure in InitializeComponent is logged
        /// and the form is still constructed.
        /// </summary>
        public FrmAnbargardaniAddExcel(string contextGuid, DateTime date) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                DateM=date;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #endregion 

        #region Events
        public void BTNSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                var file = new OpenFileDialog {Multiselect = false};

                FormCustom.Utilities.CheckVisibility(this);
                
                if (file.ShowDialog(this) != DialogResult.OK)
                    return;

                TXTFile_Address.Text = file.FileName;
                // Not awaited, so the grid fills after this handler has already returned.
                LoadSheets();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void FRMAnbargardani_AddExcel_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The button is disabled while rows are processed, because awaits let the user click again
        /// mid-run, and it is re-enabled on every exit path. Rows are handled one at a time in grid
        /// order.
        /// </summary>
        public async void BTNAdd_List_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                if (!BTNAdd_List.Enabled) return;
                BTNAdd_List.Enabled = false;
                if (DGrid.RowCount == 0)
                {
                    this.ShowError(Utilities.GetTranslate("هیچ داده ای جهت ثبت وجود ندارد"), "خطا");
                    BTNAdd_List.Enabled = true;
                    return;
                }

                if (TXTCode.Text == "" || TXTRealAmount.Text == "")
                {
                    this.ShowError(Utilities.GetTranslate("کد کالا ، نام انبار و موجودی واقعی باید پر شوند"), "خطا");
                    BTNAdd_List.Enabled = true;
                    TXTCode.Focus();
                    return;
                }

                // Rebuilt on each attempt, so a retry after errors does not duplicate items;
                // failed rows are kept in the list alongside good ones.
                LstAnbargardani = new List<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>>();
                for (var i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    var val = await GetItemAsync(i);
                    ret.AddReturnedValue(val);
                    LstAnbargardani.Add(val);
                }

                BTNAdd_List.Enabled = true;

                // On any error the summary is shown and the form stays open, so the user can
                // correct the column numbers and try again.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, Utilities.GetTranslate("صدور برگه انبارگردانی از فایل اکسل") );
                    return;
                }

                // Closing with OK signals the caller that LstAnbargardani is complete and
                // error-free.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BTNAdd_List.Enabled = true;
                ret.AddReturnedValue(ex);
                Log.Error(ex , "");
            }
        }

        /// <summary>
        /// Disposes immediately on close; the guard in Dispose absorbs any later second call.
        /// </summary>
        private void FrmAnbargardaniAddExcel_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion

    }
}
