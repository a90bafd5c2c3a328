/*
 * A filter dialog that collects a date range and an account code selection from two user controls
 * and opens the DaftarMoein report with them. The constructor can preselect one account and its
 * Kol parent. On load, the current cashier's settings decide which of the two sections are shown.
 * Redraw then stacks the visible sections and resizes the form to fit. The context menu toggles
 * the sections and can save those choices back to the cashier settings.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.Filter_Forms;

[DesignerGenerated]
public class FRMFilterMoein : CacheBaseForm
{
	private bool _ISKol;

	private System.ComponentModel.IContainer components;

	internal AccountingUi.Report.UC.UCDate UcDate1;

	internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

	internal System.Windows.Forms.ToolStripMenuItem CMSDate;

	internal System.Windows.Forms.ToolStripMenuItem CMSCode;

	internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;

	internal System.Windows.Forms.ToolStripMenuItem CMSSave;

	internal System.Windows.Forms.Button BTNGozaresh;

	internal AccountingUi.Report.UC.UCMoein UcMoein1;

	internal System.Windows.Forms.Panel Panel1;

	public FRMFilterMoein(string contextGuid, Guid GuidMoein, AccountingDal.Access.Interfaces.IMenuAccess menu)
		: base(contextGuid)
	{
		// Any failure here, including the account lookup, is only logged, so the form is still
		// built with whatever was set before the error.
		try
		{
			InitializeComponent();
			Access = menu;
			UcMoein1.ContextGuid = contextGuid;
			UcDate1.ContextGuid = contextGuid;
			Text = "گزارش دفتر معین";
			// If the account is not found, ParentCode falls back to 0 and Code_Special becomes
			// null.
			if (GuidMoein != Guid.Empty)
			{
				MoeinBusiness val = MoeinBusiness.Get(base.ContextGuid, GuidMoein, default(CancellationToken), "");
				UcMoein1.ChKol.Checked = true;
				AccountingUi.Report.UC.UCMoein ucMoein = UcMoein1;
				int? parentCode = val?.GetKol(default(CancellationToken), "")?.Code;
				ucMoein.ParentCode = parentCode.GetValueOrDefault();
				UcMoein1.RBSpecialCode.Checked = true;
				UcMoein1.Code_Special = ((val != null) ? val.Code.ToString() : null);
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public DateTime? Date1 => UcDate1.Date1;

	public DateTime? Date2 => UcDate1.Date2;

	public string Code1 => UcMoein1.Code_1;

	public string Code2 => UcMoein1.Code_2;

	public string Code => UcMoein1.Code_Special;

	public string CodeKOL => UcMoein1.CodeKol;

	public Guid? KolGuid => UcMoein1.KolGuid;

	public bool Last30 => UcDate1.IsLast30;

	public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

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
			// A non-empty special code replaces the range: both ends get the same parsed value, so
			// the report covers that single code.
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
			int? lastDays = null;
			// When the last-30 option is set, lastDays is 30; otherwise it stays null and only
			// Date1 and Date2 bound the report.
			if (Last30)
			{
				lastDays = 30;
			}
			AccountingUi.Report.Sorthaye_Mali.DaftarMoein report = new AccountingUi.Report.Sorthaye_Mali.DaftarMoein(base.ContextGuid, Date1, Date2, codeFrom, codeTo, KolGuid, lastDays, Access);
			FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Filter_Forms\\FRMFilterMoein.cs");
			await report.ShowAsync(this);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public void FRMFilterMoein_KeyDown(object sender, KeyEventArgs e)
	{
		// KeyPreview is on, so Escape reaches this handler even while a child control has focus.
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
			// Setting Visible raises VisibleChanged, which calls Redraw again; the equality checks
			// make that nested call skip the writes, so the recursion stops.
			if (UcDate1.Visible != CMSDate.Checked)
			{
				UcDate1.Visible = CMSDate.Checked;
			}
			if (UcMoein1.Visible != CMSCode.Checked)
			{
				UcMoein1.Visible = CMSCode.Checked;
			}
			// Trace with both sections visible and designer sizes: UcDate1.Top=6, num=6+181+6=193;
			// UcMoein1.Top=193, num=193+150+6=349; Panel1.Top=349, num=349+41+40=430 becomes the
			// form Height.
			int num = 6;
			if (UcDate1.Visible)
			{
				UcDate1.Top = num;
				num = num + UcDate1.Height + 6;
			}
			if (UcMoein1.Visible)
			{
				UcMoein1.Top = num;
				num = num + UcMoein1.Height + 6;
			}
			Panel1.Top = num;
			num += Panel1.Height;
			num += 40;
			Height = num;
			// A taller form can push the window above the screen edge, so Top is clamped to 0.
			if (Top < 0)
			{
				Top = 0;
			}
			Refresh();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public async void FRMFilterMoein_Load(object sender, EventArgs e)
	{
		try
		{
			CashierBusiness val = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid, default(CancellationToken), "");
			// Changing Checked in code does not raise Click, so Redraw is called explicitly
			// afterwards. If no cashier is returned, the resulting exception is logged and the
			// designer layout stays.
			if (CMSDate.Checked != val.Settings.Hesabs.MoeinDateSh)
			{
				CMSDate.Checked = val.Settings.Hesabs.MoeinDateSh;
			}
			if (CMSCode.Checked != val.Settings.Hesabs.MoeinCode)
			{
				CMSCode.Checked = val.Settings.Hesabs.MoeinCode;
			}
			Redraw();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	/// <summary>
	/// UcMoein1's Resize event is also wired to this handler, so a size change in either control
	/// restacks the layout.
	/// </summary>
	public void UcDate1_Resize(object sender, EventArgs e)
	{
		Redraw();
	}

	/// <summary>
	/// UcMoein1's VisibleChanged event is also wired here.
	/// </summary>
	public void UcDate1_VisibleChanged(object sender, EventArgs e)
	{
		Redraw();
	}

	/// <summary>
	/// Stores the current check states of the two menu items in the cashier's settings. Unlike the
	/// other handlers, it reports errors through WebErrorLog.
	/// </summary>
	public async void CMSSave_Click(object sender, EventArgs e)
	{
		try
		{
			CashierBusiness val = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid, default(CancellationToken), "");
			val.Settings.Hesabs.MoeinDateSh = CMSDate.Checked;
			val.Settings.Hesabs.MoeinCode = CMSCode.Checked;
			await val.SaveAsync(true, null, (short)0, (EnSystem)2, (Priority)0, false, true, (short)10, "", default(CancellationToken));
			MessageBox.Show("تنظیمات با موفقیت ثبت شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CMSSave_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Filter_Forms\\FRMFilterMoein.cs", 182);
		}
	}

	[System.Diagnostics.DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		// The finally block makes sure base disposal runs even if disposing the container throws.
		try
		{
			System.ComponentModel.IContainer container = components;
			if (container != null)
			{
				container.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The positions set here are only initial values, because Redraw recomputes the Top values and
	/// the form Height.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		KeyDown += new KeyEventHandler(FRMFilterMoein_KeyDown);
		Load += new EventHandler(FRMFilterMoein_Load);
		ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
		CMSDate = new System.Windows.Forms.ToolStripMenuItem();
		CMSDate.Click += new EventHandler(CMSDate_Click);
		CMSCode = new System.Windows.Forms.ToolStripMenuItem();
		CMSCode.Click += new EventHandler(CMSCode_Click);
		ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		CMSSave = new System.Windows.Forms.ToolStripMenuItem();
		CMSSave.Click += new EventHandler(CMSSave_Click);
		BTNGozaresh = new System.Windows.Forms.Button();
		BTNGozaresh.Click += new EventHandler(BTNGozaresh_Click);
		Panel1 = new System.Windows.Forms.Panel();
		UcDate1 = new AccountingUi.Report.UC.UCDate();
		UcDate1.Load += new EventHandler(UcDate1.UCDate_Load);
		UcDate1.Resize += new EventHandler(UcDate1_Resize);
		UcDate1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
		UcMoein1 = new AccountingUi.Report.UC.UCMoein();
		UcMoein1.Load += new EventHandler(UcMoein1.UCUser_Load);
		UcMoein1.Resize += new EventHandler(UcDate1_Resize);
		UcMoein1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
		ContextMenuStrip1.SuspendLayout();
		Panel1.SuspendLayout();
		SuspendLayout();
		ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[4] { CMSDate, CMSCode, ToolStripSeparator1, CMSSave });
		ContextMenuStrip1.Name = "ContextMenuStrip1";
		ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
		ContextMenuStrip1.Size = new System.Drawing.Size(159, 76);
		CMSDate.CheckOnClick = true;
		CMSDate.Name = "CMSDate";
		CMSDate.Size = new System.Drawing.Size(158, 22);
		CMSDate.Text = "نمایش تاریخ";
		CMSCode.CheckOnClick = true;
		CMSCode.Name = "CMSCode";
		CMSCode.Size = new System.Drawing.Size(158, 22);
		CMSCode.Text = "نمایش کد حساب";
		ToolStripSeparator1.Name = "ToolStripSeparator1";
		ToolStripSeparator1.Size = new System.Drawing.Size(155, 6);
		CMSSave.Name = "CMSSave";
		CMSSave.Size = new System.Drawing.Size(158, 22);
		CMSSave.Text = "ذخیره تنظیمات فرم";
		BTNGozaresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		BTNGozaresh.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		BTNGozaresh.Location = new System.Drawing.Point(3, 1);
		BTNGozaresh.Name = "BTNGozaresh";
		BTNGozaresh.Size = new System.Drawing.Size(507, 37);
		BTNGozaresh.TabIndex = 6;
		BTNGozaresh.Text = "تهیه گزارش";
		BTNGozaresh.UseVisualStyleBackColor = true;
		Panel1.Controls.Add(BTNGozaresh);
		Panel1.Location = new System.Drawing.Point(12, 350);
		Panel1.Name = "Panel1";
		Panel1.Size = new System.Drawing.Size(513, 41);
		Panel1.TabIndex = 8;
		UcDate1.AllowCollapse = true;
		UcDate1.Date1 = new DateTime(2015, 7, 13, 0, 0, 1, 0);
		UcDate1.Date2 = new DateTime(2015, 7, 13, 23, 59, 59, 0);
		UcDate1.Enable = true;
		UcDate1.EnableLast30 = true;
		UcDate1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		UcDate1.Location = new System.Drawing.Point(12, 3);
		UcDate1.Name = "UcDate1";
		UcDate1.RightToLeft = RightToLeft.Yes;
		UcDate1.SanadType = Convert.ToInt16(0);
		UcDate1.SelectionType = (GardeshHesab)4;
		UcDate1.Size = new System.Drawing.Size(513, 181);
		UcDate1.TabIndex = 0;
		UcMoein1.Code_1 = "1";
		UcMoein1.Code_2 = "1";
		UcMoein1.Code_Special = "";
		UcMoein1.CodeKol = "";
		UcMoein1.Enable = true;
		UcMoein1.ISKol = false;
		UcMoein1.Location = new System.Drawing.Point(12, 190);
		UcMoein1.Name = "UcMoein1";
		UcMoein1.RightToLeft = RightToLeft.Yes;
		UcMoein1.Size = new System.Drawing.Size(513, 150);
		UcMoein1.TabIndex = 7;
		UcMoein1.Type = AccountingUi.Report.UC.UCMoein.SearchType.FromCode2Code;
		AcceptButton = BTNGozaresh;
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(537, 403);
		ContextMenuStrip = ContextMenuStrip1;
		Controls.Add(UcDate1);
		Controls.Add(UcMoein1);
		Controls.Add(Panel1);
		Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FRMFilterMoein";
		RightToLeft = RightToLeft.Yes;
		ShowInTaskbar = true;
		StartPosition = FormStartPosition.CenterScreen;
		Text = "گزارش دفتر معین";
		ContextMenuStrip1.ResumeLayout(false);
		Panel1.ResumeLayout(false);
		ResumeLayout(false);
	}
}
