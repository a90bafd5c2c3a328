/*
 * A dialog that loads the first sheet of a spreadsheet into a read-only grid and lets the user
 * choose which grid columns hold the product id and the new price. On OK, each grid row is turned
 * into an EvaluationDetailModel in List while a progress form shows the current row index. When a
 * run ends without error, the dialog closes with DialogResult.OK, and the caller reads List from
 * there. Esc and F5 trigger Cancel and OK, and errors are passed to WebErrorLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ExcelDataReader;
using FormCustom;
using FormCustom.Excel;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Evaluation
{
    public class frmEvaluationExcell : AccountingBaseForm
    {
        #region Fields & Properties

        private bool _isDisposed;
        /// <summary>
        /// Reports true as soon as this form's own Dispose override has run, as well as when the
        /// base form reports it.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        private System.ComponentModel.IContainer components;
        private UcGroupBox ucGroupBox1;
        private UcButtons btnSelectFile;
        internal TextBox txtFileAddress;
        internal Label Lbl_Won;
        internal DataGridView DGrid;
        private FlowLayoutPanel fPanelContent;
        private FlowLayoutPanel flowLayoutPanel1;
        private UcExcellValue ucCode;
        private UcExcellValue ucPrice;
        private UcGroupBox ucGroupBox2_Panel1;
        private UcButtons btnOk;
        private UcButtons btnCancel;

        /// <summary>
        /// Holds the rows collected by the last OK run, and is read by the caller after the dialog
        /// returns OK.
        /// </summary>
        public List<EvaluationDetailModel> List { get; private set; }

        #endregion
        public frmEvaluationExcell(string contextGuid)
            : base(contextGuid)
        {
            try{
                InitializeComponent();
                // List is assigned only after InitializeComponent returns, so if that call throws,
                // the error is logged and List stays null.
                List = new List<EvaluationDetailModel>();
            }
            catch (Exception ex){
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmEvaluationExcell_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed guard in Dispose stops any
            // later dispose call from running the body again.
            Dispose(true);
        }

        private void btnSelectFile_OnClick(object sender, EventArgs e)
        {
            try
            {
                var ofd = new OpenFileDialog() { Multiselect = false };
                FormCustom.Utilities.CheckVisibility(this);
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtFileAddress.Text = ofd.FileName;
                    // LoadDataGridView logs its own failures, so the chosen path stays in the text
                    // box even when the grid was not refreshed.
                    LoadDataGridView(ofd.FileName);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void LoadDataGridView(string fileName)
        {
            try
            {
                using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    var reader = ExcelReaderFactory.CreateReader(stream);
                    // UseHeaderRow turns the sheet's first row into column names, so it never
                    // becomes a data row; only Tables[0], the first sheet, is shown.
                    var dataTable = reader.AsDataSet(new ExcelDataSetConfiguration
                    {
                        ConfigureDataTable = _ => new ExcelDataTableConfiguration { UseHeaderRow = true }
                    }).Tables[0];

                    DGrid.DataSource = dataTable;
                    if (DGrid.Columns.Count > 0)
                    {
                        // Replaces header text with 1-based positions, so a user picking columns
                        // sees numbers, e.g. the third column reads "3".
                        for (int i = 0; i <= DGrid.Columns.Count - 1; i++)
                        {
                            DGrid.Columns[i].HeaderText = $"{(i + 1)}";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Example: an id of "A12" with price 0 is
        /// skipped, while the same id with 15.5 adds one model. Rounding digits come from
        /// Cache.MultiLanguageConfig, or 0 when it is null.
        /// </summary>
        private Task SetItem(int i, CancellationToken token)
        {
            try
            {
                var productId = ExcellManager.GetValue(DGrid, ucCode.Value, i)?.FixString() ?? "";

                if (string.IsNullOrEmpty(productId)) return Task.CompletedTask;

                var newPrice = ExcellManager.GetDecimalValue(DGrid, ucPrice.Value, i);
                if (newPrice <= 0M) return Task.CompletedTask;
                List.Add(new EvaluationDetailModel(Cache.MultiLanguageConfig?.DigitForRound ?? (short)0)
                {
                    IdProduct = productId,
                    NewPrice = newPrice
                });

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Rethrows after logging, so btnOk_OnClick's catch records the error in res and
                // the remaining rows are not read.
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes Dispose idempotent, because both FormClosed and the framework can call it.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmEvaluationExcell_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Cancel leaves List out of use, since the caller sees DialogResult.Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// async void, so exceptions past the catch reach the UI thread. List is cleared before
        /// rows are collected on each run, so pressing OK again after an error starts from an
        /// empty list.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            // Stops a second run, e.g. via F5, while the button is still disabled by a run in
            // progress.
            if (!btnOk.Enabled) return;
            var res = new ReturnedSaveFuncInfo();
            frmProgress frm = null;
            try
            {
                // The progress maximum is the last row index, matching Level values 0 to
                // RowCount-1; 10 rows give 0 to 9.
                frm = new frmProgress(ContextGuid, DGrid.RowCount - 1);
                DGrid.Focus();
                btnOk.Enabled = false;

                // With no rows, an error is recorded and the method returns; finally still closes
                // the progress form and shows the error instead of closing the dialog.
                if (DGrid.RowCount == 0)
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("هیچ داده ای جهت ثبت وجود ندارد"));
                    return;
                }

                List.Clear();
                frm.Show(this);
                for (var i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // If the user closed the progress form mid-run, a new one is shown so that
                    // setting Level does not touch a disposed form.
                    if (frm.IsDisposed)
                    {
                        frm = new frmProgress(ContextGuid, DGrid.RowCount - 1);
                        frm.Show(this);
                    }

                    frm.Level = i;
                    await SetItem(i, CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                frm.Close();
                frm.Dispose();
                btnOk.Enabled = true;
                // On any error the dialog stays open with the message shown; otherwise it returns
                // OK so the caller can read List.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Builds the layout; the behaviour comes from the handlers wired here: the three buttons'
        /// OnClick, FormClosed and KeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.ucGroupBox1 = new UcGroupBox();
            this.btnSelectFile = new UcButtons();
            this.txtFileAddress = new TextBox();
            this.Lbl_Won = new Label();
            this.DGrid = new DataGridView();
            this.fPanelContent = new FlowLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.ucCode = new UcExcellValue();
            this.ucPrice = new UcExcellValue();
            this.ucGroupBox2_Panel1 = new UcGroupBox();
            this.btnOk = new UcButtons();
            this.btnCancel = new UcButtons();
            ((ISupportInitialize)(this.DGrid)).BeginInit();
            this.fPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(784, 561);
            this.ucGroupBox1.TabIndex = 2;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.BackColor = Color.Transparent;
            this.btnSelectFile.CornerType = EnButtonCornerType.Square;
            this.btnSelectFile.DisplayText = "...";
            this.btnSelectFile.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectFile.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectFile.IsShowMoreDetails = true;
            this.btnSelectFile.Location = new Point(10, 6);
            this.btnSelectFile.Margin = new Padding(4, 5, 4, 5);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.RightToLeft = RightToLeft.Yes;
            this.btnSelectFile.Size = new Size(34, 27);
            this.btnSelectFile.TabIndex = 81;
            this.btnSelectFile.TitleFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectFile.Type = EnButtonType.Primary;
            this.btnSelectFile.OnClick += new UcButtons.OnClickEventHandler(this.btnSelectFile_OnClick);
            // 
            // txtFileAddress
            // 
            this.txtFileAddress.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtFileAddress.Enabled = false;
            this.txtFileAddress.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtFileAddress.Location = new Point(47, 6);
            this.txtFileAddress.Name = "txtFileAddress";
            this.txtFileAddress.ReadOnly = true;
            this.txtFileAddress.Size = new Size(610, 27);
            this.txtFileAddress.TabIndex = 80;
            this.txtFileAddress.TextAlign = HorizontalAlignment.Right;
            // 
            // Lbl_Won
            // 
            this.Lbl_Won.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.Lbl_Won.AutoSize = true;
            this.Lbl_Won.BackColor = Color.FromArgb(249, 250, 255);
            this.Lbl_Won.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Lbl_Won.ForeColor = Color.FromArgb(98, 116, 125);
            this.Lbl_Won.Location = new Point(663, 8);
            this.Lbl_Won.Name = "Lbl_Won";
            this.Lbl_Won.Size = new Size(109, 20);
            this.Lbl_Won.TabIndex = 82;
            this.Lbl_Won.Text = "[آدرس فایل اکسل]:";
            this.Lbl_Won.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.DGrid.BackgroundColor = Color.FromArgb(252, 252, 255);
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new Point(10, 36);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.ShowCellErrors = false;
            this.DGrid.ShowRowErrors = false;
            this.DGrid.Size = new Size(764, 406);
            this.DGrid.TabIndex = 83;
            // 
            // fPanelContent
            // 
            this.fPanelContent.BackColor = Color.FromArgb(249, 250, 255);
            this.fPanelContent.Controls.Add(this.flowLayoutPanel1);
            this.fPanelContent.Controls.Add(this.ucCode);
            this.fPanelContent.Controls.Add(this.ucPrice);
            this.fPanelContent.Location = new Point(14, 457);
            this.fPanelContent.Name = "fPanelContent";
            this.fPanelContent.Size = new Size(757, 38);
            this.fPanelContent.TabIndex = 243;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Location = new Point(754, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(0, 0);
            this.flowLayoutPanel1.TabIndex = 231;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // ucCode
            // 
            this.ucCode.BackColor = Color.FromArgb(249, 250, 255);
            this.ucCode.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCode.Location = new Point(610, 5);
            this.ucCode.Margin = new Padding(4, 5, 4, 5);
            this.ucCode.Name = "ucCode";
            this.ucCode.RightToLeft = RightToLeft.Yes;
            this.ucCode.Size = new Size(137, 29);
            this.ucCode.TabIndex = 232;
            this.ucCode.Title = "[کد کالا]";
            this.ucCode.TitleForeColor = Color.FromArgb(98, 116, 125);
            this.ucCode.Value = 0;
            this.ucCode.ValueForeColor = Color.FromArgb(98, 116, 125);
            // 
            // ucPrice
            // 
            this.ucPrice.BackColor = Color.FromArgb(249, 250, 255);
            this.ucPrice.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucPrice.Location = new Point(465, 5);
            this.ucPrice.Margin = new Padding(4, 5, 4, 5);
            this.ucPrice.Name = "ucPrice";
            this.ucPrice.RightToLeft = RightToLeft.Yes;
            this.ucPrice.Size = new Size(137, 29);
            this.ucPrice.TabIndex = 232;
            this.ucPrice.Title = "[بهای واحد]";
            this.ucPrice.TitleForeColor = Color.FromArgb(98, 116, 125);
            this.ucPrice.Value = 0;
            this.ucPrice.ValueForeColor = Color.FromArgb(98, 116, 125);
            // 
            // ucGroupBox2_Panel1
            // 
            this.ucGroupBox2_Panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ucGroupBox2_Panel1.BackColor = Color.Transparent;
            this.ucGroupBox2_Panel1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2_Panel1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2_Panel1.HeadHeight = 40;
            this.ucGroupBox2_Panel1.IsShowHeader = false;
            this.ucGroupBox2_Panel1.Location = new Point(6, 450);
            this.ucGroupBox2_Panel1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox2_Panel1.Name = "ucGroupBox2_Panel1";
            this.ucGroupBox2_Panel1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox2_Panel1.Size = new Size(772, 50);
            this.ucGroupBox2_Panel1.TabIndex = 244;
            this.ucGroupBox2_Panel1.Title = "        [عنوان]";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "[افزودن به لیست](F5)";
            this.btnOk.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(162, 517);
            this.btnOk.Margin = new Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(235, 30);
            this.btnOk.TabIndex = 245;
            this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnCancel.BackColor = Color.FromArgb(249, 250, 255);
            this.btnCancel.CornerType = EnButtonCornerType.Rounded;
            this.btnCancel.DisplayText = "[انصراف](Esc)";
            this.btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(10, 517);
            this.btnCancel.Margin = new Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(144, 30);
            this.btnCancel.TabIndex = 1092;
            this.btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = EnButtonType.Default;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // frmEvaluationExcell
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 561);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.fPanelContent);
            this.Controls.Add(this.ucGroupBox2_Panel1);
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.txtFileAddress);
            this.Controls.Add(this.Lbl_Won);
            this.Controls.Add(this.DGrid);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(800, 600);
            this.Name = "frmEvaluationExcell";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[دریافت تعدیل انبار از فایل اکسل]";
            this.FormClosed += new FormClosedEventHandler(this.frmEvaluationExcell_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmEvaluationExcell_KeyDown);
            ((ISupportInitialize)(this.DGrid)).EndInit();
            this.fPanelContent.ResumeLayout(false);
            this.fPanelContent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
