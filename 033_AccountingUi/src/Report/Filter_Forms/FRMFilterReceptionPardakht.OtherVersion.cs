/*
 * Builds and shows the filter dialog for the treasury receipt or payment report, then opens the
 * matching treasury list with the chosen criteria. A constructor fills in each criterion control's
 * context and fixes the mode. The Load handler then restores the saved menu checks for that mode
 * and calls Redraw, which shows and stacks the checked criteria. Menu clicks toggle single
 * criteria, and the save item writes the checks back to the current cashier. The report button
 * reads every criterion into a KhazaneFilter. The chosen rows come back in SelectedGuids, and in
 * selective mode they also close this dialog with OK.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.Filter_Forms
{
	/// <summary>
	/// Filter dialog for the receipt or payment treasury report. The mode is fixed at construction.
	/// Which criteria are shown comes from per-cashier saved flags. The report button hands a
	/// KhazaneFilter to frmKhazaneMain.
	/// </summary>
	public class FRMFilterReceptionPardakht : CacheBaseForm
	{
		/// <summary>
		/// True selects receipt mode: SanadType 1, the Reception* setting flags and
		/// EnKhazaneMaster.Resived. False selects payment mode. Both constructors set it before
		/// Load reads it.
		/// </summary>
		bool _reception;

		/// <summary>
		/// When true, a selection returned from the treasury list closes this form with OK, so the
		/// caller can read SelectedGuids.
		/// </summary>
		bool _selective = false;

		/// <summary>
		/// Guid.Empty means no preset counterparty. Only the second constructor sets it.
		/// </summary>
		private readonly Guid _CustGuid;

		/// <summary>
		/// Each UC* criterion control has a CMS* menu item, and Redraw uses that item's Checked
		/// state to decide whether the control is shown.
		/// </summary>
		internal Button BTNGozaresh;
		internal UCDate UcDate1;
		internal UCDescription UcDescription1;
		internal UCNumber UcNumber1;
		internal UCUser UcUser1;
		internal Panel Panel1;
		internal ContextMenuStrip ContextMenuStrip1;
		internal ToolStripMenuItem CMSNumber;
		internal ToolStripMenuItem CMSDate;
		internal ToolStripMenuItem CMSHesab;
		internal ToolStripMenuItem CMSPrice;
		internal ToolStripMenuItem CMSUser;
		internal ToolStripMenuItem CMSDescription;
		internal ToolStripSeparator ToolStripSeparator1;
		internal ToolStripMenuItem ذخیرهتنظیماتفرمToolStripMenuItem;
		internal UCHesab UcHesab2;
		internal UCPrice UcPrice2;
		internal UCCustGroup UcCustGroup1;
		internal ToolStripMenuItem CMSHesabGroup;
		internal UCSource UcSource1;
		internal ToolStripMenuItem CMSSource;
		/// <summary>
		/// Owns ContextMenuStrip1, which is created with this container in InitializeComponent and
		/// released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Stays null until a treasury list opened from this form closes, and then holds that
		/// form's SelectedGuidList.
		/// </summary>
		public List<Guid> SelectedGuids { get; set; }

		public List<int> SelectedIDs { get; set; }
		/// <summary>
		/// Set once in SetContext, then handed to UcHesab2 and to every frmKhazaneMain this form
		/// opens.
		/// </summary>
		public IMenuAccess Access { get; private set; }

		/// <summary>
		/// Restores the receipt-mode criteria from the current cashier's settings. A failure is
		/// only logged and leaves the designer defaults in place.
		/// </summary>
		private async Task SetReceptionModeAsync()
		{
			try
			{
				// Receipt mode uses 1 and payment mode uses 2, while the designer leaves 0.
				UcDate1.SanadType = 1;
				var curCash =await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				Text = @"گزارش دریافت";
				// Setting Checked from code does not raise Click, so no control visibility changes
				// here; the Redraw that Load runs afterwards applies these checks.
				if (CMSDate.Checked != curCash.Settings.OtherSettings.ReceptionDisplayDate) CMSDate.Checked = curCash.Settings.OtherSettings.ReceptionDisplayDate;
				if (CMSDescription.Checked != curCash.Settings.OtherSettings.ReceptionDisplayDescription) CMSDescription.Checked = curCash.Settings.OtherSettings.ReceptionDisplayDescription;
				if (CMSHesab.Checked != curCash.Settings.OtherSettings.ReceptionDisplayHesab) CMSHesab.Checked = curCash.Settings.OtherSettings.ReceptionDisplayHesab;
				if (CMSNumber.Checked != curCash.Settings.OtherSettings.ReceptionDisplayNumber) CMSNumber.Checked = curCash.Settings.OtherSettings.ReceptionDisplayNumber;
				if (CMSPrice.Checked != curCash.Settings.OtherSettings.ReceptionDisplayPrice) CMSPrice.Checked = curCash.Settings.OtherSettings.ReceptionDisplayPrice;
				if (CMSUser.Checked != curCash.Settings.OtherSettings.ReceptionDisplayUser) CMSUser.Checked = curCash.Settings.OtherSettings.ReceptionDisplayUser;
				if (CMSHesabGroup.Checked != curCash.Settings.OtherSettings.ReceptionDisplayHesabGroup) CMSHesabGroup.Checked = curCash.Settings.OtherSettings.ReceptionDisplayHesabGroup;
				if (CMSSource.Checked != curCash.Settings.OtherSettings.ReceptionDisplaySource) CMSSource.Checked = curCash.Settings.OtherSettings.ReceptionDisplaySource;

			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// Payment mode saves and restores no counterparty-group or source flags, so the group menu
		/// item is hidden here. Counterparty input starts disabled until its menu item is clicked.
		/// </summary>
		private async Task SetPardakhtModeAsync()
		{
			try
			{

				UcHesab2.EnalbleControl = false;
				UcDate1.SanadType = 2;
				// A preset customer forces the counterparty criterion on. Redraw then shows it
				// with EnalbleControl still false, so the customer that UpdateCusUiAsync fills in
				// is shown but not edited.
				if (_CustGuid != Guid.Empty)
				{
					CMSHesab.Checked = true;
				}
				
				Text = @"گزارش پرداخت";
				var curCash =await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				if (CMSDate.Checked != curCash.Settings.OtherSettings.PardakhtDisplayDate) CMSDate.Checked = curCash.Settings.OtherSettings.PardakhtDisplayDate;
				if (CMSDescription.Checked != curCash.Settings.OtherSettings.PardakhtDisplayDescription) CMSDescription.Checked = curCash.Settings.OtherSettings.PardakhtDisplayDescription;
				// The _CustGuid guard stops the saved flag from clearing the check forced above.
				if (_CustGuid == Guid.Empty && CMSHesab.Checked != curCash.Settings.OtherSettings.PardakhtDisplayHesab) CMSHesab.Checked = curCash.Settings.OtherSettings.PardakhtDisplayHesab;
				if (CMSNumber.Checked != curCash.Settings.OtherSettings.PardakhtDisplayNumber) CMSNumber.Checked = curCash.Settings.OtherSettings.PardakhtDisplayNumber;
				if (CMSPrice.Checked != curCash.Settings.OtherSettings.PardakhtDisplayPrice) CMSPrice.Checked = curCash.Settings.OtherSettings.PardakhtDisplayPrice;
				if (CMSUser.Checked != curCash.Settings.OtherSettings.PardakhtDisplayUser) CMSUser.Checked = curCash.Settings.OtherSettings.PardakhtDisplayUser;
				CMSHesabGroup.Visible=false;
			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// Must run after InitializeComponent, because it writes into the controls that method
		/// creates. A failure is logged and leaves the remaining controls without a context.
		/// </summary>
		private void SetContext(string contextGuid, IMenuAccess menu)
		{
			try
			{
				Access = menu;
				UcSource1.ContextGuid=  contextGuid;
				UcDate1.ContextGuid = contextGuid;
				UcNumber1.ContextGuid = contextGuid;
				UcHesab2.ContextGuid = contextGuid;
				// UcHesab2 is the only criterion that also gets the menu access object.
				UcHesab2.Access = Access;
				UcDescription1.ContextGuid = contextGuid;
				UcCustGroup1.ContextGuid = contextGuid;
				UcPrice2.ContextGuid = contextGuid;
				UcUser1.ContextGuid = contextGuid;
			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// Shows each criterion according to its menu check, then stacks the visible ones in this
		/// fixed order with 6 px gaps, whatever their designer positions. Example: with only number
		/// (height 60) and date (181) shown, number sits at 6, date at 72, the button panel at 259,
		/// and the form height is 259 + 41 + 40 = 340.
		/// </summary>
		private void Redraw()
		{
			try
			{
				// A visibility change raises VisibleChanged, which is wired to Redraw, so this
				// method can re-enter. The comparisons keep unchanged controls from being set
				// again.
				if (UcDate1.Visible != CMSDate.Checked) UcDate1.Visible = CMSDate.Checked;
				if (UcDescription1.Visible != CMSDescription.Checked) UcDescription1.Visible = CMSDescription.Checked;
				if (UcHesab2.Visible != CMSHesab.Checked) UcHesab2.Visible = CMSHesab.Checked;
				if (UcNumber1.Visible != CMSNumber.Checked) UcNumber1.Visible = CMSNumber.Checked;
				if (UcPrice2.Visible != CMSPrice.Checked) UcPrice2.Visible = CMSPrice.Checked;
				if (UcUser1.Visible != CMSUser.Checked) UcUser1.Visible = CMSUser.Checked;
				if (UcCustGroup1.Visible != CMSHesabGroup.Checked) UcCustGroup1.Visible = CMSHesabGroup.Checked;
				if (UcSource1.Visible != CMSSource.Checked) UcSource1.Visible = CMSSource.Checked;

				int top = 6;
				if (UcNumber1.Visible)
				{
					// Inside each block Visible is true, so this sets Enable to true. A hidden
					// control keeps whatever Enable it had.
					UcNumber1.Enable = UcNumber1.Visible;
					UcNumber1.Top = top;
					top += UcNumber1.Height + 6;
				}

				if (UcDate1.Visible)
				{
					UcDate1.Enable = UcDate1.Visible;
					UcDate1.Top = top;
					top += UcDate1.Height + 6;
				}

				// The counterparty control's input state is driven by EnalbleControl in
				// CMSHesab_Click and in payment mode, not by Enable here.
				if (UcHesab2.Visible)
				{
					UcHesab2.Top = top;
					top += UcHesab2.Height + 6;
				}

				if (UcCustGroup1.Visible)
				{
					UcCustGroup1.Enable = UcCustGroup1.Visible;
					UcCustGroup1.Top = top;
					top += UcCustGroup1.Height + 6;
				}


				if (UcPrice2.Visible)
				{
					UcPrice2.Enable = UcPrice2.Visible;
					UcPrice2.Top = top;
					top += UcPrice2.Height + 6;
				}

				if (UcUser1.Visible)
				{
					UcUser1.Enable = UcUser1.Visible;
					UcUser1.Top = top;
					top += UcUser1.Height + 6;
				}

				if (UcDescription1.Visible)
				{
					UcDescription1.Enable = UcDescription1.Visible;
					UcDescription1.Top = top;
					top += UcDescription1.Height + 6;
				}

				if (UcSource1.Visible)
				{
					UcSource1.Enable = UcSource1.Visible;
					UcSource1.Top = top;
					top += UcSource1.Height + 6;
				}

				// The button panel always follows the last shown criterion, so its designer
				// position of 410 is overwritten on every call.
				Panel1.Top = top;
				top += Panel1.Height;
				top += 40;
				Height = top;
				// The form stays scrollable when the stacked height exceeds the screen.
				this.AutoScroll = true;
				// Centres the form vertically on the primary screen. For example, a 1080 px screen
				// and a height of 340 give Top = 540 - 170 = 370.
				Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2d - ((double)top / 2d));
				Refresh();



			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}
		/// <summary>
		/// Leaves _selective false and _CustGuid empty. Which mode is applied waits for Load.
		/// </summary>
		public FRMFilterReceptionPardakht(string contextGuid, bool reception, IMenuAccess menu) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				SetContext(contextGuid,menu);
				_reception=reception;


			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}
		/// <summary>
		/// _CustGuid is readonly, so it can only be assigned here. The customer fetch starts after
		/// the fields are set, because UpdateCusUiAsync reads _CustGuid.
		/// </summary>
		public FRMFilterReceptionPardakht(string contextGuid, bool selective, Guid custGuid, bool isReception , IMenuAccess menu) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				SetContext(contextGuid, menu);
				_reception = isReception;
				_selective = selective;
				_CustGuid = custGuid;
				// Not awaited, so construction finishes while the fetch and the handle polling
				// continue. Its own try/catch logs any failure.
				UpdateCusUiAsync();
				

			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// Started from the constructor without awaiting. The customer is fetched first. The loop
		/// then polls every 100 ms until the window handle exists, because BeginInvoke needs a
		/// handle. It gives up if the token is cancelled or the form was disposed meanwhile.
		/// </summary>
		private async Task UpdateCusUiAsync( CancellationToken token = default)
		{
			try
			{
				// The fetch runs even when _CustGuid is Guid.Empty, but the UI step below ignores
				// the result in that case.
				var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, _CustGuid);

				do
				{
					// The first 100 ms delay always happens, even when the handle already exists.
					await Task.Delay(100);
					if (token.IsCancellationRequested || IsDisposed)
					{
						return;
					}
				} while (!this.IsHandleCreated);
				// Runs on the UI thread. A missing customer leaves the name label empty rather
				// than failing.
				this.BeginInvoke(new Action(() =>
				{
					try
					{
						if (_CustGuid != Guid.Empty)
						{
							// Sets the guid, HType 1 (the designer value) and both radio buttons,
							// so the control shows the preset customer as selected.
							UcHesab2.HGuid = _CustGuid;
							UcHesab2.HType = 1;
							UcHesab2.LBLHesabName.Text = cus?.FullName ?? "";
							UcHesab2.RBCustomers.Checked = true;
							UcHesab2.RBSpecial.Checked = true;

						}
					}
					catch (Exception p999Ex)
					{
						Log.Error(p999Ex, "");
					}

				}));
			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// Wired to the Resize event of every criterion control, not only the date control, so any
		/// size change restacks the form.
		/// </summary>
		public void UcDate1_Resize(object sender, EventArgs e)
		{
			Redraw();
		}

		/// <summary>
		/// Wired to VisibleChanged on every criterion control, so any show or hide triggers Redraw.
		/// </summary>
		public void UcNumber1_VisibleChanged(object sender, EventArgs e)
		{
			Redraw();
		}
		public void FRMFilterReceptionPardakht_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// KeyPreview is on, so function keys arrive here before child controls. They are
				// swallowed, and they force the date criterion on before UcDate1.GotoMonth sees
				// the key.
				if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
					if (!CMSDate.Checked)
					{
						CMSDate.PerformClick();
					}
				}
				// Every key goes to GotoMonth, not only function keys, and Redraw runs after each
				// key press.
				UcDate1.GotoMonth(e);
				Redraw();
				// Escape is checked after GotoMonth and Redraw, so those run for it too.
				if (e.KeyCode == Keys.Escape)
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// An async void event handler, so the try/catch here is the only place a failure from
		/// either mode method or from Redraw is caught.
		/// </summary>
		public async void FRMFilterRecep_Load(object sender, EventArgs e)
		{
			try
			{
				// The mode must be applied before Redraw so the first layout reflects the saved
				// flags.
				if (_reception)
				{
					await SetReceptionModeAsync();
				}
				else
				{
					await SetPardakhtModeAsync();
				}

				Redraw();



			}
			catch (Exception P999Ex)
			{
				Log.Error(P999Ex, "");
			}
		}

		/// <summary>
		/// With CheckOnClick, Checked already holds the new state when Click fires. Setting Visible
		/// can also raise VisibleChanged and re-enter Redraw, which repeats the same layout.
		/// </summary>
		public void CMSNumber_Click(object sender, EventArgs e)
		{
			UcNumber1.Visible = CMSNumber.Checked;
			Redraw();
		}

		public void CMSDate_Click(object sender, EventArgs e)
		{
			UcDate1.Visible = CMSDate.Checked;
			Redraw();
		}

		/// <summary>
		/// Showing the counterparty criterion also turns its input on, and hiding it turns input
		/// off.
		/// </summary>
		public void CMSHesab_Click(object sender, EventArgs e)
		{
			UcHesab2.Visible = CMSHesab.Checked;
			UcHesab2.EnalbleControl = UcHesab2.Visible;

			Redraw();
		}

		public void CMSPrice_Click(object sender, EventArgs e)
		{
			UcPrice2.Visible = CMSPrice.Checked;
			Redraw();
		}

		public void CMSUser_Click(object sender, EventArgs e)
		{
			UcUser1.Visible = CMSUser.Checked;
			Redraw();
		}

		public void CMSDescription_Click(object sender, EventArgs e)
		{
			UcDescription1.Visible = CMSDescription.Checked;
			Redraw();
		}

		public void BTNGozaresh_Click(object sender, EventArgs e)
		{
			try
			{
				List<int> ids = new List<int>();
				// Numbers is a comma-separated list. Every part, including an empty one between
				// two commas, goes through ParseToInt. A null or empty value leaves the list
				// empty.
				if (string.IsNullOrEmpty(UcNumber1.Numbers)==false)
				{
					foreach (var val in UcNumber1.Numbers.Split(','))
					{
						// For example "12,15" splits into "12" and "15", and each part is
						// converted with 0 as the fallback argument.
						ids.Add(PacketParser.Utilities.ParseToInt(val, 0));
					}
				}

				// Every criterion is read whether it is shown or not. A hidden number criterion
				// still passes its designer range of -1 to int.MaxValue unless the user changed
				// it.
				KhazaneFilter filter = new KhazaneFilter
				{
					DateFrom = UcDate1.Date1,
					DateTo = UcDate1.Date2,
					Sources = UcSource1.GetSourceList(),
					CashierGuid = UcUser1.CashierGuid,
					CustomerGroupGuid = UcCustGroup1.GroupGuid,
					Description = UcDescription1.Description,
					HostRefrences = UcSource1.ErjaSTR,
					Id2 = ids,
					Id2From = UcNumber1.Number1,
					Id2To = UcNumber1.Number2,
					SumFrom = UcPrice2.Price1,
					SumTo = UcPrice2.Price2,
					HesabType =(HesabType) UcHesab2.HType 
				};
			
				
				// A visible counterparty criterion wins. Otherwise a preset customer still
				// restricts the report. With neither, TafsilGuid stays unset.
				if (UcHesab2.Visible)
				{
					// This may be Guid.Empty if the user has not picked a counterparty.
					filter.TafsilGuid = UcHesab2.HGuid;
				}
				else if (_CustGuid != Guid.Empty)
				{
					filter.TafsilGuid = _CustGuid;
				}
				if (_reception)
				{
					// Receipts open modally. SelectedGuids is taken only on OK, and the list form
					// is disposed on both paths.
					Khazane.frmKhazaneMain frm = new Khazane.frmKhazaneMain(ContextGuid, EnKhazaneMaster.Resived, filter, Access, _selective);


					FormCustom.Utilities.CheckVisibility(this);

					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						// In selective mode the guids are kept and this dialog closes with OK.
						// Otherwise they are only kept, and the dialog stays open for another
						// report.
						SelectedGuids = frm.SelectedGuidList;
						if (_selective)
						{
							DialogResult = DialogResult.OK;
							Close();
						}

						frm.Dispose();
					}
					else
					{
						frm.Dispose();
					}
				}
				else
				{
					// Payments open modeless, so the result arrives in Frm_FormClosed instead of
					// here.
					Khazane.frmKhazaneMain frm = new Khazane.frmKhazaneMain(ContextGuid, EnKhazaneMaster.Paid, filter, Access, _selective);
					FormCustom.Utilities.CheckVisibility(this);
					// The handler is attached before Show so that closing the list always reaches
					// it.
					frm.FormClosed += Frm_FormClosed;
					frm.Show(this);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
			
		}

		/// <summary>
		/// Unlike the receipt path, SelectedGuids is taken however the list was closed.
		/// </summary>
		void Frm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// The sender is always the frmKhazaneMain that this form subscribed to.
				var frm = (Khazane.frmKhazaneMain)sender;
				// Detaching here means a list form can report back only once and is not kept alive
				// by this form's handler.
				frm.FormClosed -= Frm_FormClosed;
				SelectedGuids = frm.SelectedGuidList;
				if (_selective)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
			
		}


		/// <summary>
		/// Writes the current menu checks into the cashier's settings for the active mode and saves
		/// them. Payment mode stores six flags and receipt mode eight. Errors from the save, or
		/// thrown inside the try, are shown in finally; otherwise a success message appears.
		/// </summary>
		public async void ذخیرهتنظیماتفرمToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Collects the save result or a caught exception so that finally can choose between
			// the error display and the success message.
			var res = new ReturnedSaveFuncInfo();
			
			try
			{
				var curCash =await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				if (_reception)
				{
					curCash.Settings.OtherSettings.ReceptionDisplayDate = CMSDate.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayDescription = CMSDescription.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayHesab = CMSHesab.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayNumber = CMSNumber.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayPrice = CMSPrice.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayUser = CMSUser.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplayHesabGroup = CMSHesabGroup.Checked;
					curCash.Settings.OtherSettings.ReceptionDisplaySource = CMSSource.Checked;
				}
				else
				{
					curCash.Settings.OtherSettings.PardakhtDisplayDate = CMSDate.Checked;
					curCash.Settings.OtherSettings.PardakhtDisplayDescription = CMSDescription.Checked;
					curCash.Settings.OtherSettings.PardakhtDisplayHesab = CMSHesab.Checked;
					curCash.Settings.OtherSettings.PardakhtDisplayNumber = CMSNumber.Checked;
					curCash.Settings.OtherSettings.PardakhtDisplayPrice = CMSPrice.Checked;
					curCash.Settings.OtherSettings.PardakhtDisplayUser = CMSUser.Checked;
				}
				res.AddReturnedValue(await curCash.SaveAsync());

			}
			catch (Exception exception)
			{
				Log.Error(exception,"");
				// Adding the exception sets HasError, so finally shows the error instead of the
				// success message.
				res.AddReturnedValue(exception);
			}
			finally
			{
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res);
				}
				else
				{
					this.ShowMessage("تنظیمات با موفقیت ثبت شد");
				}
			}
		}

		/// <summary>
		/// This item is hidden in payment mode, so this path is only reachable in receipt mode.
		/// </summary>
		public void CMSHesabGroup_Click(object sender, EventArgs e)
		{
			UcCustGroup1.Visible = CMSHesabGroup.Checked;
			Redraw();
		}

		public void CMSSource_Click(object sender, EventArgs e)
		{
			UcSource1.Visible = CMSSource.Checked;
			Redraw();
		}

		/// <summary>
		/// The container disposes ContextMenuStrip1, and base.Dispose releases the child controls.
		/// base.Dispose runs even if the container throws.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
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
		/// Every criterion's VisibleChanged and Resize events go to Redraw through the two shared
		/// handlers, and KeyPreview sends keys to the form's KeyDown first. UcDate1, UcCustGroup1
		/// and UcSource1 start visible here, but Redraw hides any of them whose menu item is
		/// unchecked.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.BTNGozaresh = new Button();
			this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
			this.CMSNumber = new ToolStripMenuItem();
			this.CMSDate = new ToolStripMenuItem();
			this.CMSHesab = new ToolStripMenuItem();
			this.CMSHesabGroup = new ToolStripMenuItem();
			this.CMSPrice = new ToolStripMenuItem();
			this.CMSDescription = new ToolStripMenuItem();
			this.CMSSource = new ToolStripMenuItem();
			this.ToolStripSeparator1 = new ToolStripSeparator();
			this.CMSUser = new ToolStripMenuItem();
			this.ذخیرهتنظیماتفرمToolStripMenuItem = new ToolStripMenuItem();
			this.Panel1 = new Panel();
			this.UcUser1 = new UCUser();
			this.UcPrice2 = new UCPrice();
			this.UcCustGroup1 = new UCCustGroup();
			this.UcDescription1 = new UCDescription();
			this.UcHesab2 = new UCHesab();
			this.UcNumber1 = new UCNumber();
			this.UcDate1 = new UCDate();
			this.UcSource1 = new UCSource();
			this.ContextMenuStrip1.SuspendLayout();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BTNGozaresh
			// 
			this.BTNGozaresh.ContextMenuStrip = this.ContextMenuStrip1;
			this.BTNGozaresh.Location = new Point(0, 3);
			this.BTNGozaresh.Name = "BTNGozaresh";
			this.BTNGozaresh.Size = new Size(513, 37);
			this.BTNGozaresh.TabIndex = 0;
			this.BTNGozaresh.Text = "تهیه گزارش";
			this.BTNGozaresh.UseVisualStyleBackColor = true;
			this.BTNGozaresh.Click += new EventHandler(this.BTNGozaresh_Click);
			// 
			// ContextMenuStrip1
			// 
			this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
			this.CMSNumber,
			this.CMSDate,
			this.CMSHesab,
			this.CMSHesabGroup,
			this.CMSPrice,
			this.CMSDescription,
			this.CMSSource,
			this.ToolStripSeparator1,
			this.CMSUser,
			this.ذخیرهتنظیماتفرمToolStripMenuItem});
			this.ContextMenuStrip1.Name = "ContextMenuStrip1";
			this.ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
			this.ContextMenuStrip1.Size = new Size(195, 208);
			// 
			// CMSNumber
			// 
			this.CMSNumber.CheckOnClick = true;
			this.CMSNumber.Name = "CMSNumber";
			this.CMSNumber.Size = new Size(194, 22);
			this.CMSNumber.Text = "نمایش شماره";
			this.CMSNumber.Click += new EventHandler(this.CMSNumber_Click);
			// 
			// CMSDate
			// 
			this.CMSDate.CheckOnClick = true;
			this.CMSDate.Name = "CMSDate";
			this.CMSDate.Size = new Size(194, 22);
			this.CMSDate.Text = "نمایش تاریخ";
			this.CMSDate.Click += new EventHandler(this.CMSDate_Click);
			// 
			// CMSHesab
			// 
			this.CMSHesab.CheckOnClick = true;
			this.CMSHesab.Name = "CMSHesab";
			this.CMSHesab.Size = new Size(194, 22);
			this.CMSHesab.Text = "نمایش طرف حساب";
			this.CMSHesab.Click += new EventHandler(this.CMSHesab_Click);
			// 
			// CMSHesabGroup
			// 
			this.CMSHesabGroup.CheckOnClick = true;
			this.CMSHesabGroup.Name = "CMSHesabGroup";
			this.CMSHesabGroup.Size = new Size(194, 22);
			this.CMSHesabGroup.Text = "نمایش گروه طرف حساب";
			this.CMSHesabGroup.Click += new EventHandler(this.CMSHesabGroup_Click);
			// 
			// CMSPrice
			// 
			this.CMSPrice.CheckOnClick = true;
			this.CMSPrice.Name = "CMSPrice";
			this.CMSPrice.Size = new Size(194, 22);
			this.CMSPrice.Text = "نمایش مبلغ";
			this.CMSPrice.Click += new EventHandler(this.CMSPrice_Click);
			// 
			// CMSDescription
			// 
			this.CMSDescription.CheckOnClick = true;
			this.CMSDescription.Name = "CMSDescription";
			this.CMSDescription.Size = new Size(194, 22);
			this.CMSDescription.Text = "نمایش شرح";
			this.CMSDescription.Click += new EventHandler(this.CMSDescription_Click);
			// 
			// CMSSource
			// 
			this.CMSSource.CheckOnClick = true;
			this.CMSSource.Name = "CMSSource";
			this.CMSSource.Size = new Size(194, 22);
			this.CMSSource.Text = "منبع صادر کننده";
			this.CMSSource.Click += new EventHandler(this.CMSSource_Click);
			// 
			// ToolStripSeparator1
			// 
			this.ToolStripSeparator1.Name = "ToolStripSeparator1";
			this.ToolStripSeparator1.Size = new Size(191, 6);
			// 
			// CMSUser
			// 
			this.CMSUser.CheckOnClick = true;
			this.CMSUser.Name = "CMSUser";
			this.CMSUser.Size = new Size(194, 22);
			this.CMSUser.Text = "نمایش کاربر";
			this.CMSUser.Click += new EventHandler(this.CMSUser_Click);
			// 
			// ذخیرهتنظیماتفرمToolStripMenuItem
			// 
			this.ذخیرهتنظیماتفرمToolStripMenuItem.Name = "ذخیرهتنظیماتفرمToolStripMenuItem";
			this.ذخیرهتنظیماتفرمToolStripMenuItem.Size = new Size(194, 22);
			this.ذخیرهتنظیماتفرمToolStripMenuItem.Text = "ذخیره تنظیمات فرم";
			this.ذخیرهتنظیماتفرمToolStripMenuItem.Click += new EventHandler(this.ذخیرهتنظیماتفرمToolStripMenuItem_Click);
			// 
			// Panel1
			// 
			this.Panel1.Controls.Add(this.BTNGozaresh);
			this.Panel1.Location = new Point(12, 410);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new Size(513, 41);
			this.Panel1.TabIndex = 6;
			// 
			// UcUser1
			// 
			this.UcUser1.ContextGuid = null;
			this.UcUser1.ContextMenuStrip = this.ContextMenuStrip1;
			this.UcUser1.Enable = false;
			this.UcUser1.Location = new Point(12, 133);
			this.UcUser1.Name = "UcUser1";
			this.UcUser1.RightToLeft = RightToLeft.Yes;
			this.UcUser1.Size = new Size(513, 62);
			this.UcUser1.TabIndex = 3;
			this.UcUser1.Visible = false;
			this.UcUser1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcUser1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcPrice2
			// 
			this.UcPrice2.ContextGuid = null;
			this.UcPrice2.Enable = false;
			this.UcPrice2.HeaderText = "مبلغ";
			this.UcPrice2.Location = new Point(12, 175);
			this.UcPrice2.Name = "UcPrice2";
			this.UcPrice2.Price1 = new decimal(new int[] { 1, 0, 0, -2147483648 });
			this.UcPrice2.Price2 = new decimal(new int[] { 1316134911, 2328, 0, 0 });
			this.UcPrice2.RightToLeft = RightToLeft.Yes;
			this.UcPrice2.SearchType = ENNumberSelectionType.MoreThan;
			this.UcPrice2.Size = new Size(513, 61);
			this.UcPrice2.TabIndex = 4;
			this.UcPrice2.Visible = false;
			this.UcPrice2.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcPrice2.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcCustGroup1
			// 
			this.UcCustGroup1.ContextGuid = null;
			this.UcCustGroup1.Enable = true;
			this.UcCustGroup1.Location = new Point(12, 232);
			this.UcCustGroup1.Name = "UcCustGroup1";
			this.UcCustGroup1.RightToLeft = RightToLeft.Yes;
			this.UcCustGroup1.Size = new Size(513, 62);
			this.UcCustGroup1.TabIndex = 7;
			this.UcCustGroup1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcCustGroup1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcDescription1
			// 
			this.UcDescription1.ContextGuid = null;
			this.UcDescription1.Description = "";
			this.UcDescription1.Enable = false;
			this.UcDescription1.Location = new Point(12, 217);
			this.UcDescription1.Name = "UcDescription1";
			this.UcDescription1.RightToLeft = RightToLeft.Yes;
			this.UcDescription1.SearchType = ENStringSearchPosition.Contain;
			this.UcDescription1.Size = new Size(513, 59);
			this.UcDescription1.TabIndex = 5;
			this.UcDescription1.Title = "شرح سند";
			this.UcDescription1.Visible = false;
			this.UcDescription1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcDescription1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcHesab2
			// 
			this.UcHesab2.ContextGuid = null;
			this.UcHesab2.EnalbleControl = true;
			this.UcHesab2.HeaderText = "طرف حساب";
			this.UcHesab2.HGuid = new Guid("00000000-0000-0000-0000-000000000000");
			this.UcHesab2.HType = 1;
			this.UcHesab2.Location = new Point(12, 91);
			this.UcHesab2.Name = "UcHesab2";
			this.UcHesab2.RightToLeft = RightToLeft.Yes;
			this.UcHesab2.Size = new Size(513, 115);
			this.UcHesab2.TabIndex = 2;
			this.UcHesab2.Visible = false;
			this.UcHesab2.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcHesab2.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcNumber1
			// 
			this.UcNumber1.ContextGuid = null;
			this.UcNumber1.ContextMenuStrip = this.ContextMenuStrip1;
			this.UcNumber1.Enable = false;
			this.UcNumber1.Location = new Point(12, 12);
			this.UcNumber1.Name = "UcNumber1";
			this.UcNumber1.Number1 = -1;
			this.UcNumber1.Number2 = int.MaxValue;
			this.UcNumber1.RightToLeft = RightToLeft.Yes;
			this.UcNumber1.SearchType = ENNumberSelectionType.Equel;
			this.UcNumber1.Size = new Size(513, 60);
			this.UcNumber1.TabIndex = 0;
			this.UcNumber1.Visible = false;
			this.UcNumber1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcNumber1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcDate1
			// 
			this.UcDate1.AllowCollapse = true;
			this.UcDate1.ContextGuid = null;
			this.UcDate1.ContextMenuStrip = this.ContextMenuStrip1;
			this.UcDate1.Date1 = new DateTime(2021, 10, 12, 0, 0, 0, 0);
			this.UcDate1.Date2 = new DateTime(2021, 10, 12, 23, 59, 59, 0);
			this.UcDate1.Enable = true;
			this.UcDate1.EnableDate = true;
			this.UcDate1.EnableLast30 = true;
			this.UcDate1.Location = new Point(12, 54);
			this.UcDate1.Name = "UcDate1";
			this.UcDate1.RightToLeft = RightToLeft.Yes;
			this.UcDate1.SanadType = 0;
			this.UcDate1.SelectionType = GardeshHesab.Today;
			this.UcDate1.Size = new Size(513, 181);
			this.UcDate1.TabIndex = 1;
			this.UcDate1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcDate1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// UcSource1
			// 
			this.UcSource1.ContextGuid = null;
			this.UcSource1.Enable = true;
			this.UcSource1.ErjaSTR = "";
			this.UcSource1.Location = new Point(12, 282);
			this.UcSource1.Name = "UcSource1";
			this.UcSource1.RightToLeft = RightToLeft.Yes;
			this.UcSource1.Size = new Size(513, 92);
			this.UcSource1.SourceSTR = "1,2,3,4";
			this.UcSource1.TabIndex = 8;
			this.UcSource1.Title = "منبع صادر کننده";
			this.UcSource1.VisibleChanged += new EventHandler(this.UcNumber1_VisibleChanged);
			this.UcSource1.Resize += new EventHandler(this.UcDate1_Resize);
			// 
			// FRMFilterReceptionPardakht
			// 
			this.AcceptButton = this.BTNGozaresh;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new Size(537, 482);
			this.ContextMenuStrip = this.ContextMenuStrip1;
			this.Controls.Add(this.UcUser1);
			this.Controls.Add(this.UcPrice2);
			this.Controls.Add(this.UcDescription1);
			this.Controls.Add(this.UcHesab2);
			this.Controls.Add(this.UcSource1);
			this.Controls.Add(this.UcCustGroup1);
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.UcNumber1);
			this.Controls.Add(this.UcDate1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FRMFilterReceptionPardakht";
			this.RightToLeft = RightToLeft.Yes;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "اسناد دریافت";
			this.Load += new EventHandler(this.FRMFilterRecep_Load);
			this.KeyDown += new KeyEventHandler(this.FRMFilterReceptionPardakht_KeyDown);
			this.ContextMenuStrip1.ResumeLayout(false);
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
