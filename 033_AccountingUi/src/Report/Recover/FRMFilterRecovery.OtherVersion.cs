/*
 * Collects the filter criteria for a recovery report and opens the report dialog. Context menu
 * items show or hide each of five filter controls. Every visibility or size change, every key
 * press and the form's Load rerun Redraw, which restacks the visible controls, resizes the form
 * and recenters it. The report button copies the date and number ranges into a filter and shows
 * the report modally, and errors are logged rather than thrown.
 */
using System;
using System.Windows.Forms;

namespace AccountingUi.Report.Recover
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class FRMFilterRecovery : FormCustom.Cache.CacheBaseForm
	{
		private System.ComponentModel.Container components = null;
		internal Report.UC.UCDate UcDate1;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.Button BTNGozaresh;
		internal Report.UC.UCNumber UcNumber1;
		internal Report.UC.UCHesab UcHesab1;
		internal Report.UC.UCPrice UcPrice1;
		internal Report.UC.UCUser UcUser1;
		internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
		internal System.Windows.Forms.ToolStripMenuItem CMSDate;
		internal System.Windows.Forms.ToolStripMenuItem CMNumber;
		internal System.Windows.Forms.ToolStripMenuItem CMCustomer;
		internal System.Windows.Forms.ToolStripMenuItem CMPrice;
		internal System.Windows.Forms.ToolStripMenuItem CMUser;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
		internal System.Windows.Forms.ToolStripMenuItem CMSave;
		public PacketParser.Entities.GardeshHesab Date_SelectionType
		{
			get { return UcDate1.SelectionType; }
		}

		public DateTime? Date1
		{
			get { return UcDate1.Date1; }
		}

		public DateTime? Date2
		{
			get { return UcDate1.Date2; }
		}

		public bool Date_Last
		{
			get { return UcDate1.SelectionType == PacketParser.Entities.GardeshHesab.Last_30_Days; }
		}

		public int Number1
		{
			get { return UcNumber1.Number1; }
		}

		public int Number2
		{
			get { return UcNumber1.Number2; }
		}

		public Guid CustomerGuid
		{
			get { return UcHesab1.HGuid; }
		}

		public decimal Price1
		{
			get { return UcPrice1.Price1; }
		}

		public decimal Price2
		{
			get { return UcPrice1.Price2; }
		}

		public Guid CashierGuid
		{
			get { return UcUser1.CashierGuid; }
		}
		/// <summary>
		/// به روز رسانی صفحه نمایش
		/// </summary>
		private void Redraw()
		{
			// A running offset starts at 6 and grows by each visible control's height plus a
			// 6-pixel gap, so hidden controls leave no hole. With designer heights and only date
			// (181) and number (60) visible: date goes at 6 and number at 193, leaving the offset
			// at 259; adding the panel (41) and the border (40) gives a form height of 340.
			try
			{
				// ایجاد فضای اولیه بین کنترل ها
				int Faseleh = 6;
				if (UcDate1.Visible)
				{
					UcDate1.Top = Faseleh;
					Faseleh += UcDate1.Height + 6;
				}

				if (UcNumber1.Visible)
				{
					UcNumber1.Top = Faseleh;
					Faseleh += UcNumber1.Height + 6;
				}

				if (UcHesab1.Visible)
				{
					UcHesab1.Top = Faseleh;
					Faseleh += UcHesab1.Height + 6;
				}

				if (UcPrice1.Visible)
				{
					UcPrice1.Top = Faseleh;
					Faseleh += UcPrice1.Height + 6;
				}

				if (UcUser1.Visible)
				{
					UcUser1.Top = Faseleh;
					Faseleh += UcUser1.Height + 6;
				}
				// ارتفاعی که لازم است برای پنل دکمه ها
				Faseleh += Panel1.Height;
				// ضخامت فرم
				Faseleh += 40;
				// تنظیم ارتفاع فرم
				Height = Faseleh;
				// Takes back the border, the panel height and the last gap, so the panel sits
				// right under the last visible control: 340 - 41 - 40 - 6 = 253, the number
				// control's bottom.
				Panel1.Top = Faseleh - Panel1.Height - 40 - 6;
				// حالتی که مقدار فرم بیشتر شود
				AutoScroll = true;
				// مرکز نمایش صفحه
				Top = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / (double)2 - Faseleh / (double)2);
				// Centring on a 1080-pixel screen with a 340-pixel form gives 370; a form taller
				// than the screen gets a negative value, which is clamped to 0.
				if (Top < 0)
					Top = 0;
				// نمایش مجدد فرم
				Refresh();
			}
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
			}
		}

		public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
		public FRMFilterRecovery(string contextGuid, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
		{
			// این فراخوانی برای طراح فرم لازم است.
			try
			{
				// Must run first, since the filter controls are null until it creates them; each
				// then receives the context guid, and only the account control also gets the menu
				// access.
				InitializeComponent();
				Access = menu;
				UcDate1.ContextGuid = contextGuid;
				UcNumber1.ContextGuid = contextGuid;
				UcHesab1.ContextGuid = contextGuid;
				UcHesab1.Access = menu;
				UcPrice1.ContextGuid = contextGuid;
				UcUser1.ContextGuid = contextGuid;
			}
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
			}
		}
		public void FRMFilterRecovery_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key codes 112 to 123 are F1 to F12; any of them is swallowed and makes the date
			// control visible by clicking its self-checking menu item. Every key then goes to
			// GotoMonth, followed by Redraw, even Escape. KeyPreview lets the form see keys before
			// the focused control.
			try
			{
				// كبدهاي عملكردي
				if ((int)e.KeyCode >= 112 & (int)e.KeyCode <= 123)
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
					if (!CMSDate.Checked)
						CMSDate.PerformClick();
				}
				UcDate1.GotoMonth(e);
				// به روز رسانی صفحه
				Redraw();
				// خروج از فرم
				if (e.KeyCode == System.Windows.Forms.Keys.Escape)
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
			}
		}

		public void FRMFilterRecovery_Load(object sender, EventArgs e)
		{
			// به روز رسانی صفحه نمایش
			Redraw();
		}
		/// <summary>
		/// کنترل سایز نما تغییر اندازه داده است
		/// </summary>
		public void UcDate1_Resize(object sender, EventArgs e)
		{
			// به روز رسانی صفحه
			Redraw();
		}

		/// <summary>
		/// CheckOnClick has already flipped Checked when Click fires, so visibility follows the new
		/// state and the VisibleChanged hook redraws.
		/// </summary>
		public void CMCustomer_Click(object sender, EventArgs e)
		{
			UcHesab1.Visible = CMCustomer.Checked;
		}

		public void CMNumber_Click(object sender, EventArgs e)
		{
			UcNumber1.Visible = CMNumber.Checked;
		}

		public void CMPrice_Click(object sender, EventArgs e)
		{
			UcPrice1.Visible = CMPrice.Checked;
		}

		public void CMSDate_Click(object sender, EventArgs e)
		{
			UcDate1.Visible = CMSDate.Checked;
		}

		public void CMUser_Click(object sender, EventArgs e)
		{
			UcUser1.Visible = CMUser.Checked;
		}

		public void BTNGozaresh_Click(object sender, EventArgs e)
		{
			try
			{
				// Only the date and number ranges are copied; price, customer and cashier are not
				// set on this filter.
				PacketParser.Filters.SaveTempFilter filter = new PacketParser.Filters.SaveTempFilter();
				{
					// The ref alias makes the assignments land on filter itself, whether
					// SaveTempFilter is a struct or a class.
					ref var withBlock = ref filter;
                    withBlock.DateFrom = Date1;
                    withBlock.DateTo = Date2;
                    withBlock.Id2From = Number1;
                    withBlock.Id2To = Number2;
                }

				// گزارشگیری
				var ShowReport = new FRMRecovery(ContextGuid,filter,Access);
				FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Report\Recover\FRMFilterRecovery.cs");
				// Blocks until the report closes; closing a form shown with ShowDialog does not
				// dispose it, hence the explicit Dispose.
				ShowReport.ShowDialog(this);
                ShowReport.Dispose();
			}
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
			}
		}

		public void UcDate1_VisibleChanged(object sender, EventArgs e)
		{
			// به روز رسانی صفحه نمایش
			Redraw();
		}

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
                Serilog.Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Every filter control's Resize and VisibleChanged go to the shared Redraw handlers, so
		/// the locations set below are replaced once Load fires. All five menu items start checked,
		/// matching the controls' default visibility.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMFilterRecovery_KeyDown);
			this.Load += new EventHandler(FRMFilterRecovery_Load);
			Panel1 = new System.Windows.Forms.Panel();
			BTNGozaresh = new System.Windows.Forms.Button();
			BTNGozaresh.Click += new EventHandler(BTNGozaresh_Click);
			ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
			CMSDate = new System.Windows.Forms.ToolStripMenuItem();
			CMSDate.Click += new EventHandler(CMSDate_Click);
			CMNumber = new System.Windows.Forms.ToolStripMenuItem();
			CMNumber.Click += new EventHandler(CMNumber_Click);
			CMCustomer = new System.Windows.Forms.ToolStripMenuItem();
			CMCustomer.Click += new EventHandler(CMCustomer_Click);
			CMPrice = new System.Windows.Forms.ToolStripMenuItem();
			CMPrice.Click += new EventHandler(CMPrice_Click);
			CMUser = new System.Windows.Forms.ToolStripMenuItem();
			CMUser.Click += new EventHandler(CMUser_Click);
			ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			CMSave = new System.Windows.Forms.ToolStripMenuItem();
			UcUser1 = new Report.UC.UCUser();
			UcUser1.Resize += new EventHandler(UcDate1_Resize);
			UcUser1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
			UcUser1.Load += new EventHandler(UcUser1.UCUser_Load);
			UcPrice1 = new Report.UC.UCPrice();
			UcPrice1.Load += new EventHandler(UcPrice1.UCPrice_Load);
			UcPrice1.Resize += new EventHandler(UcDate1_Resize);
			UcPrice1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
			UcHesab1 = new Report.UC.UCHesab();
			UcHesab1.Resize += new EventHandler(UcDate1_Resize);
			UcHesab1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
			UcHesab1.Load += new EventHandler(UcHesab1.UCHesab_Load);
			UcNumber1 = new Report.UC.UCNumber();
			UcNumber1.Load += new EventHandler(UcNumber1.UCNumber_Load);
			UcNumber1.Resize += new EventHandler(UcDate1_Resize);
			UcNumber1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
			UcDate1 = new Report.UC.UCDate();
			UcDate1.Load += new EventHandler(UcDate1.UCDate_Load);
			UcDate1.Resize += new EventHandler(UcDate1_Resize);
			UcDate1.VisibleChanged += new EventHandler(UcDate1_VisibleChanged);
			Panel1.SuspendLayout();
			ContextMenuStrip1.SuspendLayout();
			SuspendLayout();
			//
			//Panel1
			//
			Panel1.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			Panel1.Controls.Add(BTNGozaresh);
			Panel1.Location = new System.Drawing.Point(12, 215);
            Panel1.Name = "Panel1";
			Panel1.Size = new System.Drawing.Size(514, 41);
			Panel1.TabIndex = 7;
			//
			//BTNGozaresh
			//
			BTNGozaresh.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			BTNGozaresh.Location = new System.Drawing.Point(3, 3);
			BTNGozaresh.Name = "BTNGozaresh";
			BTNGozaresh.Size = new System.Drawing.Size(508, 37);
			BTNGozaresh.TabIndex = 0;
			BTNGozaresh.Text = "تهیه گزارش";
			BTNGozaresh.UseVisualStyleBackColor = true;
			//
			//ContextMenuStrip1
			//
			ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				CMSDate,
				CMNumber,
				CMCustomer,
				CMPrice,
				CMUser,
				ToolStripSeparator1,
				CMSave
			});
			ContextMenuStrip1.Name = "ContextMenuStrip1";
			ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
			ContextMenuStrip1.Size = new System.Drawing.Size(159, 142);
			//
			//CMSDate
			//
			CMSDate.Checked = true;
			CMSDate.CheckOnClick = true;
			CMSDate.CheckState = CheckState.Checked;
			CMSDate.Name = "CMSDate";
			CMSDate.Size = new System.Drawing.Size(158, 22);
			CMSDate.Text = "نمایش تاریخ";
			//
			//CMNumber
			//
			CMNumber.Checked = true;
			CMNumber.CheckOnClick = true;
			CMNumber.CheckState = CheckState.Checked;
			CMNumber.Name = "CMNumber";
			CMNumber.Size = new System.Drawing.Size(158, 22);
			CMNumber.Text = "نمایش شماره";
			//
			//CMCustomer
			//
			CMCustomer.Checked = true;
			CMCustomer.CheckOnClick = true;
			CMCustomer.CheckState = CheckState.Checked;
			CMCustomer.Name = "CMCustomer";
			CMCustomer.Size = new System.Drawing.Size(158, 22);
			CMCustomer.Text = "نمایش طرف حساب";
			//
			//CMPrice
			//
			CMPrice.Checked = true;
			CMPrice.CheckOnClick = true;
			CMPrice.CheckState = CheckState.Checked;
			CMPrice.Name = "CMPrice";
			CMPrice.Size = new System.Drawing.Size(158, 22);
			CMPrice.Text = "نمایش مبلغ";
			//
			//CMUser
			//
			CMUser.Checked = true;
			CMUser.CheckOnClick = true;
			CMUser.CheckState = CheckState.Checked;
			CMUser.Name = "CMUser";
			CMUser.Size = new System.Drawing.Size(158, 22);
			CMUser.Text = "نمایش کاربر";
			//
			//ToolStripSeparator1
			//
			ToolStripSeparator1.Name = "ToolStripSeparator1";
			ToolStripSeparator1.Size = new System.Drawing.Size(155, 6);
			//
			//CMSave
			//
			CMSave.Name = "CMSave";
			CMSave.Size = new System.Drawing.Size(158, 22);
			CMSave.Text = "ذخیره تنظیمات فرم";
			//
			//UcUser1
			//
			UcUser1.Location = new System.Drawing.Point(11, 130);
			UcUser1.Name = "UcUser1";
			UcUser1.RightToLeft = RightToLeft.Yes;
			UcUser1.Size = new System.Drawing.Size(513, 62);
			UcUser1.TabIndex = 11;
			//
			//UcPrice1
			//
			UcPrice1.Enable = true;
			UcPrice1.HeaderText = "مبلغ";
			UcPrice1.Location = new System.Drawing.Point(12, 104);
			UcPrice1.Name = "UcPrice1";
			UcPrice1.Price1 =0m;
			UcPrice1.Price2 = 9999999999999m;
			UcPrice1.RightToLeft = RightToLeft.Yes;
			UcPrice1.SearchType = Report.UC.ENNumberSelectionType.MoreThan;
			UcPrice1.Size = new System.Drawing.Size(513, 61);
			UcPrice1.TabIndex = 10;
			//
			//UcHesab1
			//
			UcHesab1.EnalbleControl = true;
			UcHesab1.HeaderText = "طرف حساب";
			UcHesab1.HGuid = System.Guid.Empty;
			UcHesab1.HType = Convert.ToInt16(1);
			UcHesab1.Location = new System.Drawing.Point(11, 75);
			UcHesab1.Name = "UcHesab1";
			UcHesab1.RightToLeft = RightToLeft.Yes;
			UcHesab1.Size = new System.Drawing.Size(513, 115);
			UcHesab1.TabIndex = 9;
			//
			//UcNumber1
			//
			UcNumber1.Enable = true;
			UcNumber1.Location = new System.Drawing.Point(12, 46);
			UcNumber1.Name = "UcNumber1";
			UcNumber1.Number1 = -1;
			UcNumber1.Number2 = 0;
			UcNumber1.RightToLeft = RightToLeft.Yes;
			UcNumber1.SearchType = Report.UC.ENNumberSelectionType.Equel;
			UcNumber1.Size = new System.Drawing.Size(513, 60);
			UcNumber1.TabIndex = 8;
			//
			//UcDate1
			//
			UcDate1.AllowCollapse = true;
			UcDate1.Date1 = new System.DateTime(2016, 12, 28, 0, 0, 1, 0);
			UcDate1.Date2 = new System.DateTime(2016, 12, 28, 23, 59, 59, 0);
			UcDate1.Enable = true;
			UcDate1.EnableLast30 = false;
			UcDate1.Location = new System.Drawing.Point(11, 12);
			UcDate1.Name = "UcDate1";
			UcDate1.RightToLeft = RightToLeft.Yes;
			UcDate1.SanadType = Convert.ToInt16(0);
			UcDate1.SelectionType = (PacketParser.Entities.GardeshHesab)4;
			UcDate1.Size = new System.Drawing.Size(513, 181);
			UcDate1.TabIndex = 2;
			//
			//FRMFilterRecovery
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(536, 268);
			this.ContextMenuStrip = ContextMenuStrip1;
			Controls.Add(UcUser1);
			Controls.Add(UcPrice1);
			Controls.Add(UcHesab1);
			Controls.Add(UcNumber1);
			Controls.Add(Panel1);
			Controls.Add(UcDate1);
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FRMFilterRecovery";
			RightToLeft = RightToLeft.Yes;
			ShowIcon = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "گزارش بازیابی اسناد و فاکتورها";
			Panel1.ResumeLayout(false);
			ContextMenuStrip1.ResumeLayout(false);
			ResumeLayout(false);

		}
	}
}
