/*
 * Lists records joined with their type names in a read-only grid and opens FRMCompanyADD to add or
 * edit them. Load runs a stored procedure and fills DsSetting's sp_UserATT_JoinWithType table,
 * which the grid shows through SpUserATTJoinWithTypeBindingSource; the table is filled only in
 * Load. Insert opens the dialog with an empty name, which is add mode. Update passes the Name cell
 * of the current row, which is edit mode. The Insert, Delete, F7 and Escape keys map to the three
 * buttons and to closing the form.
 */
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.ApllicationSettings.Company
{
    public class FRMCompanyMain : CacheBaseForm
	{
		private System.ComponentModel.Container components = null;

		internal DataGridView DGrid;

		internal Button BTNUpdate;

		internal Button BTNInsert;

		internal Button BTNDelete;

		internal BindingSource SpUserATTJoinWithTypeBindingSource;

		internal DsSetting DsSetting;

		internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn1;

		internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn2;

		internal DataGridViewTextBoxColumn DGName;

		internal DataGridViewTextBoxColumn TypeNameDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn TypeDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn ValueDataGridViewTextBoxColumn;

		public FRMCompanyMain(string contextGuid) : base(contextGuid)
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// KeyPreview is on, so the form sees these keys before the focused control; PerformClick
		/// routes each key through the same handler as its button.
		/// </summary>
		public void FRMCompanyMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Insert)
                {
                    BTNInsert.PerformClick();
                    return;
                }
                if (e.KeyCode == Keys.Delete)
                {
                    BTNDelete.PerformClick();
                    return;
                }
                if (e.KeyCode == Keys.F7)
                {
                    BTNUpdate.PerformClick();
                    return;
                }
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

		public void FRMCompanyMain_Load(object sender, EventArgs e)
        {
            try
            {
                using SqlConnection dataBase = new(base.ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("", dataBase);
                using SqlDataAdapter adapter = new(cmd);
                
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[sp_UserATT_JoinWithType]";
                dataBase.Open();
                cmd.ExecuteNonQuery();
                dataBase.Close();
                
                // Fill opens the closed connection itself and runs the command again to load the
                // rows the grid shows.
                adapter.Fill(DsSetting.sp_UserATT_JoinWithType);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
		}

		public void BTNDelete_Click(object sender, EventArgs e)
		{
		}

		public void BTNInsert_Click(object sender, EventArgs e)
        {
            try
            {
                FRMCompanyADD frmCompanyAdd = new FRMCompanyADD(ContextGuid, "");
                FormCustom.Utilities.CheckVisibility(this);
                // ShowDialog with this form as owner blocks until the dialog closes; its result is
                // not read.
                frmCompanyAdd.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

		public void BTNUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Both guards return silently when there is nothing to edit: no rows, or no
                // current row.
                if (DGrid.RowCount == 0)
                {
                    return;
                }
                if (DGrid.CurrentRow == null)
                {
                    return;
                }
                // The DGName cell holds the record's Name, which the dialog uses to load the
                // record and as the original name when saving; a null cell throws here and is only
                // logged.
                FRMCompanyADD frmCompanyAdd = new FRMCompanyADD(ContextGuid, DGrid[DGName.Index, DGrid.CurrentRow.Index].Value.ToString());
                FormCustom.Utilities.CheckVisibility(this);
                frmCompanyAdd.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			checked
			{
				try
				{
					if (disposing && components != null)
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		/// <summary>
		/// AutoGenerateColumns is off, so the grid shows only the columns passed to AddRange: Name,
		/// TypeName, a hidden Type and Value.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMCompanyMain_KeyDown);
			base.Load += new System.EventHandler(FRMCompanyMain_Load);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMCompanyMain));
			DGrid = new System.Windows.Forms.DataGridView();
			BTNUpdate = new System.Windows.Forms.Button();
			BTNUpdate.Click += new System.EventHandler(BTNUpdate_Click);
			BTNInsert = new System.Windows.Forms.Button();
			BTNInsert.Click += new System.EventHandler(BTNInsert_Click);
			BTNDelete = new System.Windows.Forms.Button();
			BTNDelete.Click += new System.EventHandler(BTNDelete_Click);
			SpUserATTJoinWithTypeBindingSource = new System.Windows.Forms.BindingSource(components);
			DsSetting = new AccountingUi.Setting.ApllicationSettings.Company.DsSetting();
			DataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			DGName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			TypeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			TypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			ValueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)SpUserATTJoinWithTypeBindingSource).BeginInit();
			((System.ComponentModel.ISupportInitialize)DsSetting).BeginInit();
			SuspendLayout();
			DGrid.AllowUserToAddRows = false;
			DGrid.AllowUserToDeleteRows = false;
			DGrid.AllowUserToResizeRows = false;
			DGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			DGrid.AutoGenerateColumns = false;
			DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[4] { DGName, TypeNameDataGridViewTextBoxColumn, TypeDataGridViewTextBoxColumn, ValueDataGridViewTextBoxColumn });
			DGrid.DataSource = SpUserATTJoinWithTypeBindingSource;
			DGrid.Location = new System.Drawing.Point(110, 12);
			DGrid.Name = "DGrid";
			DGrid.ReadOnly = true;
			DGrid.RowHeadersVisible = false;
			DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			DGrid.Size = new System.Drawing.Size(553, 367);
			DGrid.TabIndex = 0;
			BTNUpdate.Image = ((System.Drawing.Image)(resources.GetObject("BTNUpdate.Image")));
			BTNUpdate.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			BTNUpdate.Location = new System.Drawing.Point(12, 100);
			BTNUpdate.Name = "BTNUpdate";
			BTNUpdate.Size = new System.Drawing.Size(92, 38);
			BTNUpdate.TabIndex = 18;
			BTNUpdate.TabStop = false;
			BTNUpdate.Text = "ویرایش       ";
			BTNUpdate.UseVisualStyleBackColor = true;
			BTNInsert.Image = ((System.Drawing.Image)(resources.GetObject("BTNInsert.Image")));
			BTNInsert.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			BTNInsert.Location = new System.Drawing.Point(12, 56);
			BTNInsert.Name = "BTNInsert";
			BTNInsert.Size = new System.Drawing.Size(92, 38);
			BTNInsert.TabIndex = 17;
			BTNInsert.TabStop = false;
			BTNInsert.Text = "اضافه        ";
			BTNInsert.UseVisualStyleBackColor = true;
			BTNDelete.Image = ((System.Drawing.Image)(resources.GetObject("BTNDelete.Image")));
			BTNDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			BTNDelete.Location = new System.Drawing.Point(12, 12);
			BTNDelete.Name = "BTNDelete";
			BTNDelete.Size = new System.Drawing.Size(92, 38);
			BTNDelete.TabIndex = 16;
			BTNDelete.TabStop = false;
			BTNDelete.Text = "حذف        ";
			BTNDelete.UseVisualStyleBackColor = true;
			SpUserATTJoinWithTypeBindingSource.DataMember = "sp_UserATT_JoinWithType";
			SpUserATTJoinWithTypeBindingSource.DataSource = DsSetting;
			DsSetting.DataSetName = "DsSetting";
			DsSetting.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			DataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			DataGridViewTextBoxColumn1.DataPropertyName = "Value";
			DataGridViewTextBoxColumn1.HeaderText = "مقدار";
			DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
			DataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			DataGridViewTextBoxColumn2.DataPropertyName = "Value";
			DataGridViewTextBoxColumn2.HeaderText = "مقدار";
			DataGridViewTextBoxColumn2.Name = "DataGridViewTextBoxColumn2";
			DataGridViewTextBoxColumn2.ReadOnly = true;
			DGName.DataPropertyName = "Name";
			DGName.HeaderText = "عنوان";
			DGName.Name = "DGName";
			DGName.ReadOnly = true;
			TypeNameDataGridViewTextBoxColumn.DataPropertyName = "TypeName";
			TypeNameDataGridViewTextBoxColumn.HeaderText = "نوع";
			TypeNameDataGridViewTextBoxColumn.Name = "TypeNameDataGridViewTextBoxColumn";
			TypeNameDataGridViewTextBoxColumn.ReadOnly = true;
			TypeDataGridViewTextBoxColumn.DataPropertyName = "Type";
			TypeDataGridViewTextBoxColumn.HeaderText = "Type";
			TypeDataGridViewTextBoxColumn.Name = "TypeDataGridViewTextBoxColumn";
			TypeDataGridViewTextBoxColumn.ReadOnly = true;
			TypeDataGridViewTextBoxColumn.Visible = false;
			ValueDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			ValueDataGridViewTextBoxColumn.DataPropertyName = "Value";
			ValueDataGridViewTextBoxColumn.HeaderText = "مقدار";
			ValueDataGridViewTextBoxColumn.Name = "ValueDataGridViewTextBoxColumn";
			ValueDataGridViewTextBoxColumn.ReadOnly = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(675, 391);
			base.Controls.Add(BTNUpdate);
			base.Controls.Add(BTNInsert);
			base.Controls.Add(BTNDelete);
			base.Controls.Add(DGrid);
			Font = new System.Drawing.Font("Tahoma", 8.25f);
			base.KeyPreview = true;
			base.Name = "FRMCompanyMain";
			RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "مشخصات فروشگاه";
			((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)SpUserATTJoinWithTypeBindingSource).EndInit();
			((System.ComponentModel.ISupportInitialize)DsSetting).EndInit();
			ResumeLayout(false);
		}
	}
}
