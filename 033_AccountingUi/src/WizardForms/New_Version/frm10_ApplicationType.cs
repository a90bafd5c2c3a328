/*
 * A borderless wizard step where the user picks an application kind or opens the connection
 * settings. Clicking the panel, label or picture of the accounting or branch choice sets TypeApp
 * on the fiscal-year object passed in, then raises the application-select event with it and the
 * company. The connection choice raises an action request for the connection-string step instead,
 * and cancel raises a back request. Handler errors are logged, not rethrown.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using DevComponents.DotNetBar;
using FormCustom.UC;
using PacketParser.Entities;
using Serilog;

#endregion

namespace AccountingUi.WizardForms.New_Version;

public class frm10_ApplicationType : frmWizardBaseFrom
{
	#region Fields

	/// <summary>
	/// Makes Dispose run only once, even though FormClosed disposes the form before the framework
	/// may dispose it again.
	/// </summary>
	private bool _isDisposed;
	private IContainer components;
	private UcButtons btnCancel;
	private PanelEx pnlAccounting;
	private Label lblExit;
	private Label lblAccounting;
	private PictureBox picAccounting;
	private PanelEx pnlBaje;
	private Label lblBaje;
	private PictureBox picBaje;
	private PanelEx pnlHotel;
	private Label lblHotel;
	private PictureBox picHotel;
	private PanelEx pnlConnection;
	private Label lblConnection;
	private PictureBox picConnection;

	#endregion

	#region Properties

	public bool IsDisposed => _isDisposed || base.IsDisposed;

	public SqlCompany Company { get; private set; } = null!;

	/// <summary>
	/// The click handlers change TypeApp on the caller's own instance before raising the event.
	/// </summary>
	public SqlMaliYears MaliYear { get; private set; }

	#endregion

	#region Constructor & Destructor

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

	public frm10_ApplicationType(string contextGuid, SqlMaliYears obj, SqlCompany company, FiscalYearHolder holder) :
		base(contextGuid, holder)
	{
		try
		{
			InitializeComponent();
			// Must follow InitializeComponent, since btnCancel is null until then.
			btnCancel.ForeColor = System.Drawing.Color.White;
			Company = company;
			MaliYear = obj;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	#endregion

	#region Events

	/// <summary>
	/// The handlers are async void, so an exception from the awaited event must be caught here or
	/// it would escape to the UI thread.
	/// </summary>
	private async void btnCancel_OnClick(object sender, EventArgs e)
	{
		try
		{
			await FiscalYear.RaiseOnBackRequest(sender, e);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void frm05_WellCome_FormClosed(object sender, FormClosedEventArgs e)
	{
		Dispose(true);
	}

	private async void lblAccounting_Click(object sender, EventArgs e)
	{
		try
		{
			MaliYear.TypeApp = ENSource.Accounting;
			await FiscalYear.RaiseOnApplicationSelectAsync(MaliYear, Company);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void lblBaje_Click(object sender, EventArgs e)
	{
		try
		{
			MaliYear.TypeApp = ENSource.Baje;
			await FiscalYear.RaiseOnApplicationSelectAsync(MaliYear, Company);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void lblConnection_Click(object sender, EventArgs e)
	{
		try
		{
			// Leaves MaliYear and Company untouched and only asks the wizard to move to another
			// step.
			await FiscalYear.RaiseOnActionRequestAsync(EnLoginStep.ConnectionString);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	#endregion

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		btnCancel = new UcButtons();
		pnlAccounting = new PanelEx();
		lblAccounting = new Label();
		picAccounting = new PictureBox();
		lblExit = new Label();
		pnlBaje = new PanelEx();
		lblBaje = new Label();
		picBaje = new PictureBox();
		pnlHotel = new PanelEx();
		lblHotel = new Label();
		picHotel = new PictureBox();
		pnlConnection = new PanelEx();
		lblConnection = new Label();
		picConnection = new PictureBox();
		pnlAccounting.SuspendLayout();
		((ISupportInitialize)picAccounting).BeginInit();
		pnlBaje.SuspendLayout();
		((ISupportInitialize)picBaje).BeginInit();
		pnlHotel.SuspendLayout();
		((ISupportInitialize)picHotel).BeginInit();
		pnlConnection.SuspendLayout();
		((ISupportInitialize)picConnection).BeginInit();
		SuspendLayout();
		// 
		// btnCancel
		// 
		btnCancel.Anchor =  AnchorStyles.Bottom |
		                    AnchorStyles.Left | AnchorStyles.Right;
		btnCancel.BackColor = System.Drawing.Color.Transparent;
		btnCancel.CornerType = EnButtonCornerType.btnCornerCut;
		btnCancel.DisplayText = "[انصراف]";
		btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
		btnCancel.IsShowMoreDetails = false;
		btnCancel.Location = new System.Drawing.Point(12, 462);
		btnCancel.Margin = new Padding(4, 5, 4, 5);
		btnCancel.Name = "btnCancel";
		btnCancel.RightToLeft = RightToLeft.Yes;
		btnCancel.Size = new System.Drawing.Size(342, 33);
		btnCancel.TabIndex = 2;
		btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 12F);
		btnCancel.Type = EnButtonType.Default;
		btnCancel.OnClick += btnCancel_OnClick;
		// 
		// pnlAccounting
		// 
		pnlAccounting.Anchor =  AnchorStyles.Top |
		                        AnchorStyles.Left | AnchorStyles.Right;
		pnlAccounting.CanvasColor = System.Drawing.Color.Transparent;
		pnlAccounting.Controls.Add(lblAccounting);
		pnlAccounting.Controls.Add(picAccounting);
		pnlAccounting.Cursor = Cursors.Hand;
		pnlAccounting.DisabledBackColor = System.Drawing.Color.Empty;
		pnlAccounting.Location = new System.Drawing.Point(12, 53);
		pnlAccounting.Margin = new Padding(4, 5, 4, 5);
		pnlAccounting.Name = "pnlAccounting";
		pnlAccounting.Size = new System.Drawing.Size(342, 62);
		pnlAccounting.Style.BackColor1.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlAccounting.Style.BackColor2.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlAccounting.Style.BorderColor.Color = System.Drawing.Color.FromArgb(64, 64, 64);
		pnlAccounting.Style.BorderWidth = 2;
		pnlAccounting.Style.CornerDiameter = 10;
		pnlAccounting.Style.CornerType = eCornerType.Diagonal;
		pnlAccounting.TabIndex = 38;
		pnlAccounting.Click += lblAccounting_Click;
		// 
		// lblAccounting
		// 
		lblAccounting.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		lblAccounting.AutoSize = true;
		lblAccounting.BackColor = System.Drawing.Color.Transparent;
		lblAccounting.Cursor = Cursors.Hand;
		lblAccounting.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		lblAccounting.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
		lblAccounting.Location = new System.Drawing.Point(126, 18);
		lblAccounting.Margin = new Padding(4, 0, 4, 0);
		lblAccounting.Name = "lblAccounting";
		lblAccounting.Size = new System.Drawing.Size(139, 24);
		lblAccounting.TabIndex = 39;
		lblAccounting.Text = "[نرم افزار حسابداری]";
		lblAccounting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		lblAccounting.Click += lblAccounting_Click;
		// 
		// picAccounting
		// 
		picAccounting.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		picAccounting.BackColor = System.Drawing.Color.Transparent;
		picAccounting.Cursor = Cursors.Hand;
		picAccounting.Image = global::AccountingUi.Properties.Resources.Accounting;
		picAccounting.Location = new System.Drawing.Point(272, 9);
		picAccounting.Name = "picAccounting";
		picAccounting.Size = new System.Drawing.Size(60, 42);
		picAccounting.SizeMode = PictureBoxSizeMode.Zoom;
		picAccounting.TabIndex = 61;
		picAccounting.TabStop = false;
		picAccounting.Click += lblAccounting_Click;
		// 
		// lblExit
		// 
		lblExit.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		lblExit.AutoSize = true;
		lblExit.BackColor = System.Drawing.Color.Transparent;
		lblExit.Cursor = Cursors.Hand;
		lblExit.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		lblExit.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
		lblExit.Location = new System.Drawing.Point(131, 9);
		lblExit.Margin = new Padding(4, 0, 4, 0);
		lblExit.Name = "lblExit";
		lblExit.Size = new System.Drawing.Size(227, 24);
		lblExit.TabIndex = 39;
		lblExit.Text = "[نوع نرم افزار خود را انتخاب نمایید]";
		lblExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// pnlBaje
		// 
		pnlBaje.Anchor =  AnchorStyles.Top |
		                  AnchorStyles.Left | AnchorStyles.Right;
		pnlBaje.CanvasColor = System.Drawing.Color.Transparent;
		pnlBaje.Controls.Add(lblBaje);
		pnlBaje.Controls.Add(picBaje);
		pnlBaje.Cursor = Cursors.Hand;
		pnlBaje.DisabledBackColor = System.Drawing.Color.Empty;
		pnlBaje.Location = new System.Drawing.Point(12, 134);
		pnlBaje.Margin = new Padding(4, 5, 4, 5);
		pnlBaje.Name = "pnlBaje";
		pnlBaje.Size = new System.Drawing.Size(342, 62);
		pnlBaje.Style.BackColor1.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlBaje.Style.BackColor2.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlBaje.Style.BorderColor.Color = System.Drawing.Color.FromArgb(64, 64, 64);
		pnlBaje.Style.BorderWidth = 2;
		pnlBaje.Style.CornerDiameter = 10;
		pnlBaje.Style.CornerType = eCornerType.Diagonal;
		pnlBaje.TabIndex = 38;
		pnlBaje.Click += lblBaje_Click;
		// 
		// lblBaje
		// 
		lblBaje.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		lblBaje.AutoSize = true;
		lblBaje.BackColor = System.Drawing.Color.Transparent;
		lblBaje.Cursor = Cursors.Hand;
		lblBaje.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		lblBaje.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
		lblBaje.Location = new System.Drawing.Point(92, 20);
		lblBaje.Margin = new Padding(4, 0, 4, 0);
		lblBaje.Name = "lblBaje";
		lblBaje.Size = new System.Drawing.Size(173, 24);
		lblBaje.TabIndex = 39;
		lblBaje.Text = "[نرم افزار حسابداری شعب]";
		lblBaje.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		lblBaje.Click += lblBaje_Click;
		// 
		// picBaje
		// 
		picBaje.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		picBaje.BackColor = System.Drawing.Color.Transparent;
		picBaje.Cursor = Cursors.Hand;
		picBaje.Image = global::AccountingUi.Properties.Resources.Branch_accounting;
		picBaje.Location = new System.Drawing.Point(272, 9);
		picBaje.Name = "picBaje";
		picBaje.Size = new System.Drawing.Size(60, 42);
		picBaje.SizeMode = PictureBoxSizeMode.Zoom;
		picBaje.TabIndex = 61;
		picBaje.TabStop = false;
		picBaje.Click += lblBaje_Click;
		// 
		// pnlHotel
		// 
		pnlHotel.Anchor =  AnchorStyles.Top |
		                   AnchorStyles.Left | AnchorStyles.Right;
		pnlHotel.CanvasColor = System.Drawing.Color.Transparent;
		pnlHotel.Controls.Add(lblHotel);
		pnlHotel.Controls.Add(picHotel);
		pnlHotel.Cursor = Cursors.Default;
		pnlHotel.DisabledBackColor = System.Drawing.Color.Empty;
		pnlHotel.Location = new System.Drawing.Point(12, 211);
		pnlHotel.Margin = new Padding(4, 5, 4, 5);
		pnlHotel.Name = "pnlHotel";
		pnlHotel.Size = new System.Drawing.Size(342, 62);
		pnlHotel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlHotel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlHotel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(64, 64, 64);
		pnlHotel.Style.BorderWidth = 2;
		pnlHotel.Style.CornerDiameter = 10;
		pnlHotel.Style.CornerType = eCornerType.Diagonal;
		pnlHotel.TabIndex = 38;
		// 
		// lblHotel
		// 
		lblHotel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		lblHotel.AutoSize = true;
		lblHotel.BackColor = System.Drawing.Color.Transparent;
		lblHotel.Cursor = Cursors.Default;
		lblHotel.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		lblHotel.ForeColor = System.Drawing.Color.FromArgb(152, 152, 152);
		lblHotel.Location = new System.Drawing.Point(135, 18);
		lblHotel.Margin = new Padding(4, 0, 4, 0);
		lblHotel.Name = "lblHotel";
		lblHotel.Size = new System.Drawing.Size(130, 24);
		lblHotel.TabIndex = 39;
		lblHotel.Text = "[نرم افزار هتلداری]";
		lblHotel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// picHotel
		// 
		picHotel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		picHotel.BackColor = System.Drawing.Color.Transparent;
		picHotel.Cursor = Cursors.Default;
		picHotel.Image = global::AccountingUi.Properties.Resources.Hotel_management;
		picHotel.Location = new System.Drawing.Point(272, 9);
		picHotel.Name = "picHotel";
		picHotel.Size = new System.Drawing.Size(60, 42);
		picHotel.SizeMode = PictureBoxSizeMode.Zoom;
		picHotel.TabIndex = 61;
		picHotel.TabStop = false;
		// 
		// pnlConnection
		// 
		pnlConnection.Anchor =  AnchorStyles.Top |
		                        AnchorStyles.Left | AnchorStyles.Right;
		pnlConnection.CanvasColor = System.Drawing.Color.Transparent;
		pnlConnection.Controls.Add(lblConnection);
		pnlConnection.Controls.Add(picConnection);
		pnlConnection.Cursor = Cursors.Hand;
		pnlConnection.DisabledBackColor = System.Drawing.Color.Empty;
		pnlConnection.Location = new System.Drawing.Point(12, 292);
		pnlConnection.Margin = new Padding(4, 5, 4, 5);
		pnlConnection.Name = "pnlConnection";
		pnlConnection.Size = new System.Drawing.Size(342, 62);
		pnlConnection.Style.BackColor1.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlConnection.Style.BackColor2.Color = System.Drawing.Color.FromArgb(225, 225, 225);
		pnlConnection.Style.BorderColor.Color = System.Drawing.Color.FromArgb(64, 64, 64);
		pnlConnection.Style.BorderWidth = 2;
		pnlConnection.Style.CornerDiameter = 10;
		pnlConnection.Style.CornerType = eCornerType.Diagonal;
		pnlConnection.TabIndex = 38;
		pnlConnection.Click += lblConnection_Click;
		// 
		// lblConnection
		// 
		lblConnection.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		lblConnection.AutoSize = true;
		lblConnection.BackColor = System.Drawing.Color.Transparent;
		lblConnection.Cursor = Cursors.Hand;
		lblConnection.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular,
		                                System.Drawing.GraphicsUnit.Point, 178);
		lblConnection.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
		lblConnection.Location = new System.Drawing.Point(140, 18);
		lblConnection.Margin = new Padding(4, 0, 4, 0);
		lblConnection.Name = "lblConnection";
		lblConnection.Size = new System.Drawing.Size(125, 24);
		lblConnection.TabIndex = 39;
		lblConnection.Text = "[پارامترهای اتصال]";
		lblConnection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		lblConnection.Click += lblConnection_Click;
		// 
		// picConnection
		// 
		picConnection.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		picConnection.BackColor = System.Drawing.Color.Transparent;
		picConnection.Cursor = Cursors.Hand;
		picConnection.Image = global::AccountingUi.Properties.Resources.Connection_parameter;
		picConnection.Location = new System.Drawing.Point(272, 9);
		picConnection.Name = "picConnection";
		picConnection.Size = new System.Drawing.Size(60, 42);
		picConnection.SizeMode = PictureBoxSizeMode.Zoom;
		picConnection.TabIndex = 61;
		picConnection.TabStop = false;
		picConnection.Click += lblConnection_Click;
		// 
		// frm10_ApplicationType
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = System.Drawing.SystemColors.Control;
		BackgroundImage = global::AccountingUi.Properties.Resources.RightSide;
		ClientSize = new System.Drawing.Size(371, 509);
		ControlBox = false;
		Controls.Add(lblExit);
		Controls.Add(pnlConnection);
		Controls.Add(pnlBaje);
		Controls.Add(pnlHotel);
		Controls.Add(pnlAccounting);
		Controls.Add(btnCancel);
		Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular,
		                               System.Drawing.GraphicsUnit.Point, 178);
		FormBorderStyle = FormBorderStyle.None;
		Margin = new Padding(4, 5, 4, 5);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frm10_ApplicationType";
		StartPosition = FormStartPosition.CenterScreen;
		TransparencyKey = System.Drawing.Color.Gainsboro;
		FormClosed += frm05_WellCome_FormClosed;
		pnlAccounting.ResumeLayout(false);
		pnlAccounting.PerformLayout();
		((ISupportInitialize)picAccounting).EndInit();
		pnlBaje.ResumeLayout(false);
		pnlBaje.PerformLayout();
		((ISupportInitialize)picBaje).EndInit();
		pnlHotel.ResumeLayout(false);
		pnlHotel.PerformLayout();
		((ISupportInitialize)picHotel).EndInit();
		pnlConnection.ResumeLayout(false);
		pnlConnection.PerformLayout();
		((ISupportInitialize)picConnection).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	#endregion
}
