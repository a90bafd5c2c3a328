/*
 * Lists PrdAnbarGardani report rows in a grid and lets the user insert, edit, delete, transfer or
 * pick one of them. LoadDataAsync fetches rows in the background, filtered by search text, Status
 * and an optional date range. It then binds them to the grid on the UI thread and narrows them by
 * the status chosen in cmbStatus. Every refresh trigger cancels the shared tokenSearch and starts
 * a new one with a 60-second timeout. These triggers are load, search text change, status change,
 * delete, a detail form closing and an evaluation edit. An older load that sees its token
 * cancelled returns without touching the grid. The grid's binding source keeps Current, whose Guid
 * drives edit, delete and transfer; in select mode the form only offers the select button and
 * closes with DialogResult.OK.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Assistance.Cache;
using AccountingUi.Evaluation;
using AccountingUi.Report;
using AccountingUi.Setting.Key.Key;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Evaluation;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani
{
	/// <summary>
	/// The form's FormClosed handler calls Dispose, and _isDisposed both stops a second disposal
	/// and feeds the IsDisposed override that the background loads poll.
	/// </summary>
	[DesignerGenerated]
	public class FRMAnbarGardani : AccountingBaseForm
	{
		private bool _isDisposed;
		/// <summary>
		/// Result of the latest LoadDataAsync fetch, replaced on each load and then narrowed by
		/// SanadStatusId before it is bound.
		/// </summary>
		private List<PrdAnbarGardaniReportBusiness> lstAnbarGardanis;
		/// <summary>
		/// Shared cancellation source for the newest list load; each refresh cancels it and swaps
		/// in a new one, and Dispose cancels it and sets it to null.
		/// </summary>
		public CancellationTokenSource tokenSearch = new CancellationTokenSource();
		/// <summary>
		/// Passed into the filter unchanged on each load; starts as true.
		/// </summary>
		public bool? Status { get; set; } = true;


		/// <summary>
		/// Search text after PacketParser.Text.FixString, set just before each load is started.
		/// </summary>
		private string SearchStr = "";
		/// <summary>
		/// Hides the base IsDisposed so polling loops stop as soon as Dispose has begun, before
		/// base.Dispose has finished.
		/// </summary>
		public new bool IsDisposed => base.IsDisposed || _isDisposed;
		/// <summary>
		/// Row under the grid cursor, updated from the binding source's CurrentChanged; null when
		/// the bound list is empty.
		/// </summary>
		public PrdAnbarGardaniReportBusiness Current { get; private set; }

		/// <summary>
		/// Guid.Empty when no row is current, and the lookups in edit, delete and transfer receive
		/// it as is.
		/// </summary>
		public Guid SelectedGuid => Current?.Guid ?? Guid.Empty;

		/// <summary>
		/// Optional lower bound from the constructor, sent as DateFrom; _date2 is sent as DateTo.
		/// </summary>
		private DateTime? _date1;

		private DateTime? _date2;

		internal DevComponents.DotNetBar.PanelEx PanelEx1;

		private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
		internal TextBox TXTSearch;
		internal Label LabelX3;

		private DevComponents.DotNetBar.ButtonX BTNInsert;

		private DevComponents.DotNetBar.ButtonX BTNDelete;

		private DevComponents.DotNetBar.ButtonX BTNUpdate;

		internal DataGridViewTextBoxColumn KasrDebitSumDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn KasrCreditSumDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn EzafeDebitSumDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn EzafeCreditSumDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn IDSanadDataGridViewTextBoxColumn;

		private BindingSource prdAnbarGardaniBusinessBindingSource;

		private System.ComponentModel.IContainer components;

		private DevComponents.DotNetBar.ButtonX mnuTransfer;

		private ComboBox cmbStatus;

		private BindingSource StatusBindingSource;

		private DevComponents.DotNetBar.ButtonX btnSelect;

		private DataGridViewTextBoxColumn DG_Guid;

		private DataGridViewImageColumn DgServerStatusImage;

		private DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dgSanadNo;

		private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn TypeString;

		private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dgKasrSum;

		private DataGridViewTextBoxColumn dgEzafeSum;

		private DataGridViewTextBoxColumn UserName;

		/// <summary>
		/// Id of the status picked in cmbStatus; 0 means no status filter, and 0 is also the Id of
		/// the added all-statuses entry.
		/// </summary>
		public int SanadStatusId { get; private set; }

		public IMenuAccess Access { get; private set; }

		/// <summary>
		/// Set once by the constructor; decides which buttons show and whether Enter or
		/// double-click selects or edits.
		/// </summary>
		public bool SelectMode { get; private set; }

		/// <summary>
		/// Runs off the UI thread. It waits in 300 ms steps until the window handle exists, because
		/// BeginInvoke needs it. It builds the filter and pauses 300 ms more, then fetches rows and
		/// hands the binding to the UI thread. Each wait ends early if the form is disposed or the
		/// token cancelled, and exceptions are only logged.
		/// </summary>
		private async Task LoadDataAsync(CancellationToken token, string search = "")
		{
			try
			{
				while (!IsHandleCreated)
				{
					await Task.Delay(300);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}

				AnbarGardaniFilter filter = new AnbarGardaniFilter()
				{
					Description = search,
					Status = Status,
					DateTo = _date2,
					DateFrom = _date1
				};
				// Acts as a debounce: with keystrokes 100 ms apart, each earlier call finds its
				// token cancelled here and returns before it queries.
				await Task.Delay(300);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}

				lstAnbarGardanis = (await PrdAnbarGardaniBusiness.GetAllAsync(base.ContextGuid, filter, token));
				this.BeginInvoke(new Action(delegate
				{
					try
					{
						// Checked again on the UI thread, since the form may have closed or a
						// newer load started while the query ran.
						if (IsDisposed || token.IsCancellationRequested)
						{
							return;
						}

						// Status filtering happens on the client after the fetch; with
						// SanadStatusId 3, only rows whose StatusId is 3 are kept.
						if (SanadStatusId != 0)
						{
							lstAnbarGardanis = lstAnbarGardanis?.Where((PrdAnbarGardaniReportBusiness q) => q.StatusId == SanadStatusId)?.ToList();
						}

						// A null list sets the grid's DataSource to null.
						prdAnbarGardaniBusinessBindingSource.DataSource = lstAnbarGardanis?.ToSortableBindingList();
					}
					catch (Exception exception)
					{
						Log.Error(exception, "");
					}
				}));
			}
			catch (Exception exception2)
			{
				Log.Error(exception2, "");
			}
		}

		/// <summary>
		/// Cancels any running load first so its polling loops stop; the _isDisposed flag then
		/// makes later calls skip components and base disposal. Errors are logged, not rethrown.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				tokenSearch?.Cancel();
				tokenSearch = null;

				if (_isDisposed)
				{
					return;
				}

				_isDisposed = true;
				if (disposing)
				{
					components?.Dispose();
				}

				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Fetches the statuses for this document type and fills cmbStatus. With zero or one status
		/// the combo is hidden. Otherwise an entry with Id 0 is appended and the list is ordered by
		/// Id. For example, two statuses give three entries in the combo.
		/// </summary>
		private async Task LoadSanadStatusReportAsync(CancellationToken token = default(CancellationToken))
		{
			try
			{
				// The query runs before the handle wait, so it overlaps form creation; the
				// controls are only touched after the handle exists.
				var _sanadList = await SanadStatusReportBusiness.GetAllAsync(base.ContextGuid, Document.Barname_Anbargardani, ENAction.Print, true, token);
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}

				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}

				if (!(_sanadList?.Any() ?? false) || ((_sanadList?.Count() ?? 0) <= 1))
				{
					this.BeginInvoke(new Action(delegate
					{
						try
						{
							cmbStatus.Visible = false;
						}
						catch (Exception exception3)
						{
							Log.Error(exception3, "");
						}
					}));

					return;
				}
				// The list is grown here on the background thread before being handed to the UI
				// thread.
				SortableBindingList<SanadStatusReportBusiness> sanadStatusList = _sanadList?.ToSortableBindingList(token);

				sanadStatusList.Add(new SanadStatusReportBusiness(base.ContextGuid)
				{
					AsType = Document.Barname_Anbargardani,
					ChangeStatus = EntityChangeSt.New,
					Guid = Guid.Empty,
					Id = 0,
					Name = "-- همه وضعیت ها --".GetTranslate()
				});
				this.BeginInvoke(new Action(delegate
				{
					try
					{
						if (IsDisposed || token.IsCancellationRequested)
						{
							return;
						}

						cmbStatus.Visible = true;
						// Replacing the DataSource may raise StatusBindingSource's CurrentChanged,
						// whose handler reloads the list with the selected status.
						StatusBindingSource.DataSource = sanadStatusList?.OrderBy((SanadStatusReportBusiness q) => q.Id);
					}
					catch (Exception exception)
					{
						Log.Error(exception, "");
					}
				}));
			}
			catch (Exception exception2)
			{
				Log.Error(exception2, "");
			}
		}

		/// <summary>
		/// Starts the status lookup without awaiting it, since that method waits for the handle
		/// itself; select mode shows only btnSelect and hides insert, update and delete.
		/// </summary>
		public FRMAnbarGardani(string contextGuid, bool selectMode, IMenuAccess menu, DateTime? d1 = null, DateTime? d2 = null)
						: base(contextGuid)
		{
			try
			{
				InitializeComponent();
				Access = menu;
				SelectMode = selectMode;
				_date1 = d1;
				_date2 = d2;
				Task.Run(() => LoadSanadStatusReportAsync());
				btnSelect.Visible = selectMode;
				BTNInsert.Visible = (BTNUpdate.Visible = (BTNDelete.Visible = !selectMode));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Disables the three buttons while it works. If the selected record is linked to an
		/// evaluation, frmEvaluation edits that instead and the list reloads on OK. Otherwise
		/// frmAnbarGardaniDetailNew opens non-modally, and the buttons stay disabled until
		/// Frm_FormClosed reloads and re-enables them. Early exits and the catch re-enable them.
		/// </summary>
		public async void BTNUpdate_Click(object sender, EventArgs e)
		{
			try
			{
				DGrid.Focus();
				// An empty grid leaves the buttons untouched.
				if (DGrid.RowCount <= 0)
				{
					return;
				}

				BTNDelete.Enabled = (BTNInsert.Enabled = (BTNUpdate.Enabled = false));
				EvaluationBusiness evaluation = (await EvaluationBusiness.GetByAnbargardaniAsync(base.ContextGuid, SelectedGuid));
				if (evaluation != null)
				{
					if (!(await evaluation.CanUpdateAsync()))
					{
						await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کاربر گرامی، شما دسترسی به ویرایش تجدید ارزیابی را ندارید"), "خطا");
						BTNInsert.Enabled = (BTNUpdate.Enabled = (BTNDelete.Enabled = true));
						return;
					}

					if ((await new frmEvaluation(base.ContextGuid, evaluation).ShowAsync(this)) == DialogResult.OK)
					{
						tokenSearch?.Cancel();
						tokenSearch = new CancellationTokenSource(60000);
						CancellationToken token = tokenSearch.Token;
						SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
						Task.Run(() => LoadDataAsync(token, SearchStr));
					}

					BTNInsert.Enabled = (BTNUpdate.Enabled = (BTNDelete.Enabled = true));
					return;
				}

				PrdAnbarGardaniBusiness prdAnbarGardaniBusiness = await PrdAnbarGardaniBusiness.GetAsync(base.ContextGuid, SelectedGuid);
				if (!(await prdAnbarGardaniBusiness.CanUpdateAsync()))
				{
					this.ShowError(PacketParser.Utilities.GetTranslate("شما دسترسی به ویرایش انبارگردانی را ندارید"), "خطا");
					BTNInsert.Enabled = (BTNUpdate.Enabled = (BTNDelete.Enabled = true));
					return;
				}

				Form frm = new NewForms.frmAnbarGardaniDetailNew(base.ContextGuid, prdAnbarGardaniBusiness, Access, true);
				frm.FormClosed += Frm_FormClosed;
				this.CheckVisibility();
				frm.Show(this);
			}
			catch (Exception ex3)
			{
				Log.Error(ex3, "");
				BTNInsert.Enabled = (BTNUpdate.Enabled = (BTNDelete.Enabled = true));
			}
		}

		/// <summary>
		/// Shared close handler for the detail forms opened by insert and update. It unsubscribes
		/// itself so the closed form holds no delegate to this one, reloads with the current search
		/// text, and re-enables the buttons disabled by update.
		/// </summary>
		private void Frm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				((Form)sender).FormClosed -= Frm_FormClosed;
				tokenSearch?.Cancel();
				tokenSearch = new CancellationTokenSource(60000);
				CancellationToken token = tokenSearch.Token;
				SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
				Task.Run(() => LoadDataAsync(token, SearchStr));
				BTNInsert.Enabled = (BTNUpdate.Enabled = (BTNDelete.Enabled = true));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Opens a detail form for a new record without disabling buttons; the list reloads when
		/// that form closes.
		/// </summary>
		public void BTNInsert_Click(object sender, EventArgs e)
		{
			try
			{
				DGrid.Focus();
				Form form = new NewForms.frmAnbarGardaniDetailNew(base.ContextGuid, Access);
				form.FormClosed += Frm_FormClosed;
				this.CheckVisibility();
				form.Show(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// KeyPreview is on, so these keys reach the form before the focused control. Keys with no
		/// case here go to KeyManagment with the current SanadNo, or 0 when no row is current.
		/// </summary>
		public async void FRMAnbarGardani_KeyDown(object sender, KeyEventArgs e)
		{

			try
			{
				switch (e.KeyCode)
				{
					case Keys.Escape:
						base.DialogResult = DialogResult.Cancel;
						Close();
						break;
					case Keys.F7:
						BTNUpdate.PerformClick();
						break;
					case Keys.Delete:
						// Leaves Delete to the search box while it has focus, so the key edits
						// text instead of deleting a record.
						if (TXTSearch.Focused) break;
						BTNDelete.PerformClick();
						break;
					case Keys.Insert:
						BTNInsert.PerformClick();
						break;
					default:
						await new KeyManagment(ContextGuid, this, Current?.SanadNo ?? 0).PressAsync(e);
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Applies the grid font and shows the sum and document-number columns only for the local
		/// source, the server status image otherwise, then starts the first load.
		/// </summary>
		public void FRMAnbarGardani_Load(object sender, EventArgs e)
		{
			try
			{
				DGrid.Font = ApllicationSettings.APPSettings.Font;
				ENSource source = ClsCache.GetCache(base.ContextGuid).Source;
				// Sum columns and the document number show only for the local database source. Other
				// sources show the server status image instead.
				dgKasrSum.Visible = (dgEzafeSum.Visible = source == ENSource.Local);
				dgSanadNo.Visible = source == ENSource.Local;
				DgServerStatusImage.Visible = source != ENSource.Local;
				tokenSearch?.Cancel();
				tokenSearch = new CancellationTokenSource(60000);
				CancellationToken token = tokenSearch.Token;
				SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
				Task.Run(() => LoadDataAsync(token, SearchStr));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Enter selects in select mode and edits otherwise; only the edit path marks the key
		/// handled.
		/// </summary>
		public void DGrid_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Return)
				{
					return;
				}

				if (SelectMode)
				{
					btnSelect.PerformClick();
				}
				else
				{
					e.Handled = true;
					BTNUpdate.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void DGrid_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				if (SelectMode)
				{
					btnSelect.PerformClick();
				}
				else
				{
					BTNUpdate.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Collects every outcome in res and reports it once in finally. It refuses when the linked
		/// sanad is Daemi or an evaluation is attached, and answering No to the confirmation does
		/// nothing. Otherwise it reloads the record and runs CheckValidationAsync before removing
		/// it. The list reloads afterwards unless there was an error or the warning dialog was left
		/// without Ignore.
		/// </summary>
		public async void BTNDelete_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			// Cleared only when the warning dialog stops the delete, so finally skips the reload
			// in that case.
			bool isLoad = true;
			try
			{
				DGrid.Focus();
				if ((await SanadBusiness.GetSanadSTByGuidTypeAsync(base.ContextGuid, SelectedGuid, Document.Barname_Anbargardani)) == SanadSt.Daemi)
				{
					res.AddError(EnSystem.Baranameh, PacketParser.Utilities.GetTranslate("سند مربوط به این برگه ی انبارگردانی دائمی شده است،امکان حذف وجود ندارد"));
					return;
				}

				PrdAnbarGardaniBusiness item;
				EvaluationBusiness evaluation = await EvaluationBusiness.GetByAnbargardaniAsync(base.ContextGuid, SelectedGuid);
				if (evaluation != null)
				{
					await res.AddErrorAsync($"برگه انبارگردانی جاری به تجدید ارزیابی شماره {evaluation.Id2} پیوست شده است. \r\n برای ابطال از منوی گزارشات، گزارشات عمومی، تجدید ارزیابی ها اقدام نمایید");
				}
				else if (MessageBox.Show(PacketParser.Utilities.GetTranslate("آیا برای حذف انبارگردانی مطمئن هستید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
				{
				}
				else if ((item = (await PrdAnbarGardaniBusiness.GetAsync(base.ContextGuid, SelectedGuid))) == null)
				{
					res.AddWarning(PacketParser.Utilities.GetTranslate("برگه انبارگردانی انتخاب شده معتبر نمی باشد"));
				}
				else
				{
					res.AddReturnedValue(await item.CheckValidationAsync(EnSystem.Baranameh, true));
					if (!res.HasError)
					{
						if (res.HasWarning || res.HasInformation)
						{
							FrmShowErrorMessage frm = new FrmShowErrorMessage(base.ContextGuid, res, PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.OKCancel, false, LanguageTypes.Farsi);
							this.CheckVisibility();
							// Only DialogResult.Ignore continues to the removal; any other result
							// ends the delete.
							if (frm.ShowDialog(this) != DialogResult.Ignore)
							{
								isLoad = false;
								return;
							}
						}

						res.AddReturnedValue(await item.RemoveAsync(EnSystem.Baranameh, 10));
					}
				}
			}
			catch (Exception ex3)
			{
				Log.Error(ex3, "");
				res.AddReturnedValue(ex3);
			}
			finally
			{
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
				}
				else if (isLoad)
				{
					tokenSearch?.Cancel();
					tokenSearch = new CancellationTokenSource(60000);
					CancellationToken token = tokenSearch.Token;
					SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
					Task.Run(() => LoadDataAsync(token, SearchStr));
				}
			}
		}

		/// <summary>
		/// Each keystroke restarts the load, and the pause inside LoadDataAsync lets the newer call
		/// cancel the older one before its query.
		/// </summary>
		private void TXTSearch_TextChanged(object sender, EventArgs e)
		{
			try
			{
				tokenSearch?.Cancel();
				tokenSearch = new CancellationTokenSource(60000);
				CancellationToken token = tokenSearch.Token;
				SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
				Task.Run(() => LoadDataAsync(token, SearchStr));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Collects the entities the record depends on and passes them as ListValidation, with the
		/// record itself, to DataTransmitter, which runs with AskQuestion on. These are each
		/// detail's product, each distinct depot, the four Moein guids and any Tafsil guids that
		/// have a value. The Waiter is disposed in finally in every case, including the early
		/// return when no row is current.
		/// </summary>
		private async void mnuTransfer_Click(object sender, EventArgs e)
		{
			Waiter waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال انتقال برگه انبارگردانی"), this);
			try
			{
				if ((Current?.Guid ?? Guid.Empty) == Guid.Empty)
				{
					return;
				}

				List<Tuple<EntityPart, Guid>> cash = new List<Tuple<EntityPart, Guid>>();
				PrdAnbarGardaniBusiness prdAnbarGardani = await PrdAnbarGardaniBusiness.GetAsync(base.ContextGuid, SelectedGuid);
				foreach (PrdAnbarGardaniDetBusiness item in prdAnbarGardani.ListAnbarGardaniDet)
				{
					cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Product, item.PrdGuid));
				}

				// Depots are de-duplicated but products are not: two detail lines for one product
				// add two Product entries.
				foreach (Guid item2 in prdAnbarGardani?.ListAnbarGardaniDet?.Select((PrdAnbarGardaniDetBusiness q) => q.DptGuid)?.Distinct().ToList())
				{
					if (item2 == Guid.Empty)
					{
						cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Depot, Guid.Empty));
					}
					else
					{
						cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Depot, item2));
					}
				}

				cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Moein, prdAnbarGardani.EzafeCreditMoeinGuid));
				cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Moein, prdAnbarGardani.EzafeDebitMoeinGuid));
				cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Moein, prdAnbarGardani.KasrCreditMoeinGuid));
				cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Moein, prdAnbarGardani.KasrDebitMoeinGuid));
				if (prdAnbarGardani.EzafeCreditTafsilGuid.HasValue)
				{
					cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Tafsil, prdAnbarGardani.EzafeCreditTafsilGuid.Value));
				}

				if (prdAnbarGardani.EzafeDebitTafsilGuid.HasValue)
				{
					cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Tafsil, prdAnbarGardani.EzafeDebitTafsilGuid.Value));
				}

				if (prdAnbarGardani.KasrCreditTafsilGuid.HasValue)
				{
					cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Tafsil, prdAnbarGardani.KasrCreditTafsilGuid.Value));
				}

				if (prdAnbarGardani.KasrDebitTafsilGuid.HasValue)
				{
					cash.Add(new Tuple<EntityPart, Guid>(EntityPart.Tafsil, prdAnbarGardani.KasrDebitTafsilGuid.Value));
				}

				AccountingDal.Configs.DataTransmitter.DataTransmitterConfing cfg = new AccountingDal.Configs.DataTransmitter.DataTransmitterConfing
				{
					AskQuestion = true,
					Owner = this,
					ListData = new List<Tuple<Document, Guid, object>>
					{
						new Tuple<Document, Guid, object>(Document.Barname_Anbargardani, SelectedGuid, null)
					},
					ListValidation = cash
				};
				await (await DataTransmitter.GetDataTransmitterAsync(base.ContextGuid, cfg)).StartTransferAsync();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
			finally
			{
				waiter.Dispose();
			}
		}

		/// <summary>
		/// Keeps Current in step with the grid selection, which every record action reads through
		/// SelectedGuid.
		/// </summary>
		private void prdAnbarGardaniBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			try
			{
				Current = (PrdAnbarGardaniReportBusiness)prdAnbarGardaniBusinessBindingSource.Current;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Takes the chosen status Id, 0 when nothing or the all-statuses entry is selected, and
		/// reloads; filtering by it happens after the fetch in LoadDataAsync.
		/// </summary>
		private void StatusBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			try
			{
				if (StatusBindingSource.Current != null && StatusBindingSource.Current is SanadStatusReportBusiness sanadStatus)
				{
					SanadStatusId = sanadStatus.Id;
				}
				else
				{
					SanadStatusId = 0;
				}

				tokenSearch?.Cancel();
				tokenSearch = new CancellationTokenSource(60000);
				CancellationToken token = tokenSearch.Token;
				SearchStr = PacketParser.Text.FixString(TXTSearch.Text);
				Task.Run(() => LoadDataAsync(token, SearchStr));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Closes with OK; the caller can then read Current or SelectedGuid.
		/// </summary>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			try
			{
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Disposes the form as soon as it closes, which also cancels any running load.
		/// </summary>
		private void FRMAnbarGardani_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(disposing: true);
		}

		/// <summary>
		/// Binds the grid to prdAnbarGardaniBusinessBindingSource and cmbStatus to
		/// StatusBindingSource, and wires the CurrentChanged, click, key, load and close handlers
		/// above. Grid columns are fixed because AutoGenerateColumns is off, and each binds by
		/// DataPropertyName, so renaming a report property needs the matching column changed too.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.btnSelect = new DevComponents.DotNetBar.ButtonX();
			this.cmbStatus = new System.Windows.Forms.ComboBox();
			this.StatusBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.mnuTransfer = new DevComponents.DotNetBar.ButtonX();
			this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
			this.BTNUpdate = new DevComponents.DotNetBar.ButtonX();
			this.BTNInsert = new DevComponents.DotNetBar.ButtonX();
			this.TXTSearch = new System.Windows.Forms.TextBox();
			this.LabelX3 = new System.Windows.Forms.Label();
			this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
			this.prdAnbarGardaniBusinessBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.DG_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DgServerStatusImage = new System.Windows.Forms.DataGridViewImageColumn();
			this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgSanadNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TypeString = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgKasrSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgEzafeSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PanelEx1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.StatusBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.prdAnbarGardaniBusinessBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// PanelEx1
			// 
			this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.PanelEx1.Controls.Add(this.btnSelect);
			this.PanelEx1.Controls.Add(this.cmbStatus);
			this.PanelEx1.Controls.Add(this.mnuTransfer);
			this.PanelEx1.Controls.Add(this.BTNDelete);
			this.PanelEx1.Controls.Add(this.BTNUpdate);
			this.PanelEx1.Controls.Add(this.BTNInsert);
			this.PanelEx1.Controls.Add(this.TXTSearch);
			this.PanelEx1.Controls.Add(this.LabelX3);
			this.PanelEx1.Controls.Add(this.DGrid);
			this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
			this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelEx1.Location = new System.Drawing.Point(0, 0);
			this.PanelEx1.Name = "PanelEx1";
			this.PanelEx1.Size = new System.Drawing.Size(784, 562);
			this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.PanelEx1.Style.GradientAngle = 90;
			this.PanelEx1.TabIndex = 1;
			// 
			// btnSelect
			// 
			this.btnSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.btnSelect.Location = new System.Drawing.Point(12, 48);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(87, 105);
			this.btnSelect.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.btnSelect.TabIndex = 31;
			this.btnSelect.Text = "[انتخاب]";
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// cmbStatus
			// 
			this.cmbStatus.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmbStatus.DataSource = this.StatusBindingSource;
			this.cmbStatus.DisplayMember = "Name";
			this.cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStatus.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.cmbStatus.FormattingEnabled = true;
			this.cmbStatus.Location = new System.Drawing.Point(12, 12);
			this.cmbStatus.Name = "cmbStatus";
			this.cmbStatus.Size = new System.Drawing.Size(87, 28);
			this.cmbStatus.TabIndex = 30;
			this.cmbStatus.ValueMember = "Id";
			// 
			// StatusBindingSource
			// 
			this.StatusBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
			this.StatusBindingSource.CurrentChanged += new System.EventHandler(this.StatusBindingSource_CurrentChanged);
			// 
			// mnuTransfer
			// 
			this.mnuTransfer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.mnuTransfer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.mnuTransfer.Location = new System.Drawing.Point(12, 159);
			this.mnuTransfer.Name = "mnuTransfer";
			this.mnuTransfer.Size = new System.Drawing.Size(87, 58);
			this.mnuTransfer.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.mnuTransfer.TabIndex = 28;
			this.mnuTransfer.Text = "[انتقال برگه انتخاب شده به سال مالی دیگر]";
			this.mnuTransfer.Click += new System.EventHandler(this.mnuTransfer_Click);
			// 
			// BTNDelete
			// 
			this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.BTNDelete.Location = new System.Drawing.Point(12, 122);
			this.BTNDelete.Name = "BTNDelete";
			this.BTNDelete.Size = new System.Drawing.Size(87, 31);
			this.BTNDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.BTNDelete.TabIndex = 28;
			this.BTNDelete.Text = "حذف";
			this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
			// 
			// BTNUpdate
			// 
			this.BTNUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.BTNUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.BTNUpdate.Location = new System.Drawing.Point(12, 85);
			this.BTNUpdate.Name = "BTNUpdate";
			this.BTNUpdate.Size = new System.Drawing.Size(87, 31);
			this.BTNUpdate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.BTNUpdate.TabIndex = 27;
			this.BTNUpdate.Text = "ویرایش";
			this.BTNUpdate.Click += new System.EventHandler(this.BTNUpdate_Click);
			// 
			// BTNInsert
			// 
			this.BTNInsert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.BTNInsert.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.BTNInsert.Location = new System.Drawing.Point(12, 48);
			this.BTNInsert.Name = "BTNInsert";
			this.BTNInsert.Size = new System.Drawing.Size(87, 31);
			this.BTNInsert.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.BTNInsert.TabIndex = 26;
			this.BTNInsert.Text = "اضافه";
			this.BTNInsert.Click += new System.EventHandler(this.BTNInsert_Click);
			// 
			// TXTSearch
			// 
			this.TXTSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.TXTSearch.Location = new System.Drawing.Point(105, 12);
			this.TXTSearch.Name = "TXTSearch";
			this.TXTSearch.Size = new System.Drawing.Size(608, 21);
			this.TXTSearch.TabIndex = 11;
			this.TXTSearch.TextChanged += new System.EventHandler(this.TXTSearch_TextChanged);
			// 
			// LabelX3
			// 
			this.LabelX3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.LabelX3.BackColor = System.Drawing.Color.Transparent;
			this.LabelX3.Location = new System.Drawing.Point(719, 11);
			this.LabelX3.Name = "LabelX3";
			this.LabelX3.Size = new System.Drawing.Size(63, 21);
			this.LabelX3.TabIndex = 12;
			this.LabelX3.Text = "[جستجو :]";
			this.LabelX3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DGrid
			// 
			this.DGrid.AllowUserToAddRows = false;
			this.DGrid.AllowUserToDeleteRows = false;
			this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.DGrid.AutoGenerateColumns = false;
			this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_Guid,
            this.DgServerStatusImage,
            this.numberDataGridViewTextBoxColumn,
            this.dgSanadNo,
            this.dateShDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.TypeString,
            this.descriptionDataGridViewTextBoxColumn,
            this.dgKasrSum,
            this.dgEzafeSum,
            this.UserName});
			this.DGrid.DataSource = this.prdAnbarGardaniBusinessBindingSource;
			dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F);
			dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DGrid.DefaultCellStyle = dataGridViewCellStyle;
			this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.DGrid.Location = new System.Drawing.Point(105, 39);
			this.DGrid.MultiSelect = false;
			this.DGrid.Name = "DGrid";
			this.DGrid.ReadOnly = true;
			this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.DGrid.RowHeadersVisible = false;
			this.DGrid.RowTemplate.Height = 40;
			this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGrid.ShowCellErrors = false;
			this.DGrid.ShowRowErrors = false;
			this.DGrid.Size = new System.Drawing.Size(667, 511);
			this.DGrid.TabIndex = 6;
			this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
			this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
			// 
			// prdAnbarGardaniBusinessBindingSource
			// 
			this.prdAnbarGardaniBusinessBindingSource.DataSource = typeof(EntityCache.Business.Accounting.PrdAnbarGardaniReportBusiness);
			this.prdAnbarGardaniBusinessBindingSource.CurrentChanged += new System.EventHandler(this.prdAnbarGardaniBusinessBindingSource_CurrentChanged);
			// 
			// DG_Guid
			// 
			this.DG_Guid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.DG_Guid.DataPropertyName = "Guid";
			this.DG_Guid.HeaderText = "Guid";
			this.DG_Guid.MinimumWidth = 50;
			this.DG_Guid.Name = "DG_Guid";
			this.DG_Guid.ReadOnly = true;
			this.DG_Guid.Visible = false;
			this.DG_Guid.Width = 50;
			// 
			// DgServerStatusImage
			// 
			this.DgServerStatusImage.DataPropertyName = "ServerStatusImage";
			this.DgServerStatusImage.HeaderText = "";
			this.DgServerStatusImage.Name = "DgServerStatusImage";
			this.DgServerStatusImage.ReadOnly = true;
			this.DgServerStatusImage.Width = 30;
			// 
			// numberDataGridViewTextBoxColumn
			// 
			this.numberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
			this.numberDataGridViewTextBoxColumn.HeaderText = "[شماره]";
			this.numberDataGridViewTextBoxColumn.MinimumWidth = 50;
			this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
			this.numberDataGridViewTextBoxColumn.ReadOnly = true;
			this.numberDataGridViewTextBoxColumn.Width = 70;
			// 
			// dgSanadNo
			// 
			this.dgSanadNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dgSanadNo.DataPropertyName = "SanadNo";
			this.dgSanadNo.HeaderText = "[ش سند]";
			this.dgSanadNo.Name = "dgSanadNo";
			this.dgSanadNo.ReadOnly = true;
			this.dgSanadNo.Width = 77;
			// 
			// dateShDataGridViewTextBoxColumn
			// 
			this.dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
			this.dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
			this.dateShDataGridViewTextBoxColumn.MinimumWidth = 50;
			this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
			this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
			this.dateShDataGridViewTextBoxColumn.Width = 61;
			// 
			// dateMDataGridViewTextBoxColumn
			// 
			this.dateMDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dateMDataGridViewTextBoxColumn.DataPropertyName = "Time";
			this.dateMDataGridViewTextBoxColumn.HeaderText = "[زمان]";
			this.dateMDataGridViewTextBoxColumn.MinimumWidth = 50;
			this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
			this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
			this.dateMDataGridViewTextBoxColumn.Width = 60;
			// 
			// TypeString
			// 
			this.TypeString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.TypeString.DataPropertyName = "TypeString";
			this.TypeString.HeaderText = "[نوع برگه]";
			this.TypeString.Name = "TypeString";
			this.TypeString.ReadOnly = true;
			this.TypeString.Width = 77;
			// 
			// descriptionDataGridViewTextBoxColumn
			// 
			this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
			this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
			this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 100;
			this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
			this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// dgKasrSum
			// 
			this.dgKasrSum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dgKasrSum.DataPropertyName = "KasrSum";
			dataGridViewCellStyle3.Format = "N0";
			dataGridViewCellStyle3.NullValue = null;
			this.dgKasrSum.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgKasrSum.HeaderText = "[جمع کسورات]";
			this.dgKasrSum.MinimumWidth = 50;
			this.dgKasrSum.Name = "dgKasrSum";
			this.dgKasrSum.ReadOnly = true;
			this.dgKasrSum.Width = 101;
			// 
			// dgEzafeSum
			// 
			this.dgEzafeSum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dgEzafeSum.DataPropertyName = "EzafeSum";
			dataGridViewCellStyle4.Format = "N0";
			dataGridViewCellStyle4.NullValue = null;
			this.dgEzafeSum.DefaultCellStyle = dataGridViewCellStyle4;
			this.dgEzafeSum.HeaderText = "[جمع اضافات]";
			this.dgEzafeSum.MinimumWidth = 50;
			this.dgEzafeSum.Name = "dgEzafeSum";
			this.dgEzafeSum.ReadOnly = true;
			this.dgEzafeSum.Width = 95;
			// 
			// UserName
			// 
			this.UserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.UserName.DataPropertyName = "UserName";
			this.UserName.HeaderText = "[کاربر]";
			this.UserName.Name = "UserName";
			this.UserName.ReadOnly = true;
			this.UserName.Width = 60;
			// 
			// FRMAnbarGardani
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.PanelEx1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.KeyPreview = true;
			this.Name = "FRMAnbarGardani";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "[لیست انبارگردانی]";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMAnbarGardani_FormClosed);
			this.Load += new System.EventHandler(this.FRMAnbarGardani_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMAnbarGardani_KeyDown);
			this.PanelEx1.ResumeLayout(false);
			this.PanelEx1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.StatusBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.prdAnbarGardaniBusinessBindingSource)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
