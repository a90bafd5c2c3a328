/*
 * A step-by-step checkout form keeps a stack of ICheckout pages and shows the top one inside
 * pnlContent. The first page is a welcome page built around a Checkout object that is created once
 * here. Next asks the current page for its successor and pushes it. Back pops the stack and shows
 * the previous page again. Button states follow the stack depth and whether the new top page has a
 * successor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORCheckout;

namespace TimeAttendanceUI.Forms.Checkout;

public class FrmCheckoutMain : FormCustom.BaseForm, ICheckout
{
	private TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout checkout;

	private Font _font;

	/// <summary>
	/// The welcome page sits at the bottom and the top entry is the page on screen; Back is
	/// disabled at depth one, so Pop never empties the stack.
	/// </summary>
	private readonly Stack<ICheckout> _pages = new Stack<ICheckout>();

	private string frm_Text = "فرم تسویه حساب";

	private IContainer components;

	public DevComponents.DotNetBar.PanelEx PanelEx1;

	private Panel pnlLeft;

	private Panel pnlBottom;

	private TableLayoutPanel tableLayoutPanel1;

	private Panel pnlContent;

	private DevComponents.DotNetBar.ButtonX btnBack;

	private PictureBox pictureBox1;

	private DevComponents.DotNetBar.ButtonX btnCancel;

	private DevComponents.DotNetBar.ButtonX btnNext;

	private DevComponents.DotNetBar.ButtonX BtnAccept;

	public sealed override string Text
	{
		get
		{
			return base.Text;
		}
		set
		{
			base.Text = value;
		}
	}

	public FrmCheckoutMain(string contextGuid, Font font)
		: base(contextGuid, null)
	{
		_font = font;
		InitializeComponent();
		try
		{
			checkout = new TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout(base.ContextGuid);
			ICheckout frm = new FrmCheckOutWellcome(base.ContextGuid, checkout, _font);
			_pages.Push(frm);
			LoadTopFormAsync(frm);
			Text = "فرم تسویه حساب";
			frm_Text = "[فرم تسویه حساب]";
			btnBack.Enabled = false;
		}
		catch (Exception exception)
		{
			PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
		}
	}

	/// <summary>
	/// Polls every 100 ms until a window handle exists, because BeginInvoke needs one, and gives up
	/// if the form is disposed first. Awaiting this task waits only until the UI work is posted,
	/// not until ShowAsync finishes.
	/// </summary>
	private async Task LoadTopFormAsync(ICheckout frm)
	{
		try
		{
			do
			{
				await Task.Delay(100);
				if (base.IsDisposed)
				{
					return;
				}
			}
			while (!base.IsHandleCreated);
			BeginInvoke(new Func<Task>(async () =>
			{
				try
				{
					// A page must stop being top-level before it can be added as a child control
					// of the panel.
					frm.TopLevel = false;
					frm.AutoScroll = true;
					pnlContent.Controls.Clear();
					pnlContent.Controls.Add((Form)frm);
					await ((FormCustom.Cache.CacheBaseForm)frm).ShowAsync(this);
				}
				catch (Exception msg)
				{
					Serilog.Log.Error(msg, "");
				}
			}));
		}
		catch (Exception msg2)
		{
			Serilog.Log.Error(msg2, "");
		}
	}

	private async Task BackAsync()
	{
		btnNext.Enabled = true;
		BtnAccept.Enabled = false;
		_pages.Pop();
		await LoadTopFormAsync(_pages.Peek());
		if (_pages.Count <= 1)
		{
			btnBack.Enabled = false;
		}
	}

	private async Task NextAsync()
	{
		// Passes fillCheckout true to the current page; a null result leaves the wizard where it
		// is.
		ICheckout checkout = _pages.Peek().NextPage(fillCheckout: true);
		if (checkout != null)
		{
			btnBack.Enabled = true;
			_pages.Push(checkout);
			await LoadTopFormAsync(checkout);
			// Asks with false whether the new page has a successor; when it has none, Next is
			// disabled and Accept enabled.
			if (checkout.NextPage(fillCheckout: false) == null)
			{
				btnNext.Enabled = false;
				BtnAccept.Enabled = true;
			}
		}
	}

	public void FillCheckout()
	{
	}

	public ICheckout NextPage(bool fillCheckout)
	{
		return null;
	}

	private async void BtnNext_Click(object sender, EventArgs e)
	{
		await NextAsync();
	}

	private async void BtnBack_Click(object sender, EventArgs e)
	{
		await BackAsync();
	}

	private void BtnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void BtnAccept_Click(object sender, EventArgs e)
	{
	}

	private void FrmCheckoutMain_Load(object sender, EventArgs e)
	{
		try
		{
			// Translates the bracketed title that the constructor stored.
			Text = PacketParser.Utilities.GetTranslate(frm_Text);
		}
		catch (Exception exception)
		{
			PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		PanelEx1 = new DevComponents.DotNetBar.PanelEx();
		pnlContent = new System.Windows.Forms.Panel();
		pnlLeft = new System.Windows.Forms.Panel();
		pictureBox1 = new System.Windows.Forms.PictureBox();
		pnlBottom = new System.Windows.Forms.Panel();
		tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		btnCancel = new DevComponents.DotNetBar.ButtonX();
		btnBack = new DevComponents.DotNetBar.ButtonX();
		btnNext = new DevComponents.DotNetBar.ButtonX();
		BtnAccept = new DevComponents.DotNetBar.ButtonX();
		PanelEx1.SuspendLayout();
		pnlLeft.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
		pnlBottom.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		SuspendLayout();
		PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
		PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
		PanelEx1.Controls.Add(pnlContent);
		PanelEx1.Controls.Add(pnlLeft);
		PanelEx1.Controls.Add(pnlBottom);
		PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
		PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
		PanelEx1.Location = new System.Drawing.Point(0, 0);
		PanelEx1.Margin = new System.Windows.Forms.Padding(2);
		PanelEx1.Name = "PanelEx1";
		PanelEx1.Size = new System.Drawing.Size(784, 562);
		PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
		PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
		PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
		PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
		PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
		PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
		PanelEx1.Style.GradientAngle = 90;
		PanelEx1.TabIndex = 1;
		pnlContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		pnlContent.Location = new System.Drawing.Point(0, 0);
		pnlContent.Margin = new System.Windows.Forms.Padding(2);
		pnlContent.Name = "pnlContent";
		pnlContent.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
		pnlContent.Size = new System.Drawing.Size(499, 500);
		pnlContent.TabIndex = 10;
		pnlLeft.BackColor = System.Drawing.Color.FromArgb(255, 153, 0);
		pnlLeft.Controls.Add(pictureBox1);
		pnlLeft.Dock = System.Windows.Forms.DockStyle.Right;
		pnlLeft.Location = new System.Drawing.Point(503, 0);
		pnlLeft.Margin = new System.Windows.Forms.Padding(2);
		pnlLeft.Name = "pnlLeft";
		pnlLeft.Size = new System.Drawing.Size(281, 504);
		pnlLeft.TabIndex = 9;
		pictureBox1.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
		pictureBox1.Image = WeltaTix.ImageResourceManagement.Devices;
		pictureBox1.InitialImage = TimeAttendanceUI.Properties.Resources.blue_package;
		pictureBox1.Location = new System.Drawing.Point(0, 0);
		pictureBox1.Margin = new System.Windows.Forms.Padding(2);
		pictureBox1.Name = "pictureBox1";
		pictureBox1.Size = new System.Drawing.Size(281, 504);
		pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		pictureBox1.TabIndex = 0;
		pictureBox1.TabStop = false;
		pnlBottom.BackColor = System.Drawing.SystemColors.Control;
		pnlBottom.Controls.Add(tableLayoutPanel1);
		pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
		pnlBottom.Location = new System.Drawing.Point(0, 504);
		pnlBottom.Margin = new System.Windows.Forms.Padding(2);
		pnlBottom.Name = "pnlBottom";
		pnlBottom.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
		pnlBottom.Size = new System.Drawing.Size(784, 58);
		pnlBottom.TabIndex = 8;
		tableLayoutPanel1.ColumnCount = 4;
		tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		tableLayoutPanel1.Controls.Add(btnCancel, 3, 0);
		tableLayoutPanel1.Controls.Add(btnBack, 2, 0);
		tableLayoutPanel1.Controls.Add(btnNext, 1, 0);
		tableLayoutPanel1.Controls.Add(BtnAccept, 0, 0);
		tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
		tableLayoutPanel1.Location = new System.Drawing.Point(7, 6);
		tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(2);
		tableLayoutPanel1.RowCount = 1;
		tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
		tableLayoutPanel1.Size = new System.Drawing.Size(440, 46);
		tableLayoutPanel1.TabIndex = 0;
		btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
		btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnCancel.Image = TimeAttendanceUI.Properties.Resources.stop;
		btnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
		btnCancel.Location = new System.Drawing.Point(329, 4);
		btnCancel.Margin = new System.Windows.Forms.Padding(2);
		btnCancel.Name = "btnCancel";
		btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		btnCancel.Size = new System.Drawing.Size(105, 38);
		btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2010;
		btnCancel.TabIndex = 4;
		btnCancel.TabStop = false;
		btnCancel.Text = "[لغو] (Esc)";
		btnCancel.Click += new System.EventHandler(BtnCancel_Click);
		btnBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		btnBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
		btnBack.Enabled = false;
		btnBack.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnBack.Image = TimeAttendanceUI.Properties.Resources.next2;
		btnBack.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
		btnBack.Location = new System.Drawing.Point(221, 4);
		btnBack.Margin = new System.Windows.Forms.Padding(2);
		btnBack.Name = "btnBack";
		btnBack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		btnBack.Size = new System.Drawing.Size(104, 38);
		btnBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2010;
		btnBack.TabIndex = 4;
		btnBack.TabStop = false;
		btnBack.Text = "[قبل]";
		btnBack.Click += new System.EventHandler(BtnBack_Click);
		btnNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		btnNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
		btnNext.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		btnNext.Image = TimeAttendanceUI.Properties.Resources.back2;
		btnNext.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
		btnNext.Location = new System.Drawing.Point(112, 4);
		btnNext.Margin = new System.Windows.Forms.Padding(2);
		btnNext.Name = "btnNext";
		btnNext.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		btnNext.Size = new System.Drawing.Size(105, 38);
		btnNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2010;
		btnNext.TabIndex = 4;
		btnNext.TabStop = false;
		btnNext.Text = "[بعدی]";
		btnNext.Click += new System.EventHandler(BtnNext_Click);
		BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
		BtnAccept.Enabled = false;
		BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		BtnAccept.Image = TimeAttendanceUI.Properties.Resources.accept1;
		BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
		BtnAccept.Location = new System.Drawing.Point(4, 4);
		BtnAccept.Margin = new System.Windows.Forms.Padding(2);
		BtnAccept.Name = "BtnAccept";
		BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BtnAccept.Size = new System.Drawing.Size(104, 38);
		BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2010;
		BtnAccept.TabIndex = 3;
		BtnAccept.Text = "[ذخیره] (F5)";
		BtnAccept.Click += new System.EventHandler(BtnAccept_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(784, 562);
		base.Controls.Add(PanelEx1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FrmCheckoutMain";
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "FrmCheckoutMain";
		base.Load += new System.EventHandler(FrmCheckoutMain_Load);
		PanelEx1.ResumeLayout(false);
		pnlLeft.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
		pnlBottom.ResumeLayout(false);
		tableLayoutPanel1.ResumeLayout(false);
		ResumeLayout(false);
	}

	/// <summary>
	/// Lets LoadTopFormAsync set TopLevel through the interface on this form as well.
	/// </summary>
	bool ICheckout.TopLevel
	{
		get
		{
			return base.TopLevel;
		}
		set
		{
			base.TopLevel = value;
		}
	}

	void ICheckout.Show(IWin32Window owner)
	{
		Show(owner);
	}
}
