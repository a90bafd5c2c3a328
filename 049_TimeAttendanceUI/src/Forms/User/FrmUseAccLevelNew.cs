/*
 * Shows a user's access levels as a master grid of groups, each with a three-state checkbox,
 * beside a detail grid that lists the items of the selected group. The master rows bind to a list
 * built from the user's AccessLevelSelf. The detail grid is rebound to the selected row's
 * Info.ListInfo whenever the master row or a master value changes. Toggling a master box pushes
 * its new state to the detail rows, and toggling a detail box recomputes its master box as
 * checked, unchecked or indeterminate. Accepting awaits the user's SaveAsync, and failures are
 * passed to StartLog rather than shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.User
{
    public class FrmUseAccLevelNew : FormExtention
    {
        /// <summary>
        /// Backing list for the master grid; a master row index is also an index into
        /// accessLevelClassBindingSource, which SetGridDet relies on.
        /// </summary>
        private List<Buisness.AccessLevelEnumItems> _lstAccLevel;
        private readonly UserAttendance _userAttendance;
        private IContainer components;
        private PanelEx panelEx1;
        private LabelX LblUserName;
        private LabelX LblUserCode;
        private LabelX labelX3;
        private LabelX labelX1;
        private ButtonX BtnAccept;
        private ButtonX BtnCancel;
        private DataGridViewX DGrid;
        private DataGridViewX DGridDet;
        private BindingSource propertyInfoClassBindingSource;
        private BindingSource accessLevelClassBindingSource;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn checkedMasterDG;
        private DataGridViewTextBoxColumn persianNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn checkedSlaveDG;
        private DataGridViewTextBoxColumn persianNameDataGridViewTextBoxColumn1;
        /// <summary>
        /// Master row last entered; starting at -1 makes the first CellEnter always rebind the
        /// detail grid.
        /// </summary>
        private int _lastrow = -1;
        public FrmUseAccLevelNew(string contextGuid, UserAttendance userAttendance) : base(contextGuid,true,true)
        {
            _userAttendance = userAttendance;
            InitializeComponent();
            FillObjects();
            // The base form's OK_Click runs the same save handler as the accept button's Click,
            // which is wired in InitializeComponent.
            OK_Click += BtnAccept_Click;
            labelX1.Text = "کد کاربر";
           
        }
        /// <summary>
        /// متودفیل کردن آبجکت
        /// </summary>
        private void FillObjects()
        {
            try
            {
                // Must run after InitializeComponent, because it fills the binding source created
                // there.
                _lstAccLevel = Buisness.AccessLevelEnumItems.ListInfo(_userAttendance.AccessLevelSelf);
                accessLevelClassBindingSource.DataSource = _lstAccLevel;
                LblUserCode.Text = _userAttendance.Code.ToString();
                LblUserName.Text = _userAttendance.Name;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }

          
        }
        /// <summary>
        /// Each master row's box is set from its own detail items, which leaves the detail grid
        /// bound to the last row; the final SetGridDet call rebinds it to the current row.
        /// </summary>
        private void FrmUseAccLevelNew_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < DGrid.Rows.Count; i++)
            {
                SetGridMaster(i, true);
            }

            SetGridDet();
        }
        private void SetGridDet(int row=-1)
        {
            try
            {
                if (accessLevelClassBindingSource.Current == null)
                    return;
                // The default -1 uses the binding source's current item; any other value picks
                // that row's item by index, as the load loop does.
                var obj = row == -1
                    ? ((Buisness.AccessLevelEnumItems) accessLevelClassBindingSource.Current).Info
                    : ((Buisness.AccessLevelEnumItems)accessLevelClassBindingSource[row]).Info;
                propertyInfoClassBindingSource.DataSource = obj.ListInfo;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
         
        }

        
        /// <summary>
        /// Space is marked handled before the focus checks. It toggles a box only when the current
        /// cell is outside the checkbox column; when the checkbox column is current, nothing is
        /// toggled here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    if (DGrid.Focused)
                    {
                        if (DGrid.CurrentCell.ColumnIndex != checkedMasterDG.Index)
                            ChangeValOfDGrid();
                    }
                    else if (DGridDet.Focused)
                    {
                        if (DGridDet.CurrentCell.ColumnIndex != checkedSlaveDG.Index)
                            ChangeValOfDGridDet();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
         
        }

        private void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Rebinding only on a row change keeps the detail grid intact while the user moves
            // between columns of the same row.
            if (e.RowIndex != _lastrow)
            {
                _lastrow = e.RowIndex;
                SetGridDet();
            }
        }

        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                    return;

                if (e.ColumnIndex == checkedMasterDG.Index) //Checked
                {
                    ChangeValOfDGrid();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
          
        }

        private void ChangeValOfDGrid()
        {
            if (DGrid.SelectedRows.Count <= 0) return;
            // A null master value skips the toggle, but the refresh and change flag still happen.
            if (DGrid.SelectedRows[0].Cells[checkedMasterDG.Index] is DataGridViewCheckBoxCell cell &&
                cell.Value != null)
            {
                // Only Checked turns into FalseValue, so an Indeterminate box becomes Checked. For
                // example, Indeterminate becomes Checked and every detail box is set true; Checked
                // becomes Unchecked and every detail box is set false.
                cell.Value = (CheckBoxGridviewEnumType)cell.Value == CheckBoxGridviewEnumType.Checked ? cell.FalseValue : cell.TrueValue;
                for (var i = 0; i < DGridDet.RowCount; i++)
                {
                    if (!(DGridDet.Rows[i].Cells[checkedSlaveDG.Index] is DataGridViewCheckBoxCell cellDet)) continue;
                    cellDet.Value = (CheckBoxGridviewEnumType)cell.Value == CheckBoxGridviewEnumType.Checked ? cellDet.TrueValue : cellDet.FalseValue;
                }
            }
            DGridDet.Refresh();
            IsFormContentsChanged = true;
        }
        /// <summary>
        /// Flips the selected detail box, then recomputes the box of the master row holding the
        /// selection without rebinding, so the detail grid keeps its current items.
        /// </summary>
        private void ChangeValOfDGridDet()
        {
            if (DGridDet.SelectedRows[0].Cells[checkedSlaveDG.Index] is DataGridViewCheckBoxCell cell)
                cell.Value = !Convert.ToBoolean(cell.Value);
            IsFormContentsChanged = true;
            SetGridMaster(DGrid.SelectedCells[0].RowIndex, false);
        }
        private void SetGridMaster(int row, bool swSetGridDet)
        {
            // swTrue survives only if every detail value is true, and swFalse only if none is. For
            // example, true/false/true clears both flags, giving Indeterminate. An empty detail
            // grid keeps both flags, and since swFalse is tested first the result is Unchecked.
            var swTrue = true;
            var swFalse = true;
            if (swSetGridDet)
                SetGridDet(row);
            for (var i = 0; i < DGridDet.RowCount; i++)
            {
                // Each detail value is read as a bool.
                if ((bool)DGridDet.Rows[i].Cells[checkedSlaveDG.Index].Value == false)
                    swTrue = false;
                else
                {
                    swFalse = false;
                }
            }
            // The bounds check comes after the detail scan, so an out-of-range row still rebinds
            // and scans the detail grid but sets nothing.
            if (row >= DGrid.Rows.Count) return;
            if (!(DGrid.Rows[row].Cells[checkedMasterDG.Index] is DataGridViewCheckBoxCell cell) ||
                cell.Value == null) return;
            if (swFalse)
            {
                cell.Value = cell.FalseValue;
            }
            else if (swTrue)
            {
                cell.Value = cell.TrueValue;
            }
            else
            {
                cell.Value = cell.IndeterminateValue;
            }
        }
        /// <summary>
        /// On success the change flag is cleared before Close, with a result of OK. On failure the
        /// exception is logged and the form stays open.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                await _userAttendance.SaveAsync();
                IsFormContentsChanged = false;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void DGridDet_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                    return;

                if (e.ColumnIndex == checkedSlaveDG.Index) //Checked
                {
                    ChangeValOfDGridDet();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void DGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Commits any pending detail edit before a click on master content goes further.
            DGridDet.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Values written by ChangeValOfDGrid and SetGridMaster also raise this event, which
        /// rebinds the detail grid to the current master row.
        /// </summary>
        private void DGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            SetGridDet();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both grids are read-only, so boxes change only through the click and key handlers. The
        /// master check column is three-state with enum values, while the detail check column uses
        /// the strings "True" and "False".
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var detCellStyle = new DataGridViewCellStyle();
            var masterCellStyle = new DataGridViewCellStyle();
            panelEx1 = new PanelEx();
            DGridDet = new DataGridViewX();
            nameDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            checkedSlaveDG = new DataGridViewCheckBoxColumn();
            persianNameDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            propertyInfoClassBindingSource = new BindingSource(components);
            DGrid = new DataGridViewX();
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            checkedMasterDG = new DataGridViewCheckBoxColumn();
            persianNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            accessLevelClassBindingSource = new BindingSource(components);
            BtnCancel = new ButtonX();
            BtnAccept = new ButtonX();
            LblUserName = new LabelX();
            LblUserCode = new LabelX();
            labelX3 = new LabelX();
            labelX1 = new LabelX();
            panelEx1.SuspendLayout();
            ((ISupportInitialize)DGridDet).BeginInit();
            ((ISupportInitialize)propertyInfoClassBindingSource).BeginInit();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)accessLevelClassBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(DGridDet);
            panelEx1.Controls.Add(DGrid);
            panelEx1.Controls.Add(BtnCancel);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.Controls.Add(LblUserName);
            panelEx1.Controls.Add(LblUserCode);
            panelEx1.Controls.Add(labelX3);
            panelEx1.Controls.Add(labelX1);
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(800, 428);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // DGridDet
            // 
            DGridDet.AllowUserToAddRows = false;
            DGridDet.AllowUserToDeleteRows = false;
            DGridDet.AllowUserToResizeRows = false;
            detCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            detCellStyle.BackColor = SystemColors.Window;
            detCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            detCellStyle.ForeColor = SystemColors.ControlText;
            detCellStyle.SelectionBackColor = SystemColors.Highlight;
            detCellStyle.SelectionForeColor = SystemColors.ControlText;
            detCellStyle.WrapMode = DataGridViewTriState.False;
            DGridDet.AlternatingRowsDefaultCellStyle = detCellStyle;
            DGridDet.AutoGenerateColumns = false;
            DGridDet.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGridDet.Columns.AddRange(new DataGridViewColumn[] { nameDataGridViewTextBoxColumn1, checkedSlaveDG, persianNameDataGridViewTextBoxColumn1 });
            DGridDet.DataSource = propertyInfoClassBindingSource;
            DGridDet.DefaultCellStyle = detCellStyle;
            DGridDet.GridColor = Color.FromArgb(208, 215, 229);
            DGridDet.Location = new Point(12, 70);
            DGridDet.MultiSelect = false;
            DGridDet.Name = "DGridDet";
            DGridDet.ReadOnly = true;
            DGridDet.RowHeadersVisible = false;
            DGridDet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGridDet.Size = new Size(397, 299);
            DGridDet.TabIndex = 31;
            DGridDet.CellClick += DGridDet_CellClick;
            // 
            // nameDataGridViewTextBoxColumn1
            // 
            nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn1.HeaderText = "[نام]";
            nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
            nameDataGridViewTextBoxColumn1.ReadOnly = true;
            nameDataGridViewTextBoxColumn1.Visible = false;
            // 
            // checkedSlaveDG
            // 
            checkedSlaveDG.DataPropertyName = "Checked";
            checkedSlaveDG.FalseValue = "False";
            checkedSlaveDG.HeaderText = "  ";
            checkedSlaveDG.MinimumWidth = 20;
            checkedSlaveDG.Name = "checkedSlaveDG";
            checkedSlaveDG.ReadOnly = true;
            checkedSlaveDG.Resizable = DataGridViewTriState.True;
            checkedSlaveDG.SortMode = DataGridViewColumnSortMode.Automatic;
            checkedSlaveDG.TrueValue = "True";
            checkedSlaveDG.Width = 20;
            // 
            // persianNameDataGridViewTextBoxColumn1
            // 
            persianNameDataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            persianNameDataGridViewTextBoxColumn1.DataPropertyName = "PersianName";
            persianNameDataGridViewTextBoxColumn1.HeaderText = "[نام]";
            persianNameDataGridViewTextBoxColumn1.Name = "persianNameDataGridViewTextBoxColumn1";
            persianNameDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // propertyInfoClassBindingSource
            // 
            propertyInfoClassBindingSource.DataSource = typeof(Buisness.PropertyInfoClass);
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            masterCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            masterCellStyle.BackColor = SystemColors.Window;
            masterCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            masterCellStyle.ForeColor = SystemColors.ControlText;
            masterCellStyle.SelectionBackColor = SystemColors.Highlight;
            masterCellStyle.SelectionForeColor = SystemColors.ControlText;
            masterCellStyle.WrapMode = DataGridViewTriState.False;
            DGrid.AlternatingRowsDefaultCellStyle = masterCellStyle;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] { nameDataGridViewTextBoxColumn, checkedMasterDG, persianNameDataGridViewTextBoxColumn });
            DGrid.DataSource = accessLevelClassBindingSource;
            DGrid.DefaultCellStyle = masterCellStyle;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(415, 12);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(373, 357);
            DGrid.TabIndex = 30;
            DGrid.CellClick += DGrid_CellClick;
            DGrid.CellContentClick += DGrid_CellContentClick;
            DGrid.CellEndEdit += DGrid_CellEndEdit;
            DGrid.CellEnter += DGrid_CellEnter;
            DGrid.CellValueChanged += DGrid_CellValueChanged;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "[نام]";
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            nameDataGridViewTextBoxColumn.Visible = false;
            // 
            // checkedMasterDG
            // 
            checkedMasterDG.DataPropertyName = "Checked";
            checkedMasterDG.FalseValue = CheckBoxGridviewEnumType.Unchecked;
            checkedMasterDG.HeaderText = "  ";
            checkedMasterDG.IndeterminateValue = CheckBoxGridviewEnumType.Indeterminate;
            checkedMasterDG.MinimumWidth = 20;
            checkedMasterDG.Name = "checkedMasterDG";
            checkedMasterDG.ReadOnly = true;
            checkedMasterDG.Resizable = DataGridViewTriState.True;
            checkedMasterDG.SortMode = DataGridViewColumnSortMode.Automatic;
            checkedMasterDG.ThreeState = true;
            checkedMasterDG.TrueValue = CheckBoxGridviewEnumType.Checked;
            checkedMasterDG.Width = 20;
            // 
            // persianNameDataGridViewTextBoxColumn
            // 
            persianNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            persianNameDataGridViewTextBoxColumn.DataPropertyName = "PersianName";
            persianNameDataGridViewTextBoxColumn.HeaderText = "[نام]";
            persianNameDataGridViewTextBoxColumn.Name = "persianNameDataGridViewTextBoxColumn";
            persianNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // accessLevelClassBindingSource
            // 
            accessLevelClassBindingSource.DataSource = typeof(Buisness.AccessLevelEnumItems);
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            BtnCancel.DialogResult = DialogResult.Cancel;
            BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnCancel.ForeColor = Color.Black;
            BtnCancel.Image = Resources.stop;
            BtnCancel.ImagePosition = eImagePosition.Right;
            BtnCancel.Location = new Point(12, 375);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(107, 34);
            BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnCancel.TabIndex = 7;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnAccept.ForeColor = Color.Black;
            BtnAccept.Image = Resources.accept1;
            BtnAccept.ImagePosition = eImagePosition.Right;
            BtnAccept.Location = new Point(125, 375);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(107, 34);
            BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnAccept.TabIndex = 6;
            BtnAccept.Text = "[ثبت]  (F5)";
            BtnAccept.Click += BtnAccept_Click;
            // 
            // LblUserName
            // 
            LblUserName.BackgroundStyle.Class = "";
            LblUserName.BackgroundStyle.CornerType = eCornerType.Square;
            LblUserName.ForeColor = Color.DarkRed;
            LblUserName.Location = new Point(12, 41);
            LblUserName.Name = "LblUserName";
            LblUserName.Size = new Size(332, 23);
            LblUserName.TabIndex = 3;
            LblUserName.Text = "---------------";
            // 
            // LblUserCode
            // 
            LblUserCode.BackgroundStyle.Class = "";
            LblUserCode.BackgroundStyle.CornerType = eCornerType.Square;
            LblUserCode.ForeColor = Color.DarkRed;
            LblUserCode.Location = new Point(12, 12);
            LblUserCode.Name = "LblUserCode";
            LblUserCode.Size = new Size(332, 23);
            LblUserCode.TabIndex = 1;
            LblUserCode.Text = "---------------";
            // 
            // labelX3
            // 
            labelX3.BackgroundStyle.Class = "";
            labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            labelX3.Location = new Point(350, 41);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(59, 23);
            labelX3.TabIndex = 2;
            labelX3.Text = "[نام کاربری] :";
            // 
            // labelX1
            // 
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Location = new Point(350, 12);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(59, 23);
            labelX1.TabIndex = 0;
            labelX1.Text = "[UserCode] :";
            // 
            // FrmUseAccLevelNew
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(panelEx1);
            Name = "FrmUseAccLevelNew";
            StartPosition = FormStartPosition.CenterParent;
            Text = "[سطح دسترسی کاربر]";
            Load += FrmUseAccLevelNew_Load;
            Controls.SetChildIndex(panelEx1, 0);
            panelEx1.ResumeLayout(false);
            ((ISupportInitialize)DGridDet).EndInit();
            ((ISupportInitialize)propertyInfoClassBindingSource).EndInit();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)accessLevelClassBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
