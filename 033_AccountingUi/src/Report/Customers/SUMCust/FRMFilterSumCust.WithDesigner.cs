/*
 * Collects a date range from the UCDate control and, on button click, opens FRMSumCustomer with
 * that range, the report type and the menu access given to the constructor. Escape cancels and
 * closes the form; other keys go to KeyManagment.PressAsync.
 */
using Microsoft.VisualBasic.CompilerServices;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC;
using FormCustom.Cache;

namespace AccountingUi.Report.Customers.SUMCust;

[DesignerGenerated]
public class FRMFilterSumCust : CacheBaseForm
{
	/// <summary>
	/// Values run from 101 to 111 and reach FRMSumCustomer unchanged through _Type.
	/// </summary>
	public enum RPTCustReportType : short
	{
		Sood = 101,
		GardesheQT = 102,
		GardesheDec = 103,
		SellQT = 104,
		SellDec = 105,
		BuyQT = 106,
		BuyDec = 107,
		BSellQT = 108,
		BSellDec = 109,
		BBuyQT = 110,
		BBuyDec = 111
	}

	private RPTCustReportType _Type;

	private Container components;

	internal UCDate UcDate1;

	internal Button BTNGozaresh;

	public IMenuAccess Access { get; private set; }

	public FRMFilterSumCust(string contextGuid, RPTCustReportType type, IMenuAccess menu)
		: base(contextGuid)
	{
		try
		{
			// InitializeComponent creates UcDate1, so it must run before ContextGuid is set. Any
			// exception is logged and swallowed, which can leave the form half set up.
			InitializeComponent();
			Access = menu;
			UcDate1.ContextGuid = contextGuid;
			_Type = type;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public async void BTNGozaresh_Click(object sender, EventArgs e)
	{
		try
		{
			// Date1 and Date2 are read at click time, so the report uses the range the user last
			// chose.
			FRMSumCustomer fRMSumCustomer = new FRMSumCustomer(base.ContextGuid, UcDate1.Date1, UcDate1.Date2, _Type, Access);
			FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Customers\\SUMCust\\FRMFilterSumCust.cs");
			await fRMSumCustomer.ShowAsync((IWin32Window)this);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public async void FRMFilterSumCust_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			// KeyPreview, set in InitializeComponent, lets the form see keys before the focused
			// control, so Escape works from any child.
			if (e.KeyCode == Keys.Escape)
			{
				base.DialogResult = DialogResult.Cancel;
				Close();
			}
			else
			{
				await new AccountingUi.Setting.Key.Key.KeyManagment(base.ContextGuid, (Form)this, 0).PressAsync(e);
			}
		}
		catch (Exception ex)
		{
			PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FRMFilterSumCust_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Customers\\SUMCust\\FRMFilterSumCust.cs", 64);
		}
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			Container container = components;
			if (container != null)
			{
				container.Dispose();
			}
		}
		finally
		{
			// The finally block runs base disposal even if disposing the container throws.
			base.Dispose(disposing);
		}
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		this.UcDate1 = new UCDate();
		base.KeyDown += new KeyEventHandler(FRMFilterSumCust_KeyDown);
		this.UcDate1.Load += new EventHandler(this.UcDate1.UCDate_Load);
		this.BTNGozaresh = new Button();
		this.BTNGozaresh.Click += new EventHandler(BTNGozaresh_Click);
		base.SuspendLayout();
		this.UcDate1.AllowCollapse = true;
		this.UcDate1.Date1 = new DateTime(2014, 3, 16, 0, 0, 1, 0);
		this.UcDate1.Date2 = new DateTime(2014, 3, 16, 23, 59, 59, 0);
		this.UcDate1.Enable = true;
		this.UcDate1.EnableLast30 = true;
		this.UcDate1.Location = new Point(14, 13);
		this.UcDate1.Name = "UcDate1";
		this.UcDate1.RightToLeft = RightToLeft.Yes;
		this.UcDate1.SanadType = Convert.ToInt16(0);
		this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.All;
		this.UcDate1.Size = new Size(598, 195);
		this.UcDate1.TabIndex = 5;
		this.BTNGozaresh.Location = new Point(14, 214);
		this.BTNGozaresh.Name = "BTNGozaresh";
		this.BTNGozaresh.Size = new Size(600, 40);
		this.BTNGozaresh.TabIndex = 6;
		this.BTNGozaresh.Text = "تهیه گزارش";
		this.BTNGozaresh.UseVisualStyleBackColor = true;
		base.AutoScaleDimensions = new SizeF(7f, 14f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(620, 268);
		base.Controls.Add(this.UcDate1);
		base.Controls.Add(this.BTNGozaresh);
		this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(178));
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FRMFilterSumCust";
		this.RightToLeft = RightToLeft.Yes;
		base.ShowInTaskbar = true;
		base.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "گزارش تجمیع گردش اشخاص";
		base.ResumeLayout(false);
	}
}
