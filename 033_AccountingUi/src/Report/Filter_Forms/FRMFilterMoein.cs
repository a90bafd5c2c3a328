/*
 * A filter dialog for a ledger report. It collects a date range from one control and an
 * account-code range from another, then opens a DaftarMoein report window with those values.
 * Context-menu items show or hide each control, and Redraw stacks the visible ones from top to
 * bottom and resizes the form. Load applies the current cashier's saved show/hide flags, and the
 * save item writes them back.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Sorthaye_Mali;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace AccountingUi.Report.Filter_Forms;

[DesignerGenerated]
public class FRMFilterMoein : AccountingBaseForm
{
	private bool _ISKol;

	internal AccountingUi.Report.UC.UCDate UcDate1;

	internal ContextMenuStrip ContextMenuStrip1;

	internal ToolStripMenuItem CMSDate;

	internal ToolStripMenuItem CMSCode;

	internal ToolStripSeparator ToolStripSeparator1;

	internal ToolStripMenuItem CMSSave;

	internal Button BTNGozaresh;

	internal AccountingUi.Report.UC.UCMoein UcMoein1;

	internal Panel Panel1;

	private IContainer components;

	/// <summary>
	/// These values are read from the controls each time they are accessed, so they reflect
	/// whatever is on screen when the report is requested.
	/// </summary>
	public DateTime? Date1 => UcDate1.Date1;

	public DateTime? Date2 => UcDate1.Date2;

	public string Code1 => UcMoein1.Code_1;

	public string Code2 => UcMoein1.Code_2;

	public string Code => UcMoein1.Code_Special;

	public string CodeKOL => UcMoein1.CodeKol;

	public Guid? KolGuid => UcMoein1.KolGuid;

	public bool Last30 => UcDate1.IsLast30;

	public IMenuAccess Access { get; private set; }

	public FRMFilterMoein(string contextGuid, Guid GuidMoein, IMenuAccess menu)
		: base(contextGuid)
	{
		try
		{
			InitializeComponent();
			Access = menu;
			// Both controls get the form's context GUID so their own lookups run in the same
			// context.
			UcMoein1.ContextGuid = contextGuid;
			UcDate1.ContextGuid = contextGuid;
			Text = PacketParser.Utilities.GetTranslate("گزارش دفتر معین");
			// A non-empty GuidMoein preselects that account. It ticks the Kol option, sets
			// ParentCode to its Kol's code (0 when either lookup yields null), and enters its code
			// as the special code.
			if (GuidMoein != Guid.Empty)
			{
				MoeinBusiness moein = MoeinBusiness.Get(ContextGuid, GuidMoein, default(System.Threading.CancellationToken), "");
				UcMoein1.ChKol.Checked = true;
				int? kolCode = moein?.GetKol(default(System.Threading.CancellationToken), "")?.Code;
				UcMoein1.ParentCode = kolCode.GetValueOrDefault();
				UcMoein1.RBSpecialCode.Checked = true;
				UcMoein1.Code_Special = moein?.Code.ToString();
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// CMSDate has CheckOnClick set, so Checked already holds the new state when this handler runs.
	/// </summary>
	public void CMSDate_Click(object sender, EventArgs e)
	{
		UcDate1.Visible = CMSDate.Checked;
		Redraw();
	}

	public void CMSCode_Click(object sender, EventArgs e)
	{
		UcMoein1.Visible = CMSCode.Checked;
		Redraw();
	}

	public async void BTNGozaresh_Click(object sender, EventArgs e)
	{
		try
		{
			long? codeFrom = null;
			long? codeTo = null;
			// A non-empty special code takes precedence and becomes both bounds. For example,
			// "1105" gives codeFrom = codeTo = 1105, a one-account range. Otherwise Code_1..Code_2
			// is used, with 0 passed as the parse fallback.
			if (!string.IsNullOrEmpty(Code))
			{
				codeFrom = PacketParser.Utilities.ParseToLong(UcMoein1.Code_Special, 0L);
				codeTo = PacketParser.Utilities.ParseToLong(UcMoein1.Code_Special, 0L);
			}
			else
			{
				codeFrom = PacketParser.Utilities.ParseToLong(UcMoein1.Code_1, 0L);
				codeTo = PacketParser.Utilities.ParseToLong(UcMoein1.Code_2, 0L);
			}
			// lastDays stays null unless the last-30-days option is ticked.
			int? lastDays = null;
			if (Last30)
			{
				lastDays = 30;
			}
			DaftarMoein daftarMoein = new DaftarMoein(ContextGuid, Date1, Date2, codeFrom, codeTo, KolGuid, lastDays, Access);
			FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Filter_Forms\\FRMFilterMoein.cs");
			await ((CacheBaseForm)daftarMoein).ShowAsync(this);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public void FRMFilterMoein_KeyDown(object sender, KeyEventArgs e)
	{
		// KeyPreview is enabled, so Escape reaches the form even while a child control has focus.
		if (e.KeyCode == Keys.Escape)
		{
			Close();
			DialogResult = DialogResult.Cancel;
		}
	}

	private void Redraw()
	{
		try
		{
			// Setting Visible raises VisibleChanged, which calls Redraw again. The inequality
			// guards keep that nested call from assigning again.
			if (UcDate1.Visible != CMSDate.Checked)
			{
				UcDate1.Visible = CMSDate.Checked;
			}
			if (UcMoein1.Visible != CMSCode.Checked)
			{
				UcMoein1.Visible = CMSCode.Checked;
			}
			// With both controls shown (heights 181 and 150) and the panel at 41, the date control
			// goes to 6, the account control to 193, the panel to 349, and the height becomes 349
			// + 41 + 40 = 430.
			int top = 6;
			if (UcDate1.Visible)
			{
				UcDate1.Top = top;
				top += UcDate1.Height + 6;
			}
			if (UcMoein1.Visible)
			{
				UcMoein1.Top = top;
				top += UcMoein1.Height + 6;
			}
			Panel1.Top = top;
			top += Panel1.Height;
			top += 40;
			Height = top;
			if (Top < 0)
			{
				Top = 0;
			}
			Refresh();
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public async void FRMFilterMoein_Load(object sender, EventArgs e)
	{
		try
		{
			// Setting Checked in code does not fire Click, so Redraw is called explicitly
			// afterwards.
			CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default(System.Threading.CancellationToken), "");
			if (CMSDate.Checked != currentCashier.Settings.Hesabs.MoeinDateSh)
			{
				CMSDate.Checked = currentCashier.Settings.Hesabs.MoeinDateSh;
			}
			if (CMSCode.Checked != currentCashier.Settings.Hesabs.MoeinCode)
			{
				CMSCode.Checked = currentCashier.Settings.Hesabs.MoeinCode;
			}
			Redraw();
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Both controls route their Resize to this handler, so any size change re-stacks the layout.
	/// </summary>
	public void UcDate1_Resize(object sender, EventArgs e)
	{
		Redraw();
	}

	public void UcDate1_VisibleChanged(object sender, EventArgs e)
	{
		Redraw();
	}

	public async void CMSSave_Click(object sender, EventArgs e)
	{
		try
		{
			// The confirmation is shown only after SaveAsync completes. Failures go to the web
			// error log rather than Serilog.
			CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default(System.Threading.CancellationToken), "");
			currentCashier.Settings.Hesabs.MoeinDateSh = CMSDate.Checked;
			currentCashier.Settings.Hesabs.MoeinCode = CMSCode.Checked;
			await currentCashier.SaveAsync(true, (UserSettings)null, 0, EnSystem.Accounting, Priority.Normal, false, true, 10, "", default(System.Threading.CancellationToken));
			MessageBox.Show(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
		}
		catch (Exception ex)
		{
			PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CMSSave_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Filter_Forms\\FRMFilterMoein.cs", 182);
		}
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The positions set here are replaced once Redraw runs on load.
	/// </summary>
	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
		CMSDate = new System.Windows.Forms.ToolStripMenuItem();
		CMSCode = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		CMSSave = new System.Windows.Forms.ToolStripMenuItem();
		BTNGozaresh = new System.Windows.Forms.Button();
		Panel1 = new System.Windows.Forms.Panel();
		UcDate1 = new AccountingUi.Report.UC.UCDate();
		UcMoein1 = new AccountingUi.Report.UC.UCMoein();
		ContextMenuStrip1.SuspendLayout();
		Panel1.SuspendLayout();
		SuspendLayout();
		ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[4] { CMSDate, CMSCode, ToolStripSeparator1, CMSSave });
		ContextMenuStrip1.Name = "ContextMenuStrip1";
		ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		ContextMenuStrip1.Size = new System.Drawing.Size(168, 76);
		CMSDate.CheckOnClick = true;
		CMSDate.Name = "CMSDate";
		CMSDate.Size = new System.Drawing.Size(167, 22);
		CMSDate.Text = "نمایش تاریخ";
		CMSDate.Click += new System.EventHandler(CMSDate_Click);
		CMSCode.CheckOnClick = true;
		CMSCode.Name = "CMSCode";
		CMSCode.Size = new System.Drawing.Size(167, 22);
		CMSCode.Text = "نمایش کد حساب";
		CMSCode.Click += new System.EventHandler(CMSCode_Click);
		ToolStripSeparator1.Name = "ToolStripSeparator1";
		ToolStripSeparator1.Size = new System.Drawing.Size(164, 6);
		CMSSave.Name = "CMSSave";
		CMSSave.Size = new System.Drawing.Size(167, 22);
		CMSSave.Text = "ذخیره تنظیمات فرم";
		CMSSave.Click += new System.EventHandler(CMSSave_Click);
		BTNGozaresh.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
		BTNGozaresh.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		BTNGozaresh.Location = new System.Drawing.Point(3, 1);
		BTNGozaresh.Name = "BTNGozaresh";
		BTNGozaresh.Size = new System.Drawing.Size(507, 37);
		BTNGozaresh.TabIndex = 6;
		BTNGozaresh.Text = "[تهیه گزارش]";
		BTNGozaresh.UseVisualStyleBackColor = true;
		BTNGozaresh.Click += new System.EventHandler(BTNGozaresh_Click);
		Panel1.Controls.Add(BTNGozaresh);
		Panel1.Location = new System.Drawing.Point(12, 350);
		Panel1.Name = "Panel1";
		Panel1.Size = new System.Drawing.Size(513, 41);
		Panel1.TabIndex = 8;
		UcDate1.AllowCollapse = true;
		UcDate1.ContextGuid = null;
		UcDate1.Date1 = new System.DateTime(2024, 2, 18, 0, 0, 0, 0);
		UcDate1.Date2 = new System.DateTime(2024, 2, 18, 23, 59, 59, 0);
		UcDate1.Enable = true;
		UcDate1.EnableDate = true;
		UcDate1.EnableLast30 = true;
		UcDate1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		UcDate1.Location = new System.Drawing.Point(12, 3);
		UcDate1.Name = "UcDate1";
		UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		UcDate1.SanadType = (short)PacketParser.Entities.SanadType.Daily;
		UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.Moeen;
		UcDate1.Size = new System.Drawing.Size(513, 181);
		UcDate1.TabIndex = 0;
		UcDate1.VisibleChanged += new System.EventHandler(UcDate1_VisibleChanged);
		UcDate1.Resize += new System.EventHandler(UcDate1_Resize);
		UcMoein1.Code_1 = "1";
		UcMoein1.Code_2 = "1";
		UcMoein1.Code_Special = "";
		UcMoein1.CodeKol = "";
		UcMoein1.ContextGuid = null;
		UcMoein1.Enable = true;
		UcMoein1.ISKol = false;
		UcMoein1.Location = new System.Drawing.Point(12, 190);
		UcMoein1.Name = "UcMoein1";
		UcMoein1.ParentCode = 0L;
		UcMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		UcMoein1.Size = new System.Drawing.Size(513, 150);
		UcMoein1.TabIndex = 7;
		UcMoein1.Type = AccountingUi.Report.UC.UCMoein.SearchType.FromCode2Code;
		UcMoein1.VisibleChanged += new System.EventHandler(UcDate1_VisibleChanged);
		UcMoein1.Resize += new System.EventHandler(UcDate1_Resize);
		AcceptButton = BTNGozaresh;
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(537, 403);
		ContextMenuStrip = ContextMenuStrip1;
		Controls.Add(UcDate1);
		Controls.Add(UcMoein1);
		Controls.Add(Panel1);
		Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FRMFilterMoein";
		RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "[گزارش دفتر معین]";
		Load += new System.EventHandler(FRMFilterMoein_Load);
		KeyDown += new System.Windows.Forms.KeyEventHandler(FRMFilterMoein_KeyDown);
		ContextMenuStrip1.ResumeLayout(false);
		Panel1.ResumeLayout(false);
		ResumeLayout(false);
	}
}
