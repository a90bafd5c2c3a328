/*
 * Shows a filter dialog for the Taraz report and turns the chosen filters into a TarazHesabFilter
 * for FRMTarazeHesab. The constructor starts SetDataAsync on the thread pool. That method loads
 * the current cashier's settings, copies them into the menu check marks and then schedules
 * RedrawAsync. RedrawAsync copies each check mark to its filter control's Visible, stacks the
 * visible controls and resizes the form. Expand changes, visibility changes and key presses all
 * replace the shared _redrawToken, so only the newest pending redraw lays the form out. The report
 * button stores document-number and document-type lists through StimulQueryBusiness and passes
 * their returned ids inside the filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Report.TarazeHesab
{
	public class frmAccountBallanceFilterNew : AccountingBaseForm
	{
		/// <summary>
		/// Set at the start of Dispose, so a repeated call returns early and background tasks see
		/// the form as gone through IsDisposed.
		/// </summary>
		private bool _isDisposed;
		/// <summary>
		/// Limits SetDataAsync to 60 seconds; Dispose cancels it.
		/// </summary>
		private CancellationTokenSource _loadDataToken;
		/// <summary>
		/// Replaced for every redraw request; cancelling the previous source makes a pending
		/// RedrawAsync return before it touches the layout.
		/// </summary>
		private CancellationTokenSource _redrawToken;
		private IContainer components;
		private UcKolNew ucKolNew1;
		private UcDateNew ucDateNew1;
		internal ContextMenuStrip ContextMenuStrip1;
		internal ToolStripSeparator ToolStripSeparator1;
		internal ToolStripMenuItem mnuSave;
		private ToolStripMenuItem mnuKol;
		private ToolStripMenuItem mnuMoein;
		private UcMoeinNew ucMoeinNew1;
		internal Panel Panel1;
		private UcTafsilNew ucTafsilNew1;
		private ToolStripMenuItem mnuTafsil;
		private UcTarazType ucTarazType1;
		private UcTarazColumn ucTarazColumn1;
		private UcButtons btnReport;
		private ToolStripMenuItem mnuSanadNo;
		private UcNumberNew ucNumberNew1;
		private UcSanadType ucSanadType1;
		private ToolStripMenuItem mnuSanadType;

		/// <summary>
		/// Includes the local flag because Dispose sets it before base.Dispose runs, so background
		/// checks stop early.
		/// </summary>
		public bool IsDisposed => _isDisposed || base.IsDisposed;
		public IMenuAccess Access { get; private set; }

		/// <summary>
		/// Runs off the UI thread: it awaits the cashier, waits for a window handle because
		/// BeginInvoke needs one, then does all control work inside the invoked delegate.
		/// </summary>
		private async Task SetDataAsync(CancellationToken token)
		{
			try
			{
				var cash = await CashierBusiness
					.GetCurrentCashierAsync(ContextGuid, token: token);
				if (IsDisposed || token.IsCancellationRequested)
					return;

				// Polls every 100 ms and checks for cancellation or disposal after each wait, so a
				// form closed before its handle exists ends the loop.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
						return;
				}

				if (IsDisposed || token.IsCancellationRequested)
					return;

				BeginInvoke(new Action(() =>
				{
					// The delegate runs later on the UI thread, so the state is checked again
					// here.
					if (IsDisposed || token.IsCancellationRequested)
						return;
					try
					{
						ucDateNew1.SetDate(DateManagment.DateM, DateManagment.DateM);
						ucKolNew1.ContextGuid = ContextGuid;
						ucMoeinNew1.ContextGuid = ContextGuid;
						ucTafsilNew1.ContextGuid = ContextGuid;
						ucNumberNew1.ContextGuid = ContextGuid;
						// Only the check marks change here; RedrawAsync later copies them to each
						// control's Visible.
						if (mnuKol.Checked != cash.Settings.OtherSettings.Taraz.DisplayFilterKol)
						{
							mnuKol.Checked = cash.Settings.OtherSettings.Taraz.DisplayFilterKol;
						}

						if (mnuMoein.Checked != cash.Settings.OtherSettings.Taraz.DisplayFilterMoein)
						{
							mnuMoein.Checked = cash.Settings.OtherSettings.Taraz.DisplayFilterMoein;
						}

						if (mnuTafsil.Checked != cash.Settings.OtherSettings.Taraz.DisplayFilterTafsil)
						{
							mnuTafsil.Checked = cash.Settings.OtherSettings.Taraz.DisplayFilterTafsil;
						}

						if (mnuSanadNo.Checked != cash.Settings.OtherSettings.Taraz.DisplayFilterSanadNo)
						{
							mnuSanadNo.Checked = cash.Settings.OtherSettings.Taraz.DisplayFilterSanadNo;
						}

						if (mnuSanadType.Checked != cash.Settings.OtherSettings.Taraz.DisplayFilterSanadType)
						{
							mnuSanadType.Checked = cash.Settings.OtherSettings.Taraz.DisplayFilterSanadType;
						}

						_redrawToken?.Cancel();
						_redrawToken = new CancellationTokenSource(60 * 1000);
						// Linked to the load token as well, so this redraw also stops if the load
						// token times out or Dispose cancels it.
						var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token)
							.Token;
						_ = Task.Run(() => RedrawAsync(reToken));
					}
					catch (Exception exception)
					{
						Log.Error(exception, "");
					}
				}));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private async Task RedrawAsync(CancellationToken token)
		{
			try
			{
				// The 100 ms delay lets a newer request cancel this one, so a burst of requests
				// produces one layout.
				await Task.Delay(100);
				if (token.IsCancellationRequested || IsDisposed)
					return;

				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (token.IsCancellationRequested || IsDisposed)
						return;
				}

				if (token.IsCancellationRequested || IsDisposed)
					return;

				BeginInvoke(new Action(() =>
				{
					if (token.IsCancellationRequested || IsDisposed)
						return;

					// Setting Visible on a control wired to ucKolNew1_VisibleChanged schedules a
					// further redraw, which repeats this layout with settled values.
					if (ucKolNew1.Visible != mnuKol.Checked)
					{
						ucKolNew1.Visible = mnuKol.Checked;
					}

					if (ucMoeinNew1.Visible != mnuMoein.Checked)
					{
						ucMoeinNew1.Visible = mnuMoein.Checked;
					}

					if (ucTafsilNew1.Visible != mnuTafsil.Checked)
					{
						ucTafsilNew1.Visible = mnuTafsil.Checked;
					}

					if (ucNumberNew1.Visible != mnuSanadNo.Checked)
					{
						ucNumberNew1.Visible = mnuSanadNo.Checked;
					}

					if (ucSanadType1.Visible != mnuSanadType.Checked)
					{
						ucSanadType1.Visible = mnuSanadType.Checked;
					}

					// Layout starts below the three fixed controls. With designer heights 153 + 70
					// + 98 + 6 = 327, a visible Kol control (139 high) gets Top 327 and the next
					// one starts at 327 + 145 = 472.
					var top = ucDateNew1.Height + ucTarazType1.Height + ucTarazColumn1.Height + 6;

					if (ucKolNew1.Visible)
					{
						ucKolNew1.Top = top;
						top += ucKolNew1.Height + 6;
					}

					if (ucMoeinNew1.Visible)
					{
						ucMoeinNew1.Top = top;
						top += ucMoeinNew1.Height + 6;
					}

					if (ucTafsilNew1.Visible)
					{
						ucTafsilNew1.Top = top;
						top += ucTafsilNew1.Height + 6;
					}

					if (ucNumberNew1.Visible)
					{
						ucNumberNew1.Top = top;
						top += ucNumberNew1.Height + 6;
					}

					if (ucSanadType1.Visible)
					{
						ucSanadType1.Top = top;
						top += ucSanadType1.Height + 6;
					}

					// Form height is the last position plus the panel's height plus 40, e.g. 472 +
					// 41 + 40 = 553.
					Panel1.Top = top;
					top += Panel1.Height;
					top += 40;
					Height = top;
					// Centres the form vertically on the primary screen; with a 1080-pixel screen
					// and top 553 this gives 540 - 276.5, truncated to 263.
					Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - (double)(top / 2.0));
					AutoScroll = true;
					Refresh();
				}));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Shared by the Kol, Moein, Tafsil, number and SanadType controls; unlike SetDataAsync,
		/// this redraw is not linked to the load token.
		/// </summary>
		private void ucKolNew1_OnExpandChanged()
		{
			try
			{
				_redrawToken?.Cancel();
				_redrawToken = new CancellationTokenSource(60 * 1000);
				var token = _redrawToken.Token;
				_ = Task.Run(() => RedrawAsync(token));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Turns the number filter into a list of ints, stores it with
		/// StimulQueryBusiness.SaveAsync and returns the stored id in value. Errors are logged and
		/// added to the result rather than thrown, and value then stays 0.
		/// </summary>
		private async Task<ReturnedSaveFuncInfoWithValue<int>> GetSanadNumberRefrencedIdAsync()
		{
			var res = new ReturnedSaveFuncInfoWithValue<int>();

			try
			{
				int sanadNumberFrom = 0;
				int sanadNumberTo = 0;
				// All gives a single number (from = to = NumberFrom). FirstToCurrent runs from
				// NumberFrom to SanadBusiness.NextIdAsync. All1ToSoH runs from 1 to NumberTo.
				// Selected leaves both bounds at 0.
				switch (ucNumberNew1.SearchType)
				{
					case ENNumberSelectionType.All:
						sanadNumberFrom = sanadNumberTo = ucNumberNew1.NumberFrom;
						break;
					case ENNumberSelectionType.FirstToCurrent:
						sanadNumberFrom = ucNumberNew1.NumberFrom;
						sanadNumberTo = await SanadBusiness
							.NextIdAsync(ContextGuid);
						break;
					case ENNumberSelectionType.All1ToSoH:
						sanadNumberFrom = 1;
						sanadNumberTo = ucNumberNew1.NumberTo;
						break;
					case ENNumberSelectionType.FromTo:
						sanadNumberFrom = ucNumberNew1.NumberFrom;
						sanadNumberTo = ucNumberNew1.NumberTo;
						break;
					case ENNumberSelectionType.Selected:
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				var ids = new List<int>();
				// Both bounds 0 selects the explicit list. If that list is empty, the loop adds
				// the single value 0.
				if (sanadNumberFrom == 0 && sanadNumberTo == 0 &&
				    ucNumberNew1.NumbersList != null &&
				    ucNumberNew1.NumbersList.Any())
				{
					ids = ucNumberNew1.NumbersList;
				}
				else
				{
					// Enumerates the range inclusively, e.g. FromTo 5..8 yields 5, 6, 7, 8.
					for (var i = sanadNumberFrom; i <= sanadNumberTo; i++)
					{
						ids.Add(i);
					}
				}

				if (ids != null && ids.Any())
				{
					var resx = await StimulQueryBusiness.SaveAsync(ContextGuid, ids);
					res.AddReturnedValue(resx);
					res.value = resx.value;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
				res.AddReturnedValue(exception);
			}

			return res;
		}

		/// <summary>
		/// FormClosed calls this with true before the framework's own dispose. The guard makes the
		/// later call return, and cancelling the tokens first stops pending background tasks.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
					return;
				_isDisposed = true;

				_loadDataToken?.Cancel();
				_loadDataToken?.Dispose();
				_loadDataToken = null;

				_redrawToken?.Cancel();
				_redrawToken?.Dispose();
				_redrawToken = null;

				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		public frmAccountBallanceFilterNew(string contextGuid, IMenuAccess menu) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				Access = menu;
				// The handle may not exist yet here, which is why SetDataAsync waits for it before
				// invoking.
				_loadDataToken = new CancellationTokenSource(60 * 1000);
				var token = _loadDataToken.Token;
				_ = Task.Run(() => SetDataAsync(token));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(true);
		}

		/// <summary>
		/// CheckOnClick has already toggled Checked when Click fires, so Visible follows the new
		/// state.
		/// </summary>
		private void mnuKol_Click(object sender, EventArgs e)
		{
			ucKolNew1.Visible = mnuKol.Checked;
		}

		private void mnuMoein_Click(object sender, EventArgs e)
		{
			ucMoeinNew1.Visible = mnuMoein.Checked;
		}

		private void mnuTafsil_Click(object sender, EventArgs e)
		{
			ucTafsilNew1.Visible = mnuTafsil.Checked;
		}

		private void mnuSanadNo_Click(object sender, EventArgs e)
		{
			ucNumberNew1.Visible = mnuSanadNo.Checked;
		}

		private void mnuSanadType_Click(object sender, EventArgs e)
		{
			ucSanadType1.Visible = mnuSanadType.Checked;
		}

		private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				_redrawToken?.Cancel();
				_redrawToken = new CancellationTokenSource(60 * 1000);
				var token = _redrawToken.Token;
				_ = Task.Run(() => RedrawAsync(token));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Awaits TruncateAsync before the SaveAsync calls below. Every outcome is gathered in res,
		/// and any error is shown instead of opening the report.
		/// </summary>
		private async void btnReport_OnClick(object sender, EventArgs e)
		{
			var res = new ReturnedSaveFuncInfo();

			try
			{
				res.AddReturnedValue(
					await StimulQueryBusiness.TruncateAsync(ContextGuid));
				var codeTafsil1 = ucTafsilNew1.CodeFrom;
				var codeTafsil2 = ucTafsilNew1.CodeTo;
				var sanadNoRefId = 0;
				var sanadTypeRefId = 0;

				// Only Tafsil is reset to 0/0 when its type is All; Kol and Moein codes are passed
				// as set.
				if (ucTafsilNew1.Type == UcTafsilNew.SearchType.All)
				{
					codeTafsil1 = 0;
					codeTafsil2 = 0;
				}

				// A hidden or disabled number filter leaves its reference id at 0.
				if (ucNumberNew1.Enable && ucNumberNew1.Visible)
				{
					var ids = await GetSanadNumberRefrencedIdAsync();
					res.AddReturnedValue(ids);
					sanadNoRefId = ids.value;
				}

				if (ucSanadType1.Enable && ucSanadType1.Visible)
				{
					if (ucSanadType1.SanadTypeList != null &&
					    ucSanadType1.SanadTypeList.Any())
					{
						var id = await StimulQueryBusiness.SaveAsync(ContextGuid,
							ucSanadType1.SanadTypeList.Select(q => (int)q).ToList());
						res.AddReturnedValue(id);
						sanadTypeRefId = id.value;
					}
				}

				// A null date falls back to the date control's MinDate or MaxDate.
				var filter = new TarazHesabFilter()
				{
					Date1 = ucDateNew1.Date1 ?? ucDateNew1.MinDate,
					Date2 = ucDateNew1.Date2 ?? ucDateNew1.MaxDate,
					KolCode1 = (int)ucKolNew1.CodeFrom,
					KolCode2 = (int)ucKolNew1.CodeTo,
					MoeinCode1 = ucMoeinNew1.CodeFrom,
					MoeinCode2 = ucMoeinNew1.CodeTo,
					TafsilCode1 = codeTafsil1,
					TafsilCode2 = codeTafsil2,
					SanadNumberRefrencedId = sanadNoRefId,
					SanadTypesRefrencedId = sanadTypeRefId,
					Type = ucTarazType1.TarazType,
					ColumnCount = ucTarazColumn1.ColumnCount,
				};

				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res);
					return;
				}

				var bs = new FRMTarazeHesab(ContextGuid, filter, Access);
				this.CheckVisibility();
				await bs.ShowAsync(this);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Saves each filter as shown only when it is both enabled and visible. The finally block
		/// shows the error list or a success message.
		/// </summary>
		private async void mnuSave_Click(object sender, EventArgs e)
		{
			var res = new ReturnedSaveFuncInfo();

			try
			{
				try
				{
					var cashier = (await CashierBusiness
						.GetCurrentCashierAsync(ContextGuid));
					cashier.Settings.OtherSettings.Taraz.DisplayFilterKol =
						ucKolNew1.Enable && ucKolNew1.Visible;
					cashier.Settings.OtherSettings.Taraz.DisplayFilterMoein =
						ucMoeinNew1.Enable && ucMoeinNew1.Visible;
					cashier.Settings.OtherSettings.Taraz.DisplayFilterTafsil =
						ucTafsilNew1.Enable && ucTafsilNew1.Visible;
					cashier.Settings.OtherSettings.Taraz.DisplayFilterSanadNo =
						ucNumberNew1.Enable && ucNumberNew1.Visible;
					cashier.Settings.OtherSettings.Taraz.DisplayFilterSanadType =
						ucSanadType1.Enable && ucSanadType1.Visible;

					res.AddReturnedValue(await cashier.SaveAsync(true, cashier.Settings,
						0, system: system));
				}
				catch (Exception exception)
				{
					Log.Error(exception, "");
					res.AddReturnedValue(exception);
				}
			}
			finally
			{
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res);
				}
				else
				{
					this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"));
				}
			}
		}

		/// <summary>
		/// Swallows F1–F12, passes every key to GotoMonth and requests a redraw; Escape then closes
		/// the form with DialogResult.Cancel.
		/// </summary>
		private void frmAccountBallanceFilterNew_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
				}

				ucDateNew1.GotoMonth(e);
				_redrawToken?.Cancel();
				_redrawToken = new CancellationTokenSource(60 * 1000);
				var token = _redrawToken.Token;
				_ = Task.Run(() => RedrawAsync(token));
				if (e.KeyCode != Keys.Escape)
					return;
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Designer locations below are only starting values, because RedrawAsync recomputes every
		/// filter control's Top and the form's Height.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(frmAccountBallanceFilterNew));
			ContextMenuStrip1 = new ContextMenuStrip(components);
			mnuKol = new ToolStripMenuItem();
			mnuMoein = new ToolStripMenuItem();
			mnuTafsil = new ToolStripMenuItem();
			mnuSanadNo = new ToolStripMenuItem();
			mnuSanadType = new ToolStripMenuItem();
			ToolStripSeparator1 = new ToolStripSeparator();
			mnuSave = new ToolStripMenuItem();
			Panel1 = new Panel();
			btnReport = new UcButtons();
			ucTarazType1 = new UcTarazType();
			ucTafsilNew1 = new UcTafsilNew();
			ucMoeinNew1 = new UcMoeinNew();
			ucDateNew1 = new UcDateNew();
			ucKolNew1 = new UcKolNew();
			ucTarazColumn1 = new UcTarazColumn();
			ucNumberNew1 = new UcNumberNew();
			ucSanadType1 = new UcSanadType();
			ContextMenuStrip1.SuspendLayout();
			Panel1.SuspendLayout();
			SuspendLayout();
			// 
			// ContextMenuStrip1
			// 
			ContextMenuStrip1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ContextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				mnuKol, mnuMoein, mnuTafsil, mnuSanadNo, mnuSanadType, ToolStripSeparator1, mnuSave
			});
			ContextMenuStrip1.Name = "ContextMenuStrip1";
			ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
			ContextMenuStrip1.Size = new Size(183, 154);
			// 
			// mnuKol
			// 
			mnuKol.CheckOnClick = true;
			mnuKol.Name = "mnuKol";
			mnuKol.Size = new Size(182, 24);
			mnuKol.Text = "نمایش حساب کل";
			mnuKol.Click += mnuKol_Click;
			// 
			// mnuMoein
			// 
			mnuMoein.CheckOnClick = true;
			mnuMoein.Name = "mnuMoein";
			mnuMoein.Size = new Size(182, 24);
			mnuMoein.Text = "نمایش حساب معین";
			mnuMoein.Click += mnuMoein_Click;
			// 
			// mnuTafsil
			// 
			mnuTafsil.CheckOnClick = true;
			mnuTafsil.Name = "mnuTafsil";
			mnuTafsil.Size = new Size(182, 24);
			mnuTafsil.Text = "نمایش حساب تفصیلی";
			mnuTafsil.Click += mnuTafsil_Click;
			// 
			// mnuSanadNo
			// 
			mnuSanadNo.CheckOnClick = true;
			mnuSanadNo.Name = "mnuSanadNo";
			mnuSanadNo.Size = new Size(182, 24);
			mnuSanadNo.Text = "نمایش شماره سند";
			mnuSanadNo.Click += mnuSanadNo_Click;
			// 
			// mnuSanadType
			// 
			mnuSanadType.CheckOnClick = true;
			mnuSanadType.Name = "mnuSanadType";
			mnuSanadType.Size = new Size(182, 24);
			mnuSanadType.Text = "نمایش نوع سند";
			mnuSanadType.Click += mnuSanadType_Click;
			// 
			// ToolStripSeparator1
			// 
			ToolStripSeparator1.Name = "ToolStripSeparator1";
			ToolStripSeparator1.Size = new Size(179, 6);
			// 
			// mnuSave
			// 
			mnuSave.Name = "mnuSave";
			mnuSave.Size = new Size(182, 24);
			mnuSave.Text = "ذخیره تنظیمات فرم";
			mnuSave.Click += mnuSave_Click;
			// 
			// Panel1
			// 
			Panel1.Controls.Add(btnReport);
			Panel1.Location = new Point(8, 438);
			Panel1.Margin = new Padding(4, 3, 4, 3);
			Panel1.Name = "Panel1";
			Panel1.Size = new Size(527, 41);
			Panel1.TabIndex = 7;
			// 
			// btnReport
			// 
			btnReport.BackColor = Color.Transparent;
			btnReport.CornerType = EnButtonCornerType.None;
			btnReport.Cursor = Cursors.Hand;
			btnReport.DisplayText = "[تهیه گزارش]";
			btnReport.Dock = DockStyle.Fill;
			btnReport.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			btnReport.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			btnReport.IsShowMoreDetails = false;
			btnReport.Location = new Point(0, 0);
			btnReport.Margin = new Padding(4, 5, 4, 5);
			btnReport.Name = "btnReport";
			btnReport.RightToLeft = RightToLeft.Yes;
			btnReport.Size = new Size(527, 41);
			btnReport.TabIndex = 155;
			btnReport.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			btnReport.Type = EnButtonType.Default;
			btnReport.OnClick += new UcButtons.OnClickEventHandler(btnReport_OnClick);
			// 
			// ucTarazType1
			// 
			ucTarazType1.BackColor = Color.Transparent;
			ucTarazType1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucTarazType1.Location = new Point(2, 2);
			ucTarazType1.Margin = new Padding(4, 5, 4, 5);
			ucTarazType1.Name = "ucTarazType1";
			ucTarazType1.RightToLeft = RightToLeft.Yes;
			ucTarazType1.Size = new Size(538, 70);
			ucTarazType1.TabIndex = 9;
			// 
			// ucTafsilNew1
			// 
			ucTafsilNew1.BackColor = Color.Transparent;
			ucTafsilNew1.CodeFrom = 0L;
			ucTafsilNew1.CodeTo = 9999999L;
			ucTafsilNew1.ContextGuid = null;
			ucTafsilNew1.Enable = true;
			ucTafsilNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucTafsilNew1.Location = new Point(2, 385);
			ucTafsilNew1.Margin = new Padding(4, 5, 4, 5);
			ucTafsilNew1.Name = "ucTafsilNew1";
			ucTafsilNew1.RightToLeft = RightToLeft.Yes;
			ucTafsilNew1.Size = new Size(539, 139);
			ucTafsilNew1.SpecialCode = "";
			ucTafsilNew1.TabIndex = 8;
			ucTafsilNew1.Type = UcTafsilNew.SearchType.All;
			ucTafsilNew1.OnExpandChanged += ucKolNew1_OnExpandChanged;
			ucTafsilNew1.VisibleChanged += ucKolNew1_VisibleChanged;
			// 
			// ucMoeinNew1
			// 
			ucMoeinNew1.BackColor = Color.Transparent;
			ucMoeinNew1.CodeFrom = 0L;
			ucMoeinNew1.CodeKol = "";
			ucMoeinNew1.CodeTo = 9999999L;
			ucMoeinNew1.ContextGuid = null;
			ucMoeinNew1.Enable = true;
			ucMoeinNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucMoeinNew1.Location = new Point(2, 355);
			ucMoeinNew1.Margin = new Padding(4, 5, 4, 5);
			ucMoeinNew1.Name = "ucMoeinNew1";
			ucMoeinNew1.RightToLeft = RightToLeft.Yes;
			ucMoeinNew1.Size = new Size(539, 181);
			ucMoeinNew1.SpecialCode = "";
			ucMoeinNew1.TabIndex = 3;
			ucMoeinNew1.Type = UcMoeinNew.SearchType.All;
			ucMoeinNew1.OnExpandChanged += ucKolNew1_OnExpandChanged;
			ucMoeinNew1.VisibleChanged += ucKolNew1_VisibleChanged;
			// 
			// ucDateNew1
			// 
			ucDateNew1.BackColor = Color.Transparent;
			ucDateNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucDateNew1.Location = new Point(2, 171);
			ucDateNew1.Margin = new Padding(4, 5, 4, 5);
			ucDateNew1.Name = "ucDateNew1";
			ucDateNew1.RightToLeft = RightToLeft.Yes;
			ucDateNew1.Size = new Size(538, 153);
			ucDateNew1.TabIndex = 2;
			// 
			// ucKolNew1
			// 
			ucKolNew1.BackColor = Color.Transparent;
			ucKolNew1.CodeFrom = 0L;
			ucKolNew1.CodeTo = 9999999L;
			ucKolNew1.ContextGuid = null;
			ucKolNew1.Enable = true;
			ucKolNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucKolNew1.Location = new Point(2, 325);
			ucKolNew1.Margin = new Padding(4, 5, 4, 5);
			ucKolNew1.Name = "ucKolNew1";
			ucKolNew1.RightToLeft = RightToLeft.Yes;
			ucKolNew1.Size = new Size(539, 139);
			ucKolNew1.SpecialCode = "";
			ucKolNew1.TabIndex = 1;
			ucKolNew1.Type = UcKolNew.SearchType.All;
			ucKolNew1.OnExpandChanged += ucKolNew1_OnExpandChanged;
			ucKolNew1.VisibleChanged += ucKolNew1_VisibleChanged;
			// 
			// ucTarazColumn1
			// 
			ucTarazColumn1.BackColor = Color.Transparent;
			ucTarazColumn1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucTarazColumn1.Location = new Point(2, 72);
			ucTarazColumn1.Margin = new Padding(4, 5, 4, 5);
			ucTarazColumn1.Name = "ucTarazColumn1";
			ucTarazColumn1.RightToLeft = RightToLeft.Yes;
			ucTarazColumn1.Size = new Size(538, 98);
			ucTarazColumn1.TabIndex = 10;
			// 
			// ucNumberNew1
			// 
			ucNumberNew1.BackColor = Color.Transparent;
			ucNumberNew1.ContextGuid = null;
			ucNumberNew1.Enable = true;
			ucNumberNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucNumberNew1.Location = new Point(1, 415);
			ucNumberNew1.Margin = new Padding(4, 5, 4, 5);
			ucNumberNew1.Name = "ucNumberNew1";
			ucNumberNew1.NumberFrom = -1;
			ucNumberNew1.NumberTo = int.MaxValue;
			ucNumberNew1.RightToLeft = RightToLeft.Yes;
			ucNumberNew1.SearchType = ENNumberSelectionType.All;
			ucNumberNew1.Size = new Size(539, 72);
			ucNumberNew1.TabIndex = 11;
			ucNumberNew1.OnExpandChanged += ucKolNew1_OnExpandChanged;
			ucNumberNew1.VisibleChanged += ucKolNew1_VisibleChanged;
			// 
			// ucSanadType1
			// 
			ucSanadType1.BackColor = Color.Transparent;
			ucSanadType1.Enable = true;
			ucSanadType1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			ucSanadType1.Location = new Point(1, 445);
			ucSanadType1.Margin = new Padding(4, 5, 4, 5);
			ucSanadType1.Name = "ucSanadType1";
			ucSanadType1.RightToLeft = RightToLeft.Yes;
			ucSanadType1.Size = new Size(539, 98);
			ucSanadType1.TabIndex = 12;
			ucSanadType1.OnExpandChanged += ucKolNew1_OnExpandChanged;
			ucSanadType1.VisibleChanged += ucKolNew1_VisibleChanged;
			// 
			// frmAccountBallanceFilterNew
			// 
			AutoScaleDimensions = new SizeF(8F, 20F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(542, 482);
			ContextMenuStrip = ContextMenuStrip1;
			Controls.Add(ucSanadType1);
			Controls.Add(ucNumberNew1);
			Controls.Add(ucTarazColumn1);
			Controls.Add(ucTarazType1);
			Controls.Add(Panel1);
			Controls.Add(ucDateNew1);
			Controls.Add(ucTafsilNew1);
			Controls.Add(ucMoeinNew1);
			Controls.Add(ucKolNew1);
			Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			Icon = ((Icon)(resources.GetObject("$this.Icon")));
			Margin = new Padding(4, 5, 4, 5);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmAccountBallanceFilterNew";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "[فیلتر تراز حساب ها]";
			FormClosed += frmAccountBallanceFilterNew_FormClosed;
			KeyDown += frmAccountBallanceFilterNew_KeyDown;
			ContextMenuStrip1.ResumeLayout(false);
			Panel1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
