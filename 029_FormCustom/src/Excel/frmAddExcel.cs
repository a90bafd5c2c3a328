/*
 * Lets the user pick an Excel workbook, choose one of its sheets, preview its rows in a grid, and
 * map sheet columns to the fields of an IExcellMaster through a right-click menu. Choosing a file
 * reads every sheet into a DataTable collection. Choosing a sheet turns each row into an
 * ExcellRecord made of ExcellRecordField values, stores them in dal.Records, and shows the first
 * 50 in the grid; scrolling adds more. The column mapping lives in each field's RowIndex: 0 means
 * unmapped, and any other value is a 1-based grid column. Both the header text and what each field
 * writes into its record are derived from that RowIndex.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ExcelDataReader;
using SmartAssembly.Attributes;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using DataTable = System.Data.DataTable;

namespace FormCustom.Excel
{
    public class frmAddExcel : FormCustom.Cache.CacheBaseForm
    {
        #region properties

        /// <summary>
        /// Set by Dispose so that later calls return at once; the IsDisposed below also reports it.
        /// </summary>
        private bool _isDisposed;
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Every sheet of the last opened workbook, keyed by sheet name; sheet changes read from
        /// here without reopening the file.
        /// </summary>
        private System.Data.DataTableCollection _tableCollection;
        /// <summary>
        /// Holds the field list whose RowIndex values record the mapping, and the Records built
        /// from the current sheet; this form and every ExcellRecord and ExcellRecordField share it.
        /// </summary>
        private IExcellMaster dal;
        /// <summary>
        /// All rows of the current sheet; NextItems pages through it to decide how many rows a
        /// scroll may add.
        /// </summary>
        private List<object> _list;

        #endregion

        #region [- Controls -]

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.ComboBox cmbSheets;
        private System.Windows.Forms.Button btnSearchExcel;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.ContextMenuStrip CmItems;
        private System.Windows.Forms.Panel footerPanel;

        #endregion

        public frmAddExcel(string context, IExcellMaster master, UserControl footerControl = null) : base(context)
        {
            try
            {
                InitializeComponent();
                this.dal = master;
                // Without a footer the footer panel is hidden and the grid panel fills the form.
                if (footerControl == null)
                {
                    footerPanel.Visible = false;
                    panel2.Dock = DockStyle.Fill;
                }
                else footerPanel.Controls.Add(footerControl);

                // Started on the thread pool and not awaited, so the constructor does not wait on
                // it.
                var ttt = Task.Run(LoadGroupsAsync);
                // The menu is built from dal.Filds, so dal must be assigned before this call.
                SetContextMenu();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Adds one menu item per entry of dal.Filds, in the same order. Mnu_Click finds a field by
        /// the index of its menu item, so the two lists must stay aligned.
        /// </summary>
        private void SetContextMenu()
        {
            try
            {
                CmItems.Items.Clear();
                foreach (var item in dal.Filds)
                {
                    var newItem = new ToolStripMenuItem
                    {
                        Text = item.PropertyName,
                        Name = item.PropertyEnName
                    };
                    newItem.Click += Mnu_Click;
                    CmItems.Items.Add(newItem);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Maps or unmaps the clicked field to the current grid column. colIndex is 1-based to
        /// match RowIndex: right-clicking grid column 2 gives colIndex 3, and a checked field then
        /// gets RowIndex 3.
        /// </summary>
        private void Mnu_Click(object sender, EventArgs e)
        {
            try                                                                                         
            {
                int colIndex = DGrid.CurrentCell.ColumnIndex + 1;
                var mnu = (ToolStripMenuItem)sender;
                // The check mark toggles even when no records are loaded; the mapping itself
                // changes only when records exist.
                mnu.Checked = !mnu.Checked;
                if (dal.Records != null && dal.Records.Any())
                {
                    if (mnu.Checked)
                    {
                        // Any field already mapped to this column is reset to 0, so each column
                        // keeps at most one field.
                        var rr = dal.Filds.Where(p => p.RowIndex == colIndex);
                        if (rr != null && rr.Any())
                            foreach (var item in rr)
                            {
                                item.RowIndex = 0;
                            }

                        // The field is picked from Filds by the position of the clicked menu
                        // item.
                        dal.Filds[CmItems.Items.IndexOf(mnu)].RowIndex = colIndex;
                        DGrid.Columns[colIndex - 1].DefaultCellStyle.BackColor = Color.Thistle;

                        // Passing colIndex lets the header of this column show the field name
                        // straight away.
                        ReDrawHeaders(colIndex);
                    }
                    else
                    {
                        dal.Filds[CmItems.Items.IndexOf(mnu)].RowIndex = 0;
                        DGrid.Columns[colIndex - 1].DefaultCellStyle.BackColor = Color.White;
                        ReDrawHeaders();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #region [- MASTER -]

        private async Task LoadGroupsAsync()
        {
        }

        #endregion

        #region [- Events -]

        private void btnSearchExcel_Click(object sender, EventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog { Multiselect = false };
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                txtPath.Text = openFileDialog.FileName;

                // Clearing and refilling the combo resets its selection, so setting index 0 fires
                // SelectedIndexChanged, which loads the first sheet.
                LoadSheets();
                if (cmbSheets.Items.Count > 0)

                    cmbSheets.SelectedIndex = 0;


            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void LoadSheets()
        {
            try
            {
                cmbSheets.Items.Clear();

                // If opening or reading fails, the error is logged and the sheet list stays empty.
                using var stream = File.Open(txtPath.Text, FileMode.Open, FileAccess.Read);
                // Auto-detect format, supports:
                //  - Binary Excel files (2.0-2003 format; *.xls)
                //  - OpenXml Excel files (2007 format; *.xlsx)
                using var reader = ExcelReaderFactory.CreateReader(stream);

                // UseHeaderRow makes each sheet's first row the column names, so it never appears
                // among the data rows.
                var result = reader.AsDataSet(new ExcelDataSetConfiguration
                {
                    ConfigureDataTable = _ => new ExcelDataTableConfiguration
                    {
                        UseHeaderRow = true
                    }
                });

                // DataSet - The result of each spreadsheet will be created in the result.Tables
                _tableCollection = result.Tables;

                foreach (DataTable dr in _tableCollection)
                {
                    cmbSheets.Items.Add(dr.TableName);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task LoadDataGridViewAsync(string sheetName)
        {
            try
            {
                await LoadDataToDalAsync(sheetName);
                BindDataToGrid();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Rebuilds dal.Records from the named sheet. Each field's Index equals its column position
        /// in the DataTable, and ExcellRecord.Headers uses the same position to read HeaderList.
        /// </summary>
        private async Task LoadDataToDalAsync(string sheetName)
        {
            try
            {
                var dt = _tableCollection[sheetName];
                _list = dt.AsEnumerable().ToList<object>();
                if (dt?.Rows?.Count > 0)
                {
                    var headers = dt.Columns.Cast<DataColumn>().Select(x =>
                        x.ColumnName).ToList();
                    // Previous records are replaced, not merged.
                    dal.Records = new List<ExcellRecord>();
                    foreach (DataRow dr in dt.Rows.Cast<DataRow>().ToArray())
                        if (dr != null)
                        {
                            int colIndex = 0;
                            var entity = new ExcellRecord(dal, headers);
                            foreach (DataColumn c in dt.Columns)
                            {
                                colIndex++;
                                if (colIndex >= dt.Columns.Count) continue;
                                var value = dr.ItemArray[colIndex].ToString();

                                entity.Fields = entity.Fields ?? new List<ExcellRecordField>();
                                var xx = new ExcellRecordField(dal, colIndex, entity);
                                // Awaited one field at a time, because each mapped field passes on
                                // the record's Value as the previous field left it.
                                await xx.SetValueAsync(value);
                                entity.Fields.Add(xx);
                            }

                            dal.Records.Add(entity);
                        }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Builds the header list from the first record only and, when the grid already has
        /// columns, writes the list into them in order. The grid is expected to have at least as
        /// many columns as there are headers. With no records, or a record without fields, the
        /// result carries an error instead.
        /// </summary>
        ReturnedSaveFuncInfoWithValue<List<string>> ReDrawHeaders(int? colIndex = null)
        {
            var rt = new ReturnedSaveFuncInfoWithValue<List<string>>();
            try
            {
                var headers = dal?.Records?.FirstOrDefault()?.Headers(colIndex);
                if (headers == null || !headers.Any())
                {
                    rt.AddError(EnSystem.SolratixSystem,"ستون ....");
                    return rt;
                }
                rt.value = headers;
                int colcount = 0;
                if (DGrid.Columns.Count > 0)
                    foreach (string s in headers)
                    {
                        DGrid.Columns[colcount].HeaderText = headers[colcount];
                        colcount++;
                    }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return rt;
        }
        /// <summary>
        /// Order matters: columns are cleared first, so the ReDrawHeaders call below only computes
        /// names, and the columns are then created from those names. Only the first 50 records are
        /// added here; DGrid_Scroll adds the rest.
        /// </summary>
        private void BindDataToGrid()
        {
            var retResult = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Columns.Clear();
                DGrid.Rows.Clear();
                var headers = ReDrawHeaders();
                // With no headers the grid is left empty.
                if (headers.HasError)
                {
                    retResult.AddReturnedValue(headers, ReturnedState.DataValidation);
                    return;
                }

                foreach (string header in headers.value)
                {
                    int idx = DGrid.Columns.Add(header, header);
                    DGrid.Columns[idx].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

                if (dal.Records != null && dal.Records.Count > 0)
                {
                    foreach (var entry in dal.Records.Take(50))
                    {
                        Object[] itemsRow =
                            entry.ItemsForBing2Grid.Select(p => (object)p).ToArray();
                        DGrid.Rows.Add(itemsRow);

                    }
                }

                DGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            }
            catch (Exception ex)
            {
                retResult.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }
            finally
            {
                _ = retResult.HasError;
            }
        }

        /// <summary>
        /// Changing the sheet discards the current records and grid contents and reloads them from
        /// _tableCollection.
        /// </summary>
        private async void cmbSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await LoadDataGridViewAsync(cmbSheets.Text);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnSave_Click(object sender, EventArgs e)
        {
        }

        private async void frmWebCus_AddExcel_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region [- Functions -]

        /// <summary>
        /// col is 1-based like RowIndex, and col 0 or less returns an empty string. For example,
        /// col 3 and row 0 read DGrid[2, 0]. An empty cell returns an empty string; any other value
        /// goes through FixString.
        /// </summary>
        string GetValue(int col, int row)
        {
            string result = "";
            try
            {
                if (col <= 0)
                    return result;
                col--;
                if (!String.IsNullOrEmpty(DGrid[col, row].Value?.ToString()))
                    result = DGrid[col, row].Value?.ToString().FixString();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return result;
        }

        #endregion

        #region [- Datagrid Events -]

        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Once the scroll position passes 70% of the current row count, up to 100 more records,
        /// as many as _list has left, are appended. For example, with 50 rows, NewValue 36 gives
        /// 72, so rows are added.
        /// </summary>
        private void DGrid_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (DGrid.RowCount <= 0)
                    return;
                int max_rows_added = 0;

                // Integer division: NewValue 35 with 50 rows gives 70, which is not above 70, so
                // nothing is added.
                if ((100 * e.NewValue) / DGrid.RowCount > 70)
                {
                    List<object> list = NextItems(DGrid.RowCount, 100);
                    foreach (var listItem in list)
                    {
                        // Each new row comes from dal.Records at the current row count; the list
                        // only sets how many rows are added.
                        DGrid.Rows.Add(dal.Records.ElementAt(DGrid.RowCount).ItemsForBing2Grid.Select(p => (object)p).ToArray());
                        max_rows_added++;
                    }
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Clamps count to the rows left. With 120 rows, start 50 and count 100 give GetRange(50,
        /// 70). If GetRange throws, the error is logged and null is returned.
        /// </summary>
        public List<object> NextItems(int start, int count)
        {
            try
            {
                if (start + count > _list.Count)
                    return _list.GetRange(start, (_list.Count - start));
                else
                    return _list.GetRange(start, count);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        private void DGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Moves the current cell under the mouse before the context menu opens, so that
                // Mnu_Click reads the column that was right-clicked.
                if (e.Button == MouseButtons.Right)
                {
                    var hti = DGrid.HitTest(e.X, e.Y);
                    DGrid.CurrentCell = DGrid.Rows[hti.RowIndex].Cells[hti.ColumnIndex];
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region [- Form Events -]

        /// <summary>
        /// The _isDisposed guard makes repeated calls, such as the one from FormClosed followed by
        /// another, do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed) return;
                this._isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmAddExcel_Load(object sender, EventArgs e)
        {

        }

        private void frmAddExcel_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.footerPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.CmItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmbSheets = new System.Windows.Forms.ComboBox();
            this.btnSearchExcel = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panel1.Controls.Add(this.footerPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 561);
            this.panel1.TabIndex = 0;
            // 
            // footerPanel
            // 
            this.footerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.footerPanel.Location = new System.Drawing.Point(6, 387);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(773, 171);
            this.footerPanel.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.DGrid);
            this.panel2.Controls.Add(this.cmbSheets);
            this.panel2.Controls.Add(this.btnSearchExcel);
            this.panel2.Controls.Add(this.txtPath);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(773, 375);
            this.panel2.TabIndex = 0;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.ContextMenuStrip = this.CmItems;
            this.DGrid.Location = new System.Drawing.Point(22, 35);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.ShowCellErrors = false;
            this.DGrid.ShowRowErrors = false;
            this.DGrid.Size = new System.Drawing.Size(740, 323);
            this.DGrid.TabIndex = 4;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGrid_Scroll);
            this.DGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDown);
            // 
            // CmItems
            // 
            this.CmItems.Name = "CmItems";
            this.CmItems.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CmItems.Size = new System.Drawing.Size(61, 4);
            // 
            // cmbSheets
            // 
            this.cmbSheets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSheets.FormattingEnabled = true;
            this.cmbSheets.Location = new System.Drawing.Point(22, 8);
            this.cmbSheets.Name = "cmbSheets";
            this.cmbSheets.Size = new System.Drawing.Size(225, 21);
            this.cmbSheets.TabIndex = 1;
            this.cmbSheets.SelectedIndexChanged += new System.EventHandler(this.cmbSheets_SelectedIndexChanged);
            // 
            // btnSearchExcel
            // 
            this.btnSearchExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSearchExcel.Location = new System.Drawing.Point(253, 8);
            this.btnSearchExcel.Name = "btnSearchExcel";
            this.btnSearchExcel.Size = new System.Drawing.Size(30, 21);
            this.btnSearchExcel.TabIndex = 0;
            this.btnSearchExcel.Text = "...";
            this.btnSearchExcel.UseVisualStyleBackColor = true;
            this.btnSearchExcel.Click += new System.EventHandler(this.btnSearchExcel_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Enabled = false;
            this.txtPath.Location = new System.Drawing.Point(289, 8);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(381, 21);
            this.txtPath.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(676, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "آدرس فایل اکسل:";
            // 
            // frmAddExcel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.Name = "frmAddExcel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "افزودن گروهی اشخاص از فایل Excel";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAddExcel_FormClosed);
            this.Load += new System.EventHandler(this.frmAddExcel_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWebCus_AddExcel_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// One sheet row: the column names, one ExcellRecordField per column, and a Value object that
    /// the mapped fields build up.
    /// </summary>
    public class ExcellRecord
    {
        public List<ExcellRecordField> Fields { get; set; } = new List<ExcellRecordField>();

        public ExcellRecord(IExcellMaster dal,List<string>lstHeaders)
        {
            this.Dal = dal;
            HeaderList = lstHeaders;
        }

        public List<string> HeaderList { get; set; }

        /// <summary>
        /// A null field value becomes an empty string, so the grid row always has one cell per
        /// field.
        /// </summary>
        public List<string> ItemsForBing2Grid => Fields?.Select(p => p?.value ?? "")?.ToList();
        /// <summary>
        /// For field position n (starting at 1), uses the PropertyName of the field whose RowIndex
        /// is n. If there is none, or its name is empty, it uses HeaderList[n]. When colIndex
        /// equals n and a mapped field exists, that field's name is used directly.
        /// </summary>
        public List<string> Headers(int? colIndex = null)
        {
            var result = new List<string>();
            try
            {
                int index = 0;
                if (Fields != null && Fields.Any())
                {
                    foreach (var er in Fields)
                    {
                        index++;
                        var p = Dal?.Filds?.FirstOrDefault(p => p?.RowIndex == index);
                        if(p!=null && colIndex!=null &&  index == colIndex.Value)
                        {
                            result.Add(p.PropertyName);
                            continue;
                        }

                        if (string.IsNullOrEmpty(p?.PropertyName))
                            result.Add(HeaderList[index]??"");
                        else result.Add(p.PropertyName);
                    }
                }
           }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }

        public IExcellMaster Dal { get; private set; }
        /// <summary>
        /// Built up field by field through IExcelProperty.SetValueAsync during loading.
        /// </summary>
        public object Value { get; internal set; }
    }

    public class ExcellRecordField
    {
        public ExcellRecord Record { get; set; }

        public ExcellRecordField(IExcellMaster dal, int index, ExcellRecord record)
        {
            try
            {
                this.Dal = dal;
                Index = index;
                Record = record;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public IExcellMaster Dal { get; private set; }
        public int Index { get; private set; }

        /// <summary>
        /// Looked up again on every read, so it follows the current RowIndex mapping.
        /// </summary>
        public IExcelProperty Property => Dal?.Filds?.FirstOrDefault(p => p.RowIndex == Index);

        private string value1;
        public string value => value1;
        /// <summary>
        /// Skips unchanged values. When a property is mapped to this column, it hands the record's
        /// current Value and the new text to that property and stores the result back on the
        /// record. Mnu_Click changes RowIndex without calling this again, so Value reflects the
        /// mapping in place when the sheet was loaded.
        /// </summary>
        public async Task SetValueAsync(string value)
        {
            try
            {
                if (value1 == value)
                    return;
                value1 = value;
                if (Property != null)
                    Record.Value = await Property?.SetValueAsync(Record.Value, value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
