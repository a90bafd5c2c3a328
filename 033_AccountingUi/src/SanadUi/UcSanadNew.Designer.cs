using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.SanadUi;

partial class UcSanadNew
{
    private void InitializeComponent()
    {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            sanadDetBusinessBindingSource = new BindingSource(components);
            DGrid = new DataGridView();
            DgGuid = new DataGridViewTextBoxColumn();
            DgOrdinal = new DataGridViewTextBoxColumn();
            DGCodeMoein = new DataGridViewTextBoxColumn();
            DGCodeTafsil = new DataGridViewTextBoxColumn();
            DGCodeTafsil2 = new DataGridViewTextBoxColumn();
            DGCodeTafsil3 = new DataGridViewTextBoxColumn();
            DGCodeTafsil4 = new DataGridViewTextBoxColumn();
            DGDescription = new DataGridViewTextBoxColumn();
            DGBedehkar = new DataGridViewTextBoxColumn();
            DGBestankar = new DataGridViewTextBoxColumn();
            dgDecimalGuid = new DataGridViewTextBoxColumn();
            dgQt = new DataGridViewTextBoxColumn();
            dgMoeinName = new DataGridViewTextBoxColumn();
            dgTafsilName = new DataGridViewTextBoxColumn();
            dgTafsil2Name = new DataGridViewTextBoxColumn();
            dgTafsil3Name = new DataGridViewTextBoxColumn();
            dgTafsil4Name = new DataGridViewTextBoxColumn();
            CMS = new ContextMenuStrip(components);
            mnuAddRow = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripSeparator();
            CMReport = new ToolStripMenuItem();
            CMDelete = new ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            CMMoveUP = new ToolStripMenuItem();
            CMMoveDown = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            mnuDeleteAll = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripSeparator();
            mnuCopySanadToClipBoard = new ToolStripMenuItem();
            pnlContent = new FlowLayoutPanel();
            picAddSanad = new FormCustom.UC.UcActionPictureBox();
            picSave = new FormCustom.UC.UcActionPictureBox();
            picPrint = new FormCustom.UC.UcActionPictureBox();
            picPrint2 = new FormCustom.UC.UcActionPictureBox();
            picGardesh = new FormCustom.UC.UcActionPictureBox();
            picDescription = new FormCustom.UC.UcActionPictureBox();
            picImport = new FormCustom.UC.UcActionPictureBox();
            picAdd = new FormCustom.UC.UcActionPictureBox();
            picCopy = new FormCustom.UC.UcActionPictureBox();
            picCut = new FormCustom.UC.UcActionPictureBox();
            picPaste = new FormCustom.UC.UcActionPictureBox();
            picDeleteRow = new FormCustom.UC.UcActionPictureBox();
            picDeleteAllRows = new FormCustom.UC.UcActionPictureBox();
            picSource = new FormCustom.UC.UcActionPictureBox();
            picRemove = new FormCustom.UC.UcActionPictureBox();
            picMoveDown = new FormCustom.UC.UcActionPictureBox();
            picMoveUp = new FormCustom.UC.UcActionPictureBox();
            picManual = new FormCustom.UC.UcActionPictureBox();
            picAuto = new FormCustom.UC.UcActionPictureBox();
            picAllArticles = new FormCustom.UC.UcActionPictureBox();
            picHistory = new FormCustom.UC.UcActionPictureBox();
            picAttachment = new FormCustom.UC.UcActionPictureBox();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            ((ISupportInitialize)sanadDetBusinessBindingSource).BeginInit();
            ((ISupportInitialize)DGrid).BeginInit();
            CMS.SuspendLayout();
            pnlContent.SuspendLayout();
            SuspendLayout();
            // 
            // sanadDetBusinessBindingSource
            // 
            sanadDetBusinessBindingSource.DataSource = typeof(EntityCache.Business.Sanad_DetBusiness);
            sanadDetBusinessBindingSource.CurrentChanged += sanadDetBusinessBindingSource_CurrentChanged;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle24.BackColor = Color.FromArgb(235, 237, 255);
            DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle24;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] { DgGuid, DgOrdinal, DGCodeMoein, DGCodeTafsil, DGCodeTafsil2, DGCodeTafsil3, DGCodeTafsil4, DGDescription, DGBedehkar, DGBestankar, dgDecimalGuid, dgQt, dgMoeinName, dgTafsilName, dgTafsil2Name, dgTafsil3Name, dgTafsil4Name });
            DGrid.ContextMenuStrip = CMS;
            DGrid.DataSource = sanadDetBusinessBindingSource;
            DGrid.Dock = DockStyle.Fill;
            DGrid.Location = new Point(0, 101);
            DGrid.Margin = new Padding(3, 4, 3, 4);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.RightToLeft = RightToLeft.Yes;
            DGrid.RowHeadersVisible = false;
            DGrid.RowTemplate.Height = 30;
            DGrid.Size = new Size(677, 380);
            DGrid.TabIndex = 0;
            DGrid.CellEnter += DGrid_CellEnter;
            DGrid.KeyDown += DGrid_KeyDown;
            DGrid.KeyPress += DGrid_KeyPress;
            // 
            // DgGuid
            // 
            DgGuid.DataPropertyName = "Guid";
            DgGuid.HeaderText = "Guid";
            DgGuid.Name = "DgGuid";
            DgGuid.Visible = false;
            // 
            // DgOrdinal
            // 
            DgOrdinal.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DgOrdinal.DataPropertyName = "Ordinal";
            DgOrdinal.HeaderText = "ردیف";
            DgOrdinal.MinimumWidth = 50;
            DgOrdinal.Name = "DgOrdinal";
            DgOrdinal.ReadOnly = true;
            DgOrdinal.Width = 60;
            // 
            // DGCodeMoein
            // 
            DGCodeMoein.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGCodeMoein.DataPropertyName = "CodeMoeinForUi";
            DGCodeMoein.HeaderText = "کد معین";
            DGCodeMoein.MinimumWidth = 100;
            DGCodeMoein.Name = "DGCodeMoein";
            DGCodeMoein.ReadOnly = true;
            // 
            // DGCodeTafsil
            // 
            DGCodeTafsil.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGCodeTafsil.DataPropertyName = "CodeTafsilForUi";
            DGCodeTafsil.HeaderText = "تفصیلی 1";
            DGCodeTafsil.MinimumWidth = 100;
            DGCodeTafsil.Name = "DGCodeTafsil";
            DGCodeTafsil.ReadOnly = true;
            // 
            // DGCodeTafsil2
            // 
            DGCodeTafsil2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGCodeTafsil2.DataPropertyName = "CodeTafsil2ForUi";
            DGCodeTafsil2.HeaderText = "تفصیلی 2";
            DGCodeTafsil2.Name = "DGCodeTafsil2";
            DGCodeTafsil2.Visible = false;
            // 
            // DGCodeTafsil3
            // 
            DGCodeTafsil3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGCodeTafsil3.DataPropertyName = "CodeTafsil3ForUi";
            DGCodeTafsil3.HeaderText = "تفصیلی 3";
            DGCodeTafsil3.Name = "DGCodeTafsil3";
            DGCodeTafsil3.Visible = false;
            // 
            // DGCodeTafsil4
            // 
            DGCodeTafsil4.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGCodeTafsil4.DataPropertyName = "CodeTafsil4ForUi";
            DGCodeTafsil4.HeaderText = "تفصیلی 4";
            DGCodeTafsil4.Name = "DGCodeTafsil4";
            DGCodeTafsil4.Visible = false;
            // 
            // DGDescription
            // 
            DGDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGDescription.DataPropertyName = "RowDesc";
            DGDescription.HeaderText = "شرح";
            DGDescription.MinimumWidth = 150;
            DGDescription.Name = "DGDescription";
            // 
            // DGBedehkar
            // 
            DGBedehkar.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGBedehkar.DataPropertyName = "DebitString";
            DGBedehkar.HeaderText = "بدهکار";
            DGBedehkar.MinimumWidth = 100;
            DGBedehkar.Name = "DGBedehkar";
            DGBedehkar.ReadOnly = true;
            // 
            // DGBestankar
            // 
            DGBestankar.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DGBestankar.DataPropertyName = "CreditString";
            DGBestankar.HeaderText = "بستانکار";
            DGBestankar.MinimumWidth = 100;
            DGBestankar.Name = "DGBestankar";
            DGBestankar.ReadOnly = true;
            // 
            // dgDecimalGuid
            // 
            dgDecimalGuid.DataPropertyName = "DecimalGuid";
            dgDecimalGuid.HeaderText = "DecimalGuid";
            dgDecimalGuid.Name = "dgDecimalGuid";
            dgDecimalGuid.Visible = false;
            // 
            // dgQt
            // 
            dgQt.DataPropertyName = "Qt";
            dgQt.HeaderText = "Qt";
            dgQt.Name = "dgQt";
            dgQt.Visible = false;
            // 
            // dgMoeinName
            // 
            dgMoeinName.DataPropertyName = "MoeinName";
            dgMoeinName.HeaderText = "MoeinName";
            dgMoeinName.Name = "dgMoeinName";
            dgMoeinName.ReadOnly = true;
            dgMoeinName.Visible = false;
            // 
            // dgTafsilName
            // 
            dgTafsilName.DataPropertyName = "TafsilName";
            dgTafsilName.HeaderText = "TafsilName";
            dgTafsilName.Name = "dgTafsilName";
            dgTafsilName.ReadOnly = true;
            dgTafsilName.Visible = false;
            // 
            // dgTafsil2Name
            // 
            dgTafsil2Name.DataPropertyName = "Tafsil2Name";
            dgTafsil2Name.HeaderText = "Tafsil2Name";
            dgTafsil2Name.Name = "dgTafsil2Name";
            dgTafsil2Name.ReadOnly = true;
            dgTafsil2Name.Visible = false;
            // 
            // dgTafsil3Name
            // 
            dgTafsil3Name.DataPropertyName = "Tafsil3Name";
            dgTafsil3Name.HeaderText = "Tafsil3Name";
            dgTafsil3Name.Name = "dgTafsil3Name";
            dgTafsil3Name.ReadOnly = true;
            dgTafsil3Name.Visible = false;
            // 
            // dgTafsil4Name
            // 
            dgTafsil4Name.DataPropertyName = "Tafsil4Name";
            dgTafsil4Name.HeaderText = "Tafsil4Name";
            dgTafsil4Name.Name = "dgTafsil4Name";
            dgTafsil4Name.ReadOnly = true;
            dgTafsil4Name.Visible = false;
            // 
            // CMS
            // 
            CMS.Font = new Font("PeydaWeb Black", 10F, FontStyle.Bold);
            CMS.Items.AddRange(new ToolStripItem[] { mnuAddRow, toolStripMenuItem2, CMReport, CMDelete, ToolStripSeparator1, CMMoveUP, CMMoveDown, toolStripMenuItem1, mnuDeleteAll, toolStripMenuItem3, mnuCopySanadToClipBoard });
            CMS.Name = "CMS";
            CMS.RightToLeft = RightToLeft.Yes;
            CMS.Size = new Size(203, 196);
            // 
            // mnuAddRow
            // 
            mnuAddRow.ForeColor = Color.FromArgb(106, 123, 132);
            mnuAddRow.Name = "mnuAddRow";
            mnuAddRow.Size = new Size(202, 24);
            mnuAddRow.Text = "افزودن سطر جدید";
            mnuAddRow.Click += mnuAddRow_Click;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(199, 6);
            // 
            // CMReport
            // 
            CMReport.ForeColor = Color.FromArgb(106, 123, 132);
            CMReport.Name = "CMReport";
            CMReport.ShortcutKeys = Keys.F10;
            CMReport.ShowShortcutKeys = false;
            CMReport.Size = new Size(202, 24);
            CMReport.Text = "گزارش گردش عملکرد";
            CMReport.Click += CMReport_Click;
            // 
            // CMDelete
            // 
            CMDelete.ForeColor = Color.FromArgb(106, 123, 132);
            CMDelete.Name = "CMDelete";
            CMDelete.ShortcutKeys = Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Alt;
            CMDelete.ShowShortcutKeys = false;
            CMDelete.Size = new Size(202, 24);
            CMDelete.Text = "حذف سطر جاری";
            CMDelete.Click += CMDelete_Click;
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new Size(199, 6);
            // 
            // CMMoveUP
            // 
            CMMoveUP.ForeColor = Color.FromArgb(106, 123, 132);
            CMMoveUP.Name = "CMMoveUP";
            CMMoveUP.ShortcutKeys = Keys.RButton | Keys.MButton | Keys.Space | Keys.Control;
            CMMoveUP.ShowShortcutKeys = false;
            CMMoveUP.Size = new Size(202, 24);
            CMMoveUP.Text = "انتقال به به بالا";
            CMMoveUP.Click += CMMoveUP_Click;
            // 
            // CMMoveDown
            // 
            CMMoveDown.ForeColor = Color.FromArgb(106, 123, 132);
            CMMoveDown.Name = "CMMoveDown";
            CMMoveDown.ShowShortcutKeys = false;
            CMMoveDown.Size = new Size(202, 24);
            CMMoveDown.Text = "انتقال به پایین";
            CMMoveDown.Click += CMMoveDown_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(199, 6);
            // 
            // mnuDeleteAll
            // 
            mnuDeleteAll.ForeColor = Color.FromArgb(106, 123, 132);
            mnuDeleteAll.Name = "mnuDeleteAll";
            mnuDeleteAll.Size = new Size(202, 24);
            mnuDeleteAll.Text = "حذف کلیه سطرها";
            mnuDeleteAll.Click += mnuDeleteAll_Click;
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(199, 6);
            // 
            // mnuCopySanadToClipBoard
            // 
            mnuCopySanadToClipBoard.ForeColor = Color.FromArgb(106, 123, 132);
            mnuCopySanadToClipBoard.Name = "mnuCopySanadToClipBoard";
            mnuCopySanadToClipBoard.Size = new Size(202, 24);
            mnuCopySanadToClipBoard.Text = "کپی سند در کلیپ بورد";
            mnuCopySanadToClipBoard.Click += mnuCopySanadToClipBoard_Click;
            // 
            // pnlContent
            // 
            pnlContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlContent.AutoScroll = true;
            pnlContent.BackColor = Color.FromArgb(249, 250, 255);
            pnlContent.Controls.Add(picAddSanad);
            pnlContent.Controls.Add(picSave);
            pnlContent.Controls.Add(picPrint);
            pnlContent.Controls.Add(picPrint2);
            pnlContent.Controls.Add(picGardesh);
            pnlContent.Controls.Add(picDescription);
            pnlContent.Controls.Add(picImport);
            pnlContent.Controls.Add(picAdd);
            pnlContent.Controls.Add(picCopy);
            pnlContent.Controls.Add(picCut);
            pnlContent.Controls.Add(picPaste);
            pnlContent.Controls.Add(picDeleteRow);
            pnlContent.Controls.Add(picDeleteAllRows);
            pnlContent.Controls.Add(picSource);
            pnlContent.Controls.Add(picRemove);
            pnlContent.Controls.Add(picMoveDown);
            pnlContent.Controls.Add(picMoveUp);
            pnlContent.Controls.Add(picManual);
            pnlContent.Controls.Add(picAuto);
            pnlContent.Controls.Add(picAllArticles);
            pnlContent.Controls.Add(picHistory);
            pnlContent.Controls.Add(picAttachment);
            pnlContent.Location = new Point(5, 2);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new Size(669, 92);
            pnlContent.TabIndex = 142;
            // 
            // picAddSanad
            // 
            picAddSanad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picAddSanad.BackColor = Color.FromArgb(249, 250, 255);
            picAddSanad.Disable = false;
            picAddSanad.DisableColor = Color.FromArgb(189, 189, 189);
            picAddSanad.DisableImage = Properties.Resources.AddDisbale;
            picAddSanad.EnableColor = Color.FromArgb(65, 81, 219);
            picAddSanad.EnableImage = Properties.Resources.AddHover;
            picAddSanad.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picAddSanad.HoverColor = Color.FromArgb(30, 46, 75);
            picAddSanad.HoverImage = Properties.Resources.AddHover2;
            picAddSanad.Location = new Point(579, 5);
            picAddSanad.Margin = new Padding(4, 5, 4, 5);
            picAddSanad.Name = "picAddSanad";
            picAddSanad.RightToLeft = RightToLeft.Yes;
            picAddSanad.Size = new Size(69, 77);
            picAddSanad.TabIndex = 21;
            picAddSanad.OnClick += picAddSanad_OnClick;
            // 
            // picSave
            // 
            picSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picSave.BackColor = Color.FromArgb(249, 250, 255);
            picSave.Disable = false;
            picSave.DisableColor = Color.FromArgb(189, 189, 189);
            picSave.DisableImage = Properties.Resources.SaveDisable;
            picSave.EnableColor = Color.FromArgb(65, 81, 219);
            picSave.EnableImage = Properties.Resources.SaveHover;
            picSave.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picSave.HoverColor = Color.FromArgb(30, 46, 75);
            picSave.HoverImage = Properties.Resources.SaveHover2;
            picSave.Location = new Point(502, 5);
            picSave.Margin = new Padding(4, 5, 4, 5);
            picSave.Name = "picSave";
            picSave.RightToLeft = RightToLeft.Yes;
            picSave.Size = new Size(69, 77);
            picSave.TabIndex = 2;
            picSave.OnClick += picSave_OnClick;
            // 
            // picPrint
            // 
            picPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picPrint.BackColor = Color.FromArgb(249, 250, 255);
            picPrint.Disable = false;
            picPrint.DisableColor = Color.FromArgb(189, 189, 189);
            picPrint.DisableImage = Properties.Resources.PrintDisable;
            picPrint.EnableColor = Color.FromArgb(65, 81, 219);
            picPrint.EnableImage = Properties.Resources.PrintHover;
            picPrint.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picPrint.HoverColor = Color.FromArgb(30, 46, 75);
            picPrint.HoverImage = Properties.Resources.PrintHover2;
            picPrint.Location = new Point(425, 5);
            picPrint.Margin = new Padding(4, 5, 4, 5);
            picPrint.Name = "picPrint";
            picPrint.RightToLeft = RightToLeft.Yes;
            picPrint.Size = new Size(69, 77);
            picPrint.TabIndex = 4;
            picPrint.OnClick += picPrint_OnClick;
            // 
            // picPrint2
            // 
            picPrint2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picPrint2.BackColor = Color.FromArgb(249, 250, 255);
            picPrint2.Disable = false;
            picPrint2.DisableColor = Color.FromArgb(189, 189, 189);
            picPrint2.DisableImage = Properties.Resources.Print2Disable;
            picPrint2.EnableColor = Color.FromArgb(65, 81, 219);
            picPrint2.EnableImage = Properties.Resources.Print2Hover;
            picPrint2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picPrint2.HoverColor = Color.FromArgb(30, 46, 75);
            picPrint2.HoverImage = Properties.Resources.Print2Hover2;
            picPrint2.Location = new Point(348, 5);
            picPrint2.Margin = new Padding(4, 5, 4, 5);
            picPrint2.Name = "picPrint2";
            picPrint2.RightToLeft = RightToLeft.Yes;
            picPrint2.Size = new Size(69, 77);
            picPrint2.TabIndex = 3;
            picPrint2.OnClick += picPrint2_OnClick;
            // 
            // picGardesh
            // 
            picGardesh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picGardesh.BackColor = Color.FromArgb(249, 250, 255);
            picGardesh.Disable = false;
            picGardesh.DisableColor = Color.FromArgb(189, 189, 189);
            picGardesh.DisableImage = Properties.Resources.GardeshDisbale;
            picGardesh.EnableColor = Color.FromArgb(65, 81, 219);
            picGardesh.EnableImage = Properties.Resources.GardeshHover;
            picGardesh.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picGardesh.HoverColor = Color.FromArgb(30, 46, 75);
            picGardesh.HoverImage = Properties.Resources.GardeshHover2;
            picGardesh.Location = new Point(271, 5);
            picGardesh.Margin = new Padding(4, 5, 4, 5);
            picGardesh.Name = "picGardesh";
            picGardesh.RightToLeft = RightToLeft.Yes;
            picGardesh.Size = new Size(69, 77);
            picGardesh.TabIndex = 6;
            picGardesh.OnClick += picGardesh_OnClick;
            // 
            // picDescription
            // 
            picDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picDescription.BackColor = Color.FromArgb(249, 250, 255);
            picDescription.Disable = false;
            picDescription.DisableColor = Color.FromArgb(189, 189, 189);
            picDescription.DisableImage = Properties.Resources.DescriptionDisbale;
            picDescription.EnableColor = Color.FromArgb(65, 81, 219);
            picDescription.EnableImage = Properties.Resources.DescriptionHover;
            picDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picDescription.HoverColor = Color.FromArgb(30, 46, 75);
            picDescription.HoverImage = Properties.Resources.DescriptionHover2;
            picDescription.Location = new Point(194, 5);
            picDescription.Margin = new Padding(4, 5, 4, 5);
            picDescription.Name = "picDescription";
            picDescription.RightToLeft = RightToLeft.Yes;
            picDescription.Size = new Size(69, 77);
            picDescription.TabIndex = 21;
            picDescription.OnClick += picDescription_OnClick;
            // 
            // picImport
            // 
            picImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picImport.BackColor = Color.FromArgb(249, 250, 255);
            picImport.Disable = false;
            picImport.DisableColor = Color.FromArgb(189, 189, 189);
            picImport.DisableImage = Properties.Resources.ImportDisable;
            picImport.EnableColor = Color.FromArgb(65, 81, 219);
            picImport.EnableImage = Properties.Resources.ImportHover;
            picImport.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picImport.HoverColor = Color.FromArgb(30, 46, 75);
            picImport.HoverImage = Properties.Resources.ImportHover2;
            picImport.Location = new Point(117, 5);
            picImport.Margin = new Padding(4, 5, 4, 5);
            picImport.Name = "picImport";
            picImport.RightToLeft = RightToLeft.Yes;
            picImport.Size = new Size(69, 77);
            picImport.TabIndex = 5;
            picImport.OnClick += picImport_OnClick;
            // 
            // picAdd
            // 
            picAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picAdd.BackColor = Color.FromArgb(249, 250, 255);
            picAdd.Disable = false;
            picAdd.DisableColor = Color.FromArgb(189, 189, 189);
            picAdd.DisableImage = Properties.Resources.NewDisbale;
            picAdd.EnableColor = Color.FromArgb(65, 81, 219);
            picAdd.EnableImage = Properties.Resources.NewHover;
            picAdd.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picAdd.HoverColor = Color.FromArgb(30, 46, 75);
            picAdd.HoverImage = Properties.Resources.NewHover2;
            picAdd.Location = new Point(40, 5);
            picAdd.Margin = new Padding(4, 5, 4, 5);
            picAdd.Name = "picAdd";
            picAdd.RightToLeft = RightToLeft.Yes;
            picAdd.Size = new Size(69, 77);
            picAdd.TabIndex = 7;
            picAdd.OnClick += picAdd_OnClick;
            // 
            // picCopy
            // 
            picCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picCopy.BackColor = Color.FromArgb(249, 250, 255);
            picCopy.Disable = false;
            picCopy.DisableColor = Color.FromArgb(189, 189, 189);
            picCopy.DisableImage = Properties.Resources.CopyDisable;
            picCopy.EnableColor = Color.FromArgb(65, 81, 219);
            picCopy.EnableImage = Properties.Resources.CopyHover;
            picCopy.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picCopy.HoverColor = Color.FromArgb(30, 46, 75);
            picCopy.HoverImage = Properties.Resources.CopyHover2;
            picCopy.Location = new Point(579, 92);
            picCopy.Margin = new Padding(4, 5, 4, 5);
            picCopy.Name = "picCopy";
            picCopy.RightToLeft = RightToLeft.Yes;
            picCopy.Size = new Size(69, 77);
            picCopy.TabIndex = 9;
            picCopy.OnClick += picCopy_OnClick;
            // 
            // picCut
            // 
            picCut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picCut.BackColor = Color.FromArgb(249, 250, 255);
            picCut.Disable = false;
            picCut.DisableColor = Color.FromArgb(189, 189, 189);
            picCut.DisableImage = Properties.Resources.CutDisbale;
            picCut.EnableColor = Color.FromArgb(65, 81, 219);
            picCut.EnableImage = Properties.Resources.CutHover;
            picCut.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picCut.HoverColor = Color.FromArgb(30, 46, 75);
            picCut.HoverImage = Properties.Resources.CutHover2;
            picCut.Location = new Point(502, 92);
            picCut.Margin = new Padding(4, 5, 4, 5);
            picCut.Name = "picCut";
            picCut.RightToLeft = RightToLeft.Yes;
            picCut.Size = new Size(69, 77);
            picCut.TabIndex = 11;
            picCut.OnClick += picCut_OnClick;
            // 
            // picPaste
            // 
            picPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picPaste.BackColor = Color.FromArgb(249, 250, 255);
            picPaste.Disable = false;
            picPaste.DisableColor = Color.FromArgb(189, 189, 189);
            picPaste.DisableImage = Properties.Resources.PasteDisbale;
            picPaste.EnableColor = Color.FromArgb(65, 81, 219);
            picPaste.EnableImage = Properties.Resources.PasteHover;
            picPaste.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picPaste.HoverColor = Color.FromArgb(30, 46, 75);
            picPaste.HoverImage = Properties.Resources.PasteHover2;
            picPaste.Location = new Point(425, 92);
            picPaste.Margin = new Padding(4, 5, 4, 5);
            picPaste.Name = "picPaste";
            picPaste.RightToLeft = RightToLeft.Yes;
            picPaste.Size = new Size(69, 77);
            picPaste.TabIndex = 8;
            picPaste.OnClick += picPaste_OnClick;
            // 
            // picDeleteRow
            // 
            picDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picDeleteRow.BackColor = Color.FromArgb(249, 250, 255);
            picDeleteRow.Disable = false;
            picDeleteRow.DisableColor = Color.FromArgb(189, 189, 189);
            picDeleteRow.DisableImage = Properties.Resources.DeleteRowDisbale;
            picDeleteRow.EnableColor = Color.FromArgb(65, 81, 219);
            picDeleteRow.EnableImage = Properties.Resources.DeleteRowHover;
            picDeleteRow.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picDeleteRow.HoverColor = Color.FromArgb(30, 46, 75);
            picDeleteRow.HoverImage = Properties.Resources.DeleteRowHover2;
            picDeleteRow.Location = new Point(348, 92);
            picDeleteRow.Margin = new Padding(4, 5, 4, 5);
            picDeleteRow.Name = "picDeleteRow";
            picDeleteRow.RightToLeft = RightToLeft.Yes;
            picDeleteRow.Size = new Size(69, 77);
            picDeleteRow.TabIndex = 10;
            picDeleteRow.OnClick += picDeleteRow_OnClick;
            // 
            // picDeleteAllRows
            // 
            picDeleteAllRows.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picDeleteAllRows.BackColor = Color.FromArgb(249, 250, 255);
            picDeleteAllRows.Disable = false;
            picDeleteAllRows.DisableColor = Color.FromArgb(189, 189, 189);
            picDeleteAllRows.DisableImage = Properties.Resources.DeleteAllRowsDisable;
            picDeleteAllRows.EnableColor = Color.FromArgb(65, 81, 219);
            picDeleteAllRows.EnableImage = Properties.Resources.DeleteAllRowsHover;
            picDeleteAllRows.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picDeleteAllRows.HoverColor = Color.FromArgb(30, 46, 75);
            picDeleteAllRows.HoverImage = Properties.Resources.DeleteAllRowsHover2;
            picDeleteAllRows.Location = new Point(271, 92);
            picDeleteAllRows.Margin = new Padding(4, 5, 4, 5);
            picDeleteAllRows.Name = "picDeleteAllRows";
            picDeleteAllRows.RightToLeft = RightToLeft.Yes;
            picDeleteAllRows.Size = new Size(69, 77);
            picDeleteAllRows.TabIndex = 12;
            picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;
            // 
            // picSource
            // 
            picSource.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picSource.BackColor = Color.FromArgb(249, 250, 255);
            picSource.Disable = false;
            picSource.DisableColor = Color.FromArgb(189, 189, 189);
            picSource.DisableImage = Properties.Resources.SourceDisable;
            picSource.EnableColor = Color.FromArgb(65, 81, 219);
            picSource.EnableImage = Properties.Resources.SourceHover;
            picSource.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picSource.HoverColor = Color.FromArgb(30, 46, 75);
            picSource.HoverImage = Properties.Resources.SourceHover2;
            picSource.Location = new Point(194, 92);
            picSource.Margin = new Padding(4, 5, 4, 5);
            picSource.Name = "picSource";
            picSource.RightToLeft = RightToLeft.Yes;
            picSource.Size = new Size(69, 77);
            picSource.TabIndex = 13;
            picSource.OnClick += picSource_OnClick;
            // 
            // picRemove
            // 
            picRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picRemove.BackColor = Color.FromArgb(249, 250, 255);
            picRemove.Disable = false;
            picRemove.DisableColor = Color.FromArgb(189, 189, 189);
            picRemove.DisableImage = Properties.Resources.RemoveDisable;
            picRemove.EnableColor = Color.FromArgb(65, 81, 219);
            picRemove.EnableImage = Properties.Resources.RemoveHover;
            picRemove.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picRemove.HoverColor = Color.FromArgb(30, 46, 75);
            picRemove.HoverImage = Properties.Resources.RemoveHover2;
            picRemove.Location = new Point(117, 92);
            picRemove.Margin = new Padding(4, 5, 4, 5);
            picRemove.Name = "picRemove";
            picRemove.RightToLeft = RightToLeft.Yes;
            picRemove.Size = new Size(69, 77);
            picRemove.TabIndex = 14;
            picRemove.OnClick += picRemove_OnClick;
            // 
            // picMoveDown
            // 
            picMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picMoveDown.BackColor = Color.FromArgb(249, 250, 255);
            picMoveDown.Disable = false;
            picMoveDown.DisableColor = Color.FromArgb(189, 189, 189);
            picMoveDown.DisableImage = Properties.Resources.MoveDownDisable;
            picMoveDown.EnableColor = Color.FromArgb(65, 81, 219);
            picMoveDown.EnableImage = Properties.Resources.MoveDownHover;
            picMoveDown.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picMoveDown.HoverColor = Color.FromArgb(30, 46, 75);
            picMoveDown.HoverImage = Properties.Resources.MoveDownHover2;
            picMoveDown.Location = new Point(40, 92);
            picMoveDown.Margin = new Padding(4, 5, 4, 5);
            picMoveDown.Name = "picMoveDown";
            picMoveDown.RightToLeft = RightToLeft.Yes;
            picMoveDown.Size = new Size(69, 77);
            picMoveDown.TabIndex = 16;
            picMoveDown.OnClick += picMoveDown_OnClick;
            // 
            // picMoveUp
            // 
            picMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picMoveUp.BackColor = Color.FromArgb(249, 250, 255);
            picMoveUp.Disable = false;
            picMoveUp.DisableColor = Color.FromArgb(189, 189, 189);
            picMoveUp.DisableImage = Properties.Resources.MoveUpDisable;
            picMoveUp.EnableColor = Color.FromArgb(65, 81, 219);
            picMoveUp.EnableImage = Properties.Resources.MoveUpHover;
            picMoveUp.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picMoveUp.HoverColor = Color.FromArgb(30, 46, 75);
            picMoveUp.HoverImage = Properties.Resources.MoveUpHover2;
            picMoveUp.Location = new Point(579, 179);
            picMoveUp.Margin = new Padding(4, 5, 4, 5);
            picMoveUp.Name = "picMoveUp";
            picMoveUp.RightToLeft = RightToLeft.Yes;
            picMoveUp.Size = new Size(69, 77);
            picMoveUp.TabIndex = 15;
            picMoveUp.OnClick += picMoveUp_OnClick;
            // 
            // picManual
            // 
            picManual.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picManual.BackColor = Color.FromArgb(249, 250, 255);
            picManual.Disable = false;
            picManual.DisableColor = Color.FromArgb(189, 189, 189);
            picManual.DisableImage = Properties.Resources.ListManualDisable;
            picManual.EnableColor = Color.FromArgb(65, 81, 219);
            picManual.EnableImage = Properties.Resources.ListManualHover;
            picManual.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picManual.HoverColor = Color.FromArgb(30, 46, 75);
            picManual.HoverImage = Properties.Resources.ListManualHover2;
            picManual.Location = new Point(502, 179);
            picManual.Margin = new Padding(4, 5, 4, 5);
            picManual.Name = "picManual";
            picManual.RightToLeft = RightToLeft.Yes;
            picManual.Size = new Size(69, 77);
            picManual.TabIndex = 18;
            picManual.OnClick += picManual_OnClick;
            // 
            // picAuto
            // 
            picAuto.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picAuto.BackColor = Color.FromArgb(249, 250, 255);
            picAuto.Disable = false;
            picAuto.DisableColor = Color.FromArgb(189, 189, 189);
            picAuto.DisableImage = Properties.Resources.ListAutoDisable;
            picAuto.EnableColor = Color.FromArgb(65, 81, 219);
            picAuto.EnableImage = Properties.Resources.ListAutoHover;
            picAuto.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picAuto.HoverColor = Color.FromArgb(30, 46, 75);
            picAuto.HoverImage = Properties.Resources.ListAutoHover2;
            picAuto.Location = new Point(425, 179);
            picAuto.Margin = new Padding(4, 5, 4, 5);
            picAuto.Name = "picAuto";
            picAuto.RightToLeft = RightToLeft.Yes;
            picAuto.Size = new Size(69, 77);
            picAuto.TabIndex = 20;
            picAuto.OnClick += picAuto_OnClick;
            // 
            // picAllArticles
            // 
            picAllArticles.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picAllArticles.BackColor = Color.FromArgb(249, 250, 255);
            picAllArticles.Disable = false;
            picAllArticles.DisableColor = Color.FromArgb(189, 189, 189);
            picAllArticles.DisableImage = Properties.Resources.ListAllDisable;
            picAllArticles.EnableColor = Color.FromArgb(65, 81, 219);
            picAllArticles.EnableImage = Properties.Resources.ListAllHover;
            picAllArticles.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picAllArticles.HoverColor = Color.FromArgb(30, 46, 75);
            picAllArticles.HoverImage = Properties.Resources.ListAllHover2;
            picAllArticles.Location = new Point(348, 179);
            picAllArticles.Margin = new Padding(4, 5, 4, 5);
            picAllArticles.Name = "picAllArticles";
            picAllArticles.RightToLeft = RightToLeft.Yes;
            picAllArticles.Size = new Size(69, 77);
            picAllArticles.TabIndex = 19;
            picAllArticles.OnClick += picAllArticles_OnClick;
            // 
            // picHistory
            // 
            picHistory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picHistory.BackColor = Color.FromArgb(249, 250, 255);
            picHistory.Disable = false;
            picHistory.DisableColor = Color.FromArgb(189, 189, 189);
            picHistory.DisableImage = Properties.Resources.HistoryDisable;
            picHistory.EnableColor = Color.FromArgb(65, 81, 219);
            picHistory.EnableImage = Properties.Resources.HistoryHover;
            picHistory.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picHistory.HoverColor = Color.FromArgb(30, 46, 75);
            picHistory.HoverImage = Properties.Resources.HistoryHover2;
            picHistory.Location = new Point(271, 179);
            picHistory.Margin = new Padding(4, 5, 4, 5);
            picHistory.Name = "picHistory";
            picHistory.RightToLeft = RightToLeft.Yes;
            picHistory.Size = new Size(69, 77);
            picHistory.TabIndex = 22;
            picHistory.OnClick += picHistory_OnClick;
            // 
            // picAttachment
            // 
            picAttachment.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picAttachment.BackColor = Color.FromArgb(249, 250, 255);
            picAttachment.Disable = false;
            picAttachment.DisableColor = Color.FromArgb(189, 189, 189);
            picAttachment.DisableImage = Properties.Resources.attach_02_;
            picAttachment.EnableColor = Color.FromArgb(65, 81, 219);
            picAttachment.EnableImage = Properties.Resources.attach_01_;
            picAttachment.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            picAttachment.HoverColor = Color.FromArgb(30, 46, 75);
            picAttachment.HoverImage = Properties.Resources.attach_03_;
            picAttachment.Location = new Point(194, 179);
            picAttachment.Margin = new Padding(4, 5, 4, 5);
            picAttachment.Name = "picAttachment";
            picAttachment.RightToLeft = RightToLeft.Yes;
            picAttachment.Size = new Size(69, 77);
            picAttachment.TabIndex = 23;
            picAttachment.OnClick += picAttachment_OnClick;
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = Color.Transparent;
            ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ucGroupBox1.Dock = DockStyle.Top;
            ucGroupBox1.Enabled = false;
            ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 40;
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new Point(0, 0);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new Size(677, 101);
            ucGroupBox1.TabIndex = 1;
            ucGroupBox1.Title = "        عنوان";
            // 
            // UcSanadNew
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(pnlContent);
            Controls.Add(DGrid);
            Controls.Add(ucGroupBox1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcSanadNew";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(677, 481);
            ((ISupportInitialize)sanadDetBusinessBindingSource).EndInit();
            ((ISupportInitialize)DGrid).EndInit();
            CMS.ResumeLayout(false);
            pnlContent.ResumeLayout(false);
            ResumeLayout(false);
        }
}
