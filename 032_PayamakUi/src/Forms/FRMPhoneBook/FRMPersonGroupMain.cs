/*
 * A dialog that shows phone book groups in a read-only grid and fills it in the background.
 * Opening the form, a confirmed add and a confirmed edit each cancel the previous load token,
 * create a new one with a 60-second timeout, and start LoadDataAsync on a thread-pool task. That
 * method fetches every group, waits until the window handle exists, and then assigns the list to
 * the binding source on the UI thread through BeginInvoke. ID and NameDG read the grid's current
 * row. Double-clicking a row closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Serilog;
using FormCustom.Cache;

namespace PayamakUi.Forms.FRMPhoneBook;

public class FRMPersonGroupMain : CacheBaseForm
{
	private PayamakDAL.Business.PhonBookGroup _cls;

	private IContainer components;

	internal DataGridViewTextBoxColumn DGID;

	internal DataGridViewTextBoxColumn DGName;

	internal DataGridViewTextBoxColumn DescriptionDataGridViewTextBoxColumn;

	internal DataGridViewCheckBoxColumn StatuseDataGridViewCheckBoxColumn;

	internal BindingSource PhoneBookGroupBindingSource;

	internal DevComponents.DotNetBar.PanelEx PanelEx1;

	internal DevComponents.DotNetBar.ButtonX BtnDelete;

	internal DevComponents.DotNetBar.ButtonX BtnEdit;

	internal DevComponents.DotNetBar.ButtonX BtnAdd;

	internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;

	internal DataGridViewTextBoxColumn IDgroup;

	internal DataGridViewTextBoxColumn DGridName;

	internal DataGridViewCheckBoxColumn STDataGridViewCheckBoxColumn;

	internal DataGridViewTextBoxColumn ParentIDDataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn LevelDataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn SubGroupsDataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn SubPhooneBooksDataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn CodeDataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field1DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field2DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field3DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field4DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field5DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field6DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field7DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field8DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field9DataGridViewTextBoxColumn;

	internal DataGridViewTextBoxColumn Field10DataGridViewTextBoxColumn;

	internal DataGridViewImageColumn IMG1DataGridViewImageColumn;

	internal DataGridViewImageColumn IMG2DataGridViewImageColumn;

	internal DataGridViewImageColumn IMG3DataGridViewImageColumn;

	internal DataGridViewImageColumn IMG4DataGridViewImageColumn;

	internal DataGridViewImageColumn Byte1DataGridViewImageColumn;

	internal DataGridViewImageColumn Byte2DataGridViewImageColumn;

	internal DataGridViewImageColumn Byte3DataGridViewImageColumn;

	internal DataGridViewTextBoxColumn GUIDDataGridViewTextBoxColumn;

	internal DataGridViewCheckBoxColumn CheckDataGridViewCheckBoxColumn;

	/// <summary>
	/// Shared by every reload path. Cancelling it makes an older, still-running load drop its
	/// result instead of overwriting newer data.
	/// </summary>
	private System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();

	public event DeleteEventHandler Delete;

	public FRMPersonGroupMain(string ContextGuid):base(ContextGuid)
	{
		InitializeComponent();
	}

	private void FRMPersonGroupMain_Load(object sender, EventArgs e)
	{
		try
		{
			tokenSource?.Cancel();
			// 60000 ms means a load that has not finished within one minute is cancelled.
			tokenSource = new System.Threading.CancellationTokenSource(60000);
			var tkn = tokenSource.Token;
			// The task is discarded, so LoadDataAsync catches and logs its own exceptions.
			_ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(tkn));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async System.Threading.Tasks.Task LoadDataAsync(System.Threading.CancellationToken token)
	{
		try
		{
			var ret = await PayamakDAL.Business.PhonBookGroup.GetAllAsync(token);
			// BeginInvoke needs a window handle, so the loop polls every 300 ms until one exists.
			// It stops early if the form is disposed or the token is cancelled.
			while (!IsHandleCreated)
			{
				await System.Threading.Tasks.Task.Delay(300);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			BeginInvoke(new Action(() =>
			{
				try
				{
					// Checked again on the UI thread, because the form may close or a newer load
					// may start between queueing this delegate and running it.
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
					PhoneBookGroupBindingSource.DataSource = ret.value;
				}
				catch (Exception exception)
				{
					Log.Error(exception, "");
				}
			}));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public short ID
	{
		get
		{
			try
			{
				// An empty grid gives 0.
				if (DGrid.RowCount == 0)
				{
					return 0;
				}
				// The IDgroup cell text is parsed as a short, so a cell holding "12" gives 12. A
				// null cell, a missing current row or text outside the short range throws, and the
				// catch below logs it and returns 0.
				return short.Parse(DGrid[IDgroup.Index, DGrid.CurrentRow.Index].Value.ToString());
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
			return 0;
		}
	}

	public string NameDG
	{
		get
		{
			try
			{
				if (DGrid.RowCount == 0)
				{
					return "";
				}
				// Empty text comes back both for an empty grid and for any failure caught below.
				return DGrid[DGridName.Index, DGrid.CurrentRow.Index].Value.ToString();
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
			return "";
		}
	}

	private void FRMPersonGroupMain_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			// KeyPreview is on, so these keys reach the form before the focused control.
			switch (e.KeyCode)
			{
			case Keys.Escape:
				DialogResult = DialogResult.Cancel;
				Close();
				break;
			case Keys.Insert:
				BtnAdd.PerformClick();
				break;
			case Keys.F7:
				BtnEdit.PerformClick();
				break;
			case Keys.Delete:
				BtnDelete.PerformClick();
				break;
			case Keys.Return:
				// Enter moves focus to the next control instead of confirming.
				SendKeys.Send("{Tab}");
				break;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void BtnAdd_Click_1(object sender, EventArgs e)
	{
		try
		{
			// Keyboard shortcuts reach this handler through PerformClick, so the button's state is
			// checked here as well.
			if (!BtnAdd.Visible || !BtnAdd.Enabled)
			{
				return;
			}
			var frmPersonGroup = new FRMPersonGroup(ContextGuid);
			if (frmPersonGroup.ShowDialog(this) == DialogResult.OK)
			{
				tokenSource?.Cancel();
				tokenSource = new System.Threading.CancellationTokenSource(60000);
				var tkn = tokenSource.Token;
				_ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(tkn));
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BtnEdit_Click_1(object sender, EventArgs e)
		{
			try
			{
				if (!BtnEdit.Enabled || !BtnEdit.Visible)
				{
					return;
				}

				// Focus goes to the grid first. ID <= 0 then means the grid is empty or the cell
				// could not be parsed, and no edit dialog opens.
				DGrid.Focus();
				if (ID <= 0)
				{
					return;
				}

				string guid = ContextGuid;
				// The group is fetched while the UI thread waits on the await. The editor opens
				// only after the fetch completes.
				var group = await PayamakDAL.Business.PhonBookGroup.GetAsync(ID);
				var frm = new FRMPersonGroup(guid, group);
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					tokenSource?.Cancel();
					tokenSource = new System.Threading.CancellationTokenSource(60000);
					var tkn = tokenSource.Token;
					_ = System.Threading.Tasks.Task.Run(() => LoadDataAsync(tkn));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

	private void DGrid_DoubleClick_1(object sender, EventArgs e)
	{
		try
		{
			// Double-clicking confirms the selection, and the dialog returns OK.
			DialogResult = DialogResult.OK;
			Close();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	protected override void Dispose(bool disposing)
	{
		components?.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMPersonGroupMain));
			var dataGridViewCellStyle1 = new DataGridViewCellStyle();
			var dataGridViewCellStyle2 = new DataGridViewCellStyle();
			PhoneBookGroupBindingSource = new BindingSource(components);
			PanelEx1 = new DevComponents.DotNetBar.PanelEx();
			BtnDelete = new DevComponents.DotNetBar.ButtonX();
			BtnEdit = new DevComponents.DotNetBar.ButtonX();
			BtnAdd = new DevComponents.DotNetBar.ButtonX();
			DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
			((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource).BeginInit();
			PanelEx1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
			SuspendLayout();
			//
			// PanelEx1
			//
			PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			PanelEx1.Controls.Add(BtnDelete);
			PanelEx1.Controls.Add(BtnEdit);
			PanelEx1.Controls.Add(BtnAdd);
			PanelEx1.Controls.Add(DGrid);
			PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
			PanelEx1.Dock = DockStyle.Fill;
			PanelEx1.Location = new System.Drawing.Point(0, 0);
			PanelEx1.Name = "PanelEx1";
			PanelEx1.Size = new System.Drawing.Size(300, 171);
			PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			PanelEx1.Style.GradientAngle = 90;
			PanelEx1.TabIndex = 0;
			//
			// BtnDelete
			//
			BtnDelete.AccessibleRole = AccessibleRole.PushButton;
			BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			BtnDelete.Image = (System.Drawing.Image)resources.GetObject("BtnDelete.Image");
			BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			BtnDelete.Location = new System.Drawing.Point(4, 81);
			BtnDelete.Name = "BtnDelete";
			BtnDelete.Size = new System.Drawing.Size(43, 33);
			BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			BtnDelete.TabIndex = 14;
			//
			// BtnEdit
			//
			BtnEdit.AccessibleRole = AccessibleRole.PushButton;
			BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			BtnEdit.Image = (System.Drawing.Image)resources.GetObject("BtnEdit.Image");
			BtnEdit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			BtnEdit.Location = new System.Drawing.Point(4, 42);
			BtnEdit.Name = "BtnEdit";
			BtnEdit.RightToLeft = RightToLeft.Yes;
			BtnEdit.Size = new System.Drawing.Size(43, 33);
			BtnEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			BtnEdit.TabIndex = 13;
			BtnEdit.Click += new EventHandler(BtnEdit_Click_1);
			//
			// BtnAdd
			//
			BtnAdd.AccessibleRole = AccessibleRole.PushButton;
			BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			BtnAdd.Image = (System.Drawing.Image)resources.GetObject("BtnAdd.Image");
			BtnAdd.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			BtnAdd.Location = new System.Drawing.Point(4, 3);
			BtnAdd.Name = "BtnAdd";
			BtnAdd.Size = new System.Drawing.Size(43, 33);
			BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			BtnAdd.TabIndex = 12;
			BtnAdd.Click += new EventHandler(BtnAdd_Click_1);
			//
			// DGrid
			//
			DGrid.AllowUserToAddRows = false;
			DGrid.AllowUserToDeleteRows = false;
			DGrid.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			DGrid.AutoGenerateColumns = false;
			DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			DGrid.DataSource = PhoneBookGroupBindingSource;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			DGrid.DefaultCellStyle = dataGridViewCellStyle2;
			DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			DGrid.Location = new System.Drawing.Point(53, 3);
			DGrid.Name = "DGrid";
			DGrid.ReadOnly = true;
			DGrid.RowHeadersVisible = false;
			DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			DGrid.Size = new System.Drawing.Size(243, 165);
			DGrid.TabIndex = 11;
			DGrid.DoubleClick += new EventHandler(DGrid_DoubleClick_1);
			//
			// FRMPersonGroupMain
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(300, 171);
			Controls.Add(PanelEx1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			KeyPreview = true;
			Load += new EventHandler(FRMPersonGroupMain_Load);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FRMPersonGroupMain";
			RightToLeft = RightToLeft.Yes;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "گروه مخاطبین";
			((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource).EndInit();
			PanelEx1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
			ResumeLayout(false);
		}

	#region Events

	/// <summary>
	/// The handler takes no arguments, so subscribers get no information about the deleted group.
	/// </summary>
	public delegate void DeleteEventHandler();

	#endregion Events


}
