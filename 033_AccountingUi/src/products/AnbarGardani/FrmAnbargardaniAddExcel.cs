/*
 * Lets the user pick an Excel file, shows its first sheet in a grid, and turns each grid row into
 * a stock-count detail item for the master record passed to the constructor. BTNSelectFile_Click
 * stores the chosen path and calls LoadSheets, which loads the depots and fills the grid.
 * BTNAdd_List_Click checks the column inputs, runs GetItemAsync row by row, keeps every result in
 * LstAnbargardani and merges their errors into one summary. Only when no row failed does the form
 * close with DialogResult.OK. The column text boxes take 1-based numbers, and the Col properties
 * turn them into 0-based grid indexes.
 */
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using FormCustom;
using PacketParser;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FrmAnbargardaniAddExcel : AccountingBaseForm
    {
        /// <summary>
        /// وضعیت نابودی شی
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Depots loaded by LoadSheets; GetItemAsync falls back to the first of them when the
        /// binding source has no current depot.
        /// </summary>
        private IEnumerable<DepotBusiness> _allDepots;
        /// <summary>
        /// Hides the base member with new, so only callers using this type see the extra flag set
        /// by Dispose.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public DateTime DateM { get; private set; }

        public List<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>> LstAnbargardani { get; private set; }
        public PrdAnbarGardaniBusiness Master { get; private set; }
        /// <summary>
        /// The user enters 1-based column numbers, so 1 is subtracted: "3" gives index 2, while
        /// empty or unparsable text parses to 0 and gives -1.
        /// </summary>
        public int ColPrdCode => (int)Utilities.ParseToShort(TXTCode.Text, 0) - 1;
        public int ColPrdName => (int)Utilities.ParseToShort(TXTName.Text, 0) - 1;
        /// <summary>
        /// Unlike the other Col properties, this is the combo's selected index, not a number typed
        /// by the user.
        /// </summary>
        public int ColDptName => COMAnbarName.SelectedIndex;
        public int ColRealAmount => (int)Utilities.ParseToInt(TXTRealAmount.Text, 0) - 1;
        public int ColKardexPrice => (int)Utilities.ParseToInt(TXTKardexPrice.Text, 0) - 1;

        /// <summary>
        /// async void, so callers cannot await it, and every exception is logged here instead of
        /// reaching the caller.
        /// </summary>
        private async void LoadSheets()
        {
            try
            {
                _allDepots = await DepotBusiness.GetAllAsync(ContextGuid, system);
                // Binds the depot list to the combo only when there is a real choice; with zero or
                // one depot the combo and its label are hidden.
                if (_allDepots.Count() > 1)
                {
                    bindListDip.DataSource = _allDepots?.ToSortableBindingList();
                }

                if (_allDepots.Count() <= 1)
                {
                    COMAnbarName.Visible = false;
                    LabelX4.Visible = false;
                }

                // Reads the path from TXTFile_Address, which BTNSelectFile_Click sets just before
                // calling this method.
                using (var stream = File.Open(TXTFile_Address.Text, FileMode.Open, FileAccess.Read))
                {
                    // Auto-detect format, supports:
                    //  - Binary Excel files (2.0-2003 format; *.xls)
                    //  - OpenXml Excel files (2007 format; *.xlsx, *.xlsb)
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        // UseHeaderRow makes the first sheet row the column names, so it is not
                        // loaded as a data row.
                        var conf = new ExcelDataSetConfiguration
                        {
                            ConfigureDataTable = (_) => new ExcelDataTableConfiguration
                            {
                                UseHeaderRow = true
                            }
                        };
                        var result = reader.AsDataSet(conf);
                        // Only the first sheet of the workbook is used.
                        var dt = result.Tables[0];
                        DGrid.DataSource = dt;
                        if (DGrid.Columns.Count > 0)
                        {
                            // Header text is replaced with 1-based positions, so the user can
                            // match grid columns to the numbers typed in the column boxes.
                            for (int i = 0; i <= DGrid.Columns.Count - 1; i++)
                            {
                                DGrid.Columns[i].HeaderText = $"{i + 1}";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds one detail item from grid row i, where i is the 0-based row index that also
        /// appears in the error texts. Missing data ends the method early through AddError, and
        /// exceptions are logged and returned through AddReturnedValue, so the method does not
        /// throw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>> GetItemAsync(int i, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>();
            try
            {
                // A blank code cell returns an error before any database lookup.
                string code = DGrid[ColPrdCode, i].Value.ToString();
                if (string.IsNullOrEmpty(code))
                    return ret.AddError(Utilities.GetTranslate($"کد کالا در ردیف({i}) خالی است."));
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, code, system);
                if ((product?.Guid ?? Guid.Empty) == Guid.Empty)
                    return ret.AddError(Utilities.GetTranslate($"کالای ردیف({i}) در سیستم یافت نشد ({code})"));
                // Takes the depot selected in the combo; when the binding source has no current
                // item, the first loaded depot is used instead.
                DepotBusiness dep = (DepotBusiness)bindListDip.Current;
                if (dep == null)
                {
                    if (_allDepots?.Any() == true)
                    {
                        dep = _allDepots.First();
                    }
                }
                if ((dep?.Guid ?? Guid.Empty) == Guid.Empty)
                    return ret.AddError(Utilities.GetTranslate($"انبار ردیف({i}) در سیستم یافت نشد"));
                // The latest kardex record up to the master's date gives the system quantity
                // (RemQT); Amount becomes 0 when none is found.
                var kardex = await KardexBusiness.GetLastRecordsByDateAsync(ContextGuid, DateM, product?.Guid, dep?.Guid, token, "", 1);

                // The price column is optional: an empty box gives index -1, so kardexPrice is 0.
                var kardexPrice = ColKardexPrice >= 0 ? Utilities.ParseToDecimal(DGrid[ColKardexPrice, i].Value.ToString()) : 0;

                ret.value = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, Master);
                ret.value.PrdGuid = product?.Guid ?? Guid.Empty;
                ret.value.DptGuid = dep?.Guid ?? Guid.Empty;
                ret.value.Amount = kardex?.FirstOrDefault()?.RemQT ?? 0;
                ret.value.QtRealAmount = Utilities.ParseToDecimal(DGrid[ColRealAmount, i].Value.ToString(), 0, 3);
                ret.value.PrdCode = product?.IdProduct ?? "";
                ret.value.PrdDepotName = dep?.Name ?? "";
                ret.value.PrdGroupName = product?.GroupName ?? "";
                ret.value.PrdName = product?.Name ?? "";
                ret.value.PrdVahedName = product?.VahedName ?? "";

                // Only a positive price from the sheet overrides UnitPrice; otherwise the value
                // set by GetFactory stays.
                if (kardexPrice > 0)
                {
                    ret.value.UnitPrice = kardexPrice;
                }

                code = null;
                product = null;
                dep = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The _isDisposed guard turns later calls into no-ops, including the one made from
        /// FormClosed.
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
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// DateM is copied from the master and later serves as the cut-off date for the kardex
        /// lookup.
        /// </summary>
        public FrmAnbargardaniAddExcel(string contextGuid, PrdAnbarGardaniBusiness master) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Master = master;
                this.DateM = Master.DateM;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The path is stored before LoadSheets runs because LoadSheets reads it from the text box.
        /// </summary>
        public void BTNSelectFile_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                var ofd = new OpenFileDialog()
                {
                    Multiselect = false
                };
                this.CheckVisibility();
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                TXTFile_Address.Text = ofd.FileName;
                LoadSheets();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// KeyPreview lets the form catch Escape even when a child control has focus, and Escape
        /// closes the form with Cancel.
        /// </summary>
        public void FRMAnbargardani_AddExcel_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Disables the button while rows are processed, so a second click returns at the Enabled
        /// check. Rows are awaited one after another. Any row error shows a summary and keeps the
        /// form open; otherwise the form closes with OK.
        /// </summary>
        public async void BTNAdd_List_Click(System.Object sender, System.EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                if (!BTNAdd_List.Enabled)
                    return;
                BTNAdd_List.Enabled = false;
                if (DGrid.RowCount == 0)
                {
                    this.ShowError(Utilities.GetTranslate("هیچ داده ای جهت ثبت وجود ندارد"), "خطا");
                    BTNAdd_List.Enabled = true;
                    return;
                }

                // Only the product code and real-amount column numbers are required; the price
                // column can be left empty.
                if (TXTCode.Text == "" || TXTRealAmount.Text == "")
                {
                    this.ShowError(Utilities.GetTranslate("کد کالا ، نام انبار و موجودی واقعی باید پر شوند"), "خطا");
                    BTNAdd_List.Enabled = true;
                    TXTCode.Focus();
                    return;
                }


                LstAnbargardani = new List<ReturnedSaveFuncInfoWithValue<PrdAnbarGardaniDetBusiness>>();

                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // Each result is added to the list whether it failed or not, and its errors
                    // are merged into ret.
                    var obj = await GetItemAsync(i);
                    ret.AddReturnedValue(obj);
                    {
                        LstAnbargardani.Add(obj);
                    }
                }

                BTNAdd_List.Enabled = true;
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, Utilities.GetTranslate("صدور برگه انبارگردانی از فایل اکسل"));
                    return;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BTNAdd_List.Enabled = true;
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Closing the form disposes it at once; the guard in Dispose keeps any later disposal from
        /// running again.
        /// </summary>
        private void FrmAnbargardaniAddExcel_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
