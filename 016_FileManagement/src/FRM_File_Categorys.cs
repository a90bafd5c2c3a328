/*
 * Shows file categories in a read-only grid and lets the user add, edit, disable and search them.
 * On load, every category is read into the in-memory AllGroups list, which is bound to the grid
 * through fileCategoryBindingSource. The search filters that list by name. Add and edit open an
 * FRM_Category dialog and patch the list with its ReturnedValue instead of reloading from storage.
 * Keyboard shortcuts press the same buttons, so the same handlers run either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Serilog;

namespace FileManagement
{
    public class FRM_File_Categorys : FormCustom.Cache.CacheBaseForm
    {
        #region Constructor

        public FRM_File_Categorys(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every search, add, edit and delete works on this list, so it must stay in step with the
        /// grid's rows.
        /// </summary>
        private List<FileCategory> AllGroups = new List<FileCategory>();

        #region Selected

        /// <summary>
        /// -1 means no row is current.
        /// </summary>
        private short _selectedGroupId = -1;

        /// <summary>
        /// Re-reads the first cell of the current row on every access and parses it as a short. The
        /// designer makes the Id column first, so reordering the columns changes what this returns.
        /// </summary>
        private short SelectedGroupId
        {
            get
            {
                if (DgvCategorys.CurrentCell == null)
                {
                    _selectedGroupId = -1;
                    return _selectedGroupId;
                }

                _selectedGroupId = short.Parse(DgvCategorys.CurrentRow.Cells[0].Value.ToString());
                return _selectedGroupId;
            }

        }

        #endregion

        #endregion

        #region Event Group

        private void FileCategory_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// PerformClick runs the buttons' own click handlers. Delete is ignored while the search
        /// box has focus, so it still edits the text there. The key is always passed on to the base
        /// afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Insert:
                    BtnAddfile.PerformClick();
                    break;
                case Keys.F7:
                    BtnEditFile.PerformClick();
                    break;
                case Keys.Delete:
                    if (!Txtsearch.Focused) BtnDeleteFile.PerformClick();
                    break;
                case Keys.F3:
                    Txtsearch.Focus();
                    break;
                case Keys.Escape:
                    Close();
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);

        }

        /// <summary>
        /// Binds the list itself rather than a copy, so later changes to AllGroups are reflected
        /// only after the next rebind.
        /// </summary>
        public void LoadData()
        {
            AllGroups = FileCategory.SelectAll();
            fileCategoryBindingSource.DataSource = AllGroups;

        }

        /// <summary>
        /// Contains is case-sensitive, so a filter of "Ac" matches "Accounts" but not "accounts".
        /// An empty filter matches every name.
        /// </summary>
        private void Search(string fillter)
        {
            // With no categories loaded there is nothing to filter, so the grid is bound to the
            // empty list.
            if (AllGroups.Count < 1) { fileCategoryBindingSource.DataSource = AllGroups.ToList(); return; }
            fileCategoryBindingSource.DataSource = AllGroups.Where(w => w.Name.Contains(fillter));
        }

        private void Txtsearch_TextChanged(object sender, EventArgs e)
        {
          
            Search(Txtsearch.Text);
        }

        /// <summary>
        /// SingleOrDefault finds nothing for the -1 "no selection" id, so the method returns
        /// without asking. The confirmation defaults to the second button. A false result from
        /// Disable leaves the list unchanged.
        /// </summary>
        private void BtnDeleteFile_Click(object sender, EventArgs e)
        {
            FileCategory restofriend = AllGroups.SingleOrDefault(w => w.Id == SelectedGroupId);
            if (restofriend == null) return;
            if (MessageBox.Show(" مطمئن هستید؟ " + restofriend.Name + " ایا از حذف گروه ", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2,
                    MessageBoxOptions.RightAlign) == DialogResult.Yes)
            {
                if (restofriend.Disable() == false) return;
                AllGroups.Remove(restofriend);
                MessageBox.Show("گروه حذف شد", "پیام", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                // Reapplies the current filter so the removed row disappears from the grid.
                Search(Txtsearch.Text);
            }
        }

        /// <summary>
        /// On OK, the old entry is removed and the returned one is appended, so the edited row
        /// moves to the end. The grid is rebound to an unfiltered copy, which drops any search
        /// filter.
        /// </summary>
        private void BtnEditFile_Click(object sender, EventArgs e)
        {
            var restFormFriend = new FRM_Category(ContextGuid, SelectedGroupId);
            var preGroup = AllGroups.SingleOrDefault(w => w.Id == SelectedGroupId);

            if (restFormFriend.ShowDialog(this) != DialogResult.OK) { return; }
            AllGroups.Remove(preGroup);
            AllGroups.Add(restFormFriend.ReturnedValue);
            fileCategoryBindingSource.DataSource = AllGroups.Select(f => f).ToList();
           
        }

        /// <summary>
        /// Appends the dialog's result and rebinds to a fresh copy so the grid picks up the new
        /// row.
        /// </summary>
        private void BtnAddfile_Click(object sender, EventArgs e)
        {
            var restFormFriend = new FRM_Category(ContextGuid);
            if (restFormFriend.ShowDialog(this) != DialogResult.OK) { return; }

            AllGroups.Add(restFormFriend.ReturnedValue);
            fileCategoryBindingSource.DataSource = AllGroups.Select(f => f).ToList();
        }
        #endregion

        #region IsDispose

        /// <summary>
        /// Set on the first Dispose so later calls return early.
        /// </summary>
        private bool _IsDisposed = false;
        private System.ComponentModel.IContainer components;

        private void FRM_File_Categorys_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Hides the base property and reports true once either the base or this form has been
        /// disposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _IsDisposed;

        /// <summary>
        /// Exceptions from disposing components are logged with Serilog. A repeat call returns
        /// inside the try, so base.Dispose is also skipped then.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_IsDisposed) return;
                _IsDisposed = true;

                components?.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer
        /// <summary>
        /// Columns are bound by DataPropertyName with AutoGenerateColumns off, so a FileCategory
        /// property shows only if a column names it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRM_File_Categorys));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.filesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.fileCategoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DgvCategorys = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.strParentsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.BtnDeleteFile = new DevComponents.DotNetBar.ButtonX();
            this.BtnAddfile = new DevComponents.DotNetBar.ButtonX();
            this.BtnEditFile = new DevComponents.DotNetBar.ButtonX();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.Txtsearch = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.filesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileCategoryBindingSource)).BeginInit();
            ((System.Windows.Forms.Control)(this.panelEx1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DgvCategorys)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.Windows.Forms.Control)(this.panelEx2)).SuspendLayout();
            this.SuspendLayout();
            // 
            // filesBindingSource
            // 
            this.filesBindingSource.DataMember = "Files";
            this.filesBindingSource.DataSource = this.fileCategoryBindingSource;
            // 
            // fileCategoryBindingSource
            // 
            this.fileCategoryBindingSource.AllowNew = true;
            this.fileCategoryBindingSource.DataSource = typeof(FileManagement.FileCategory);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.DgvCategorys));
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.statusStrip1));
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.BtnDeleteFile));
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.BtnAddfile));
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.BtnEditFile));
            ((System.Windows.Forms.Control)(this.panelEx1)).Controls.Add((System.Windows.Forms.Control)(this.panelEx2));
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.panelEx1, "panelEx1");
            ((System.Windows.Forms.Control)(this.panelEx1)).Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // DgvCategorys
            // 
            this.DgvCategorys.AllowUserToAddRows = false;
            this.DgvCategorys.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.DgvCategorys.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.DgvCategorys, "DgvCategorys");
            this.DgvCategorys.AutoGenerateColumns = false;
            this.DgvCategorys.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DgvCategorys.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.DgvCategorys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.statusDataGridViewCheckBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.strParentsDataGridViewTextBoxColumn});
            this.DgvCategorys.DataSource = this.fileCategoryBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DgvCategorys.DefaultCellStyle = dataGridViewCellStyle2;
            this.DgvCategorys.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            ((System.Windows.Forms.Control)(this.DgvCategorys)).Name = "DgvCategorys";
            this.DgvCategorys.ReadOnly = true;
            this.DgvCategorys.RowHeadersVisible = false;
            this.DgvCategorys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.idDataGridViewTextBoxColumn, "idDataGridViewTextBoxColumn");
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            resources.ApplyResources(this.codeDataGridViewTextBoxColumn, "codeDataGridViewTextBoxColumn");
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            resources.ApplyResources(this.statusDataGridViewCheckBoxColumn, "statusDataGridViewCheckBoxColumn");
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            resources.ApplyResources(this.descriptionDataGridViewTextBoxColumn, "descriptionDataGridViewTextBoxColumn");
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // strParentsDataGridViewTextBoxColumn
            // 
            this.strParentsDataGridViewTextBoxColumn.DataPropertyName = "strParents";
            resources.ApplyResources(this.strParentsDataGridViewTextBoxColumn, "strParentsDataGridViewTextBoxColumn");
            this.strParentsDataGridViewTextBoxColumn.Name = "strParentsDataGridViewTextBoxColumn";
            this.strParentsDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.toolStripStatusLabel5});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            this.toolStripStatusLabel4.Tag = "";
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            resources.ApplyResources(this.toolStripStatusLabel5, "toolStripStatusLabel5");
            // 
            // BtnDeleteFile
            // 
            ((System.Windows.Forms.Control)(this.BtnDeleteFile)).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            ((System.Windows.Forms.Control)(this.BtnDeleteFile)).BackColor = System.Drawing.Color.LightGray;
            this.BtnDeleteFile.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnDeleteFile.Image = FileManagement.Properties.Resources.stop1;
            this.BtnDeleteFile.ImageFixedSize = new System.Drawing.Size(20, 20);
            this.BtnDeleteFile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            resources.ApplyResources(this.BtnDeleteFile, "BtnDeleteFile");
            ((System.Windows.Forms.Control)(this.BtnDeleteFile)).Name = "BtnDeleteFile";
            this.BtnDeleteFile.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            ((DevComponents.DotNetBar.PopupItemControl)(this.BtnDeleteFile)).Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            ((System.Windows.Forms.Control)(this.BtnDeleteFile)).Click += new System.EventHandler(this.BtnDeleteFile_Click);
            // 
            // BtnAddfile
            // 
            ((System.Windows.Forms.Control)(this.BtnAddfile)).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            ((System.Windows.Forms.Control)(this.BtnAddfile)).BackColor = System.Drawing.Color.LightGray;
            this.BtnAddfile.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnAddfile.Image = FileManagement.Properties.Resources.Add;
            this.BtnAddfile.ImageFixedSize = new System.Drawing.Size(20, 20);
            this.BtnAddfile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            resources.ApplyResources(this.BtnAddfile, "BtnAddfile");
            ((System.Windows.Forms.Control)(this.BtnAddfile)).Name = "BtnAddfile";
            ((DevComponents.DotNetBar.PopupItemControl)(this.BtnAddfile)).Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            ((System.Windows.Forms.Control)(this.BtnAddfile)).Click += new System.EventHandler(this.BtnAddfile_Click);
            // 
            // BtnEditFile
            // 
            ((System.Windows.Forms.Control)(this.BtnEditFile)).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            ((System.Windows.Forms.Control)(this.BtnEditFile)).BackColor = System.Drawing.Color.LightGray;
            this.BtnEditFile.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnEditFile.Image = FileManagement.Properties.Resources.Edit;
            this.BtnEditFile.ImageFixedSize = new System.Drawing.Size(20, 20);
            this.BtnEditFile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            resources.ApplyResources(this.BtnEditFile, "BtnEditFile");
            ((System.Windows.Forms.Control)(this.BtnEditFile)).Name = "BtnEditFile";
            this.BtnEditFile.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            ((DevComponents.DotNetBar.PopupItemControl)(this.BtnEditFile)).Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            ((System.Windows.Forms.Control)(this.BtnEditFile)).Click += new System.EventHandler(this.BtnEditFile_Click);
            // 
            // panelEx2
            // 
            resources.ApplyResources(this.panelEx2, "panelEx2");
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            ((System.Windows.Forms.Control)(this.panelEx2)).Controls.Add((System.Windows.Forms.Control)(this.Txtsearch));
            ((System.Windows.Forms.Control)(this.panelEx2)).Controls.Add((System.Windows.Forms.Control)(this.label1));
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            ((System.Windows.Forms.Control)(this.panelEx2)).Name = "panelEx2";
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            // 
            // Txtsearch
            // 
            resources.ApplyResources(this.Txtsearch, "Txtsearch");
            ((System.Windows.Forms.Control)(this.Txtsearch)).Name = "Txtsearch";
            this.Txtsearch.TextChanged += new System.EventHandler(this.Txtsearch_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            ((System.Windows.Forms.Control)(this.label1)).Name = "label1";
            // 
            // FRM_File_Categorys
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ((System.Windows.Forms.Control)(this)).Controls.Add((System.Windows.Forms.Control)(this.panelEx1));
            this.Name = "FRM_File_Categorys";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRM_File_Categorys_FormClosed);
            this.Load += new System.EventHandler(this.FileCategory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.filesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileCategoryBindingSource)).EndInit();
            ((System.Windows.Forms.Control)(this.panelEx1)).ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.panelEx1)).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DgvCategorys)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.Windows.Forms.Control)(this.panelEx2)).ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.panelEx2)).PerformLayout();
            this.ResumeLayout(false);

        }

        private BindingSource fileCategoryBindingSource;
        private BindingSource filesBindingSource;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.ButtonX BtnDeleteFile;
        private DevComponents.DotNetBar.ButtonX BtnAddfile;
        private DevComponents.DotNetBar.ButtonX BtnEditFile;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private ToolStripStatusLabel toolStripStatusLabel5;
        private DevComponents.DotNetBar.Controls.DataGridViewX DgvCategorys;
        private DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn strParentsDataGridViewTextBoxColumn;
        private TextBox Txtsearch;
        #endregion
    }
}
