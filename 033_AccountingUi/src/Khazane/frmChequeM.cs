/*
 * Runs a modal dialog that lets the user choose an in-stock received cheque and attach it as a
 * cheque-payment row to the master document passed in. The constructor starts LoadDataAsync, which
 * fills the combo's binding source with cheques of status Mojod and, when the passed detail
 * already points at a cheque, shows that cheque read-only. Typing in the combo starts SearchAsync,
 * and choosing an item fetches that cheque; both paths end in SetUiAsync, which computes values
 * off the UI thread and applies them through BeginInvoke. Each kind of background job has its own
 * CancellationTokenSource, which is cancelled when a newer job of that kind starts, and the jobs
 * check IsDisposed and the token between steps. BTNInsert_OnClick validates the choice, copies the
 * values into Cheque and hands it to Master.AddToDetList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Khazane
{
	/// <summary>
	/// Reports its outcome through DialogResult: OK once rows have been added to Master, and Cancel
	/// from the close button or Escape.
	/// </summary>
	public class frmChequeM : AccountingBaseForm
	{
		/// <summary>
		/// Cancelled and replaced on every change to the combo text, so only the newest search
		/// reaches SetUiAsync; each replacement carries a 60-second timeout.
		/// </summary>
		private CancellationTokenSource _searchToken = new CancellationTokenSource();
		/// <summary>
		/// Owned by SelectedIndexChanged: a new selection cancels the SetUi job of the previous
		/// one, so older cheque data cannot overwrite the labels.
		/// </summary>
		private CancellationTokenSource _setUiToken = new CancellationTokenSource();
		/// <summary>
		/// Null until the search button or Enter first opens the picker; the null-conditional
		/// Cancel covers that first call.
		/// </summary>
		private CancellationTokenSource _selectChequeToken;

		private IContainer components;

		private DevComponents.DotNetBar.PanelEx panelEx3;

		internal Label Label23;

		internal TextBox TXTNaghdiDesc;

		internal Label label34;

		internal Label label19;

		internal Label label21;

		internal TextBox txtChequeMSayadiIdentity;

		internal TextBox txtChequeMName;

		internal TextBox txtChequeMNationalCode;

		internal Label label1;

		internal Label LBLCheckMDateReception;

		internal Label Label14;

		internal ComboBox CMBCheckMSerial;

		internal Label LBLCheckMDate;

		internal Label Label11;

		internal Label Label16;

		internal Label Label17;

		internal Label LBLCheckMCustomer;

		internal Label LBLCheckMPrice;

		internal Label LBLCheckMBank;

		internal Label Label8;

		internal Label LBLCheckMPriceHorofi;

		internal Label Label3;

		internal Label LBLCheckMReceptionNumber;

		private UcButtons btnChequeSearch;

		private UcButtons BTNClose;

		private UcButtons BTNInsert;

		/// <summary>
		/// As the combo's DataSource, with DisplayMember Number and ValueMember Guid, it makes
		/// SelectedValue a cheque Guid, which the handlers cast to Guid.
		/// </summary>
		private BindingSource CheckMBindingSource;
		private CheckBox chbSayadi;

		/// <summary>
		/// Row being filled; the insert handler casts it to PardakhtCheckMBusiness, and it is
		/// replaced by a new instance when the picker returns several cheques.
		/// </summary>
		public BaseKhazaneDetail Cheque { get; private set; }

		/// <summary>
		/// Receives finished rows through AddToDetList; its DetailList is scanned for cheques that
		/// are already used.
		/// </summary>
		public IBaseKhazane Master { get; private set; }

		public string Date { get; private set; }

		/// <summary>
		/// Taken from Cheque.Guid in the constructor and written back onto Cheque on insert, so the
		/// row keeps its identity.
		/// </summary>
		public Guid Guid { get; private set; }

		public IMenuAccess Access { get; private set; }

		/// <summary>
		/// Passed unchanged to the picker form FRMCheck.
		/// </summary>
		public List<Guid> Checklist { get; private set; }

		/// <summary>
		/// Filled only when the picker returns more than one cheque.
		/// </summary>
		public List<Guid> CheckListSelected2InsertInPardakht { get; private set; }

		/// <summary>
		/// Last combo text; SearchAsync reads it after its delay, so a search uses whatever text is
		/// current at that moment.
		/// </summary>
		public string SearchString { get; private set; } = "";

		/// <summary>
		/// Exceptions from designer setup or the arguments are logged instead of thrown; _obj must
		/// not be null because its Guid is read here.
		/// </summary>
		public frmChequeM(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, IMenuAccess _menu, List<Guid> _listCheque) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				Cheque = _obj;
				Master = _master;
				Guid = Cheque.Guid;
				Access = _menu;
				Checklist = _listCheque;
				// LoadDataAsync runs on a thread-pool thread, so it touches controls only through
				// BeginInvoke.
				Waiter waitter = new Waiter(Utilities.GetTranslate("درحال بارگذاری اطلاعات ..."), this, Task.Run((Func<Task>) LoadDataAsync), true);
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}

		/// <summary>
		/// Fetches the cheque list and the existing cheque's reception data in the background, then
		/// applies everything in a single BeginInvoke so the controls change together.
		/// </summary>
		private async Task LoadDataAsync()
		{
			// Caps the load at 60 seconds; after that the checkpoints below return without
			// touching the controls.
			var token = new CancellationTokenSource(60000).Token;
			try
			{
				var list = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter
				{
					Status = ENUMCheck.Mojod
				}).ConfigureAwait(false);
				// For a detail that is not a PardakhtCheckMBusiness, the method returns before the
				// list is bound, so the combo stays empty.
				var business = Cheque as PardakhtCheckMBusiness;
				if (business == null)
					return;

				var receptionCheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, business.GuidCheck).ConfigureAwait(false);
				if (IsDisposed || token.IsCancellationRequested)
					return;

				ReceptionBusiness reception = null;
				string customerName = "";
				int receptionNumber = 0;
				if (receptionCheque != null)
				{
					reception = await receptionCheque.GetReceptionMasterAsync(system);
					if (IsDisposed || token.IsCancellationRequested)
						return;

					// For Aval2re cheques the customer name comes from the tafsil at
					// A2re_PardazandeTafsilGuid (Guid.Empty when null) and the receipt number
					// stays 0.
					if (receptionCheque.Aval2re)
					{
						var tafsilA2re = await TafsilBusiness.GetAsync(ContextGuid, system, receptionCheque.A2re_PardazandeTafsilGuid ?? Guid.Empty);
						customerName = tafsilA2re?.Name ?? "Null!!";
					}
					else
					{
						customerName = await reception.GetFullNameAsync(system);
						receptionNumber = await reception.GetId2Async(default);

					}
				}

				// BeginInvoke needs a window handle, so this polls every 100 ms until the form has
				// one and gives up if the form is disposed or the token expires.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
						return;
				}

				if (IsDisposed || token.IsCancellationRequested)
					return;

				// Lets this method await the UI-thread work, so the task started in the
				// constructor ends only after the controls are filled.
				var t = new TaskCompletionSource<bool>();
				BeginInvoke((Action)(() =>
				{
					if (IsDisposed || token.IsCancellationRequested)
						return;

					try
					{
						CheckMBindingSource.DataSource = list.ToSortableBindingList();
						// -1 leaves no cheque shown as chosen after the list is bound.
						CMBCheckMSerial.SelectedIndex = -1;
						// Existing row: the picker and the combo are locked and the stored cheque
						// is shown; a new row (GuidCheck empty) leaves the combo open for input.
						if (business.GuidCheck != Guid.Empty && receptionCheque != null)
						{
							btnChequeSearch.Enabled = false;
							CMBCheckMSerial.Enabled = true;
							CMBCheckMSerial.Enabled = false;
							CMBCheckMSerial.Text = receptionCheque.Number;
							LBLCheckMBank.Text = receptionCheque.BankName;
							CMBCheckMSerial.SelectedValue = receptionCheque.Guid;
							LBLCheckMCustomer.Text = customerName;
							if (receptionCheque.Aval2re)
							{
								LBLCheckMDateReception.Text = receptionCheque.A2re_ReceptionDate.MiladiToCalture();
								LBLCheckMReceptionNumber.Text = Utilities.GetTranslate("اول دوره");
							}
							else
							{
								LBLCheckMDateReception.Text = reception.Date.MiladiToCalture();
								LBLCheckMReceptionNumber.Text = receptionNumber + "";
							}

							LBLCheckMDate.Text = receptionCheque.Date.MiladiToCalture();
							// Setting the price text fires LBLCheckMPrice_TextChanged, which fills
							// the amount-in-words label.
							LBLCheckMPrice.Text = receptionCheque.Price + "";
							txtChequeMName.Text = business.SayadiName;
							txtChequeMSayadiIdentity.Text = receptionCheque.SayadiIdentity;
							txtChequeMNationalCode.Text = business.SayadiNationalCode;
							chbSayadi.Checked = business.SayadiRegistered;
							Text = Utilities.GetTranslate("مشاهده جزئیات چک شماره : ") + receptionCheque.Number;
						}
					}
					catch (Exception e)
					{
						Log.Error(e, "");
					}
					finally
					{
						// Signalled in finally so the awaiting method resumes even when filling
						// the controls throws.
						t.TrySetResult(true);
						CMBCheckMSerial.Focus();
					}
				}));
				await t.Task;

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Opens FRMCheck in selection mode on the UI thread. If one cheque is chosen with OK, it
		/// goes into the combo through SelectedValue; if several are chosen, the combo is skipped,
		/// one new payment row per cheque is added directly to Master, and the dialog closes with
		/// OK.
		/// </summary>
		private async Task SelectChequeAsync(CancellationToken token)
		{
			try
			{


				while (!this.IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
						return;
				}
				// BeginInvoke only queues the lambda, so this method's task ends before the picker
				// closes; errors inside the lambda are caught by its own try.
				BeginInvoke((Func<Task>)(async () =>
				{
					try
					{
						Check.Check.FRMCheck frmCheck = new Check.Check.FRMCheck(ContextGuid, Checklist, Access)
						{
							SelectCheck = true,

						};
						if (frmCheck.ShowDialog(this) == DialogResult.OK)
						{
							CMBCheckMSerial.SelectedValue = frmCheck.SelectedGuidSanadM;
						}

						var chequem = frmCheck.SelectedListChequeM;
						// More than one cheque selects the multi-row path; with one or none the
						// form stays open.
						if (chequem != null && chequem.Count > 1 )
						{
							CheckListSelected2InsertInPardakht = new List<Guid>();

							foreach (var item in chequem)
							{
								CheckListSelected2InsertInPardakht.Add(item.Guid);
							}

							Cheque = new PardakhtCheckMBusiness(ContextGuid);
							if (CheckListSelected2InsertInPardakht != null && CheckListSelected2InsertInPardakht.Count() >1)
							{
								foreach (var item in CheckListSelected2InsertInPardakht)
								{
									//چک سند مبدا
									ReceptionCheckBusiness chk = await ReceptionCheckBusiness.GetAsync(ContextGuid, item, CancellationToken.None);


									// A Guid whose cheque cannot be loaded is skipped; each other
									// Guid gets a row with a new Guid and the cheque's price set
									// through SetPrice.
									if (chk != null)
									{
										var business = new PardakhtCheckMBusiness(ContextGuid)
										{
											ContextGuid = ContextGuid,
											DecimalGuid = null,
											RowDesc = "",
											Guid = Guid.NewGuid(),
											GuidCheck = item,
											Modified = DateTime.Now
										};

										business.SetPrice(system, chk.Price);
										Master.AddToDetList(business, system);
									}
								}

							}
							// OK means the rows are already in Master; Cheque here is the new,
							// unfilled instance created above.
							DialogResult = DialogResult.OK;
							Close();
						}
						CMBCheckMSerial.Focus();
					}
					catch (Exception e)
					{
						Log.Error(e, "");
					}

				}));
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}

		/// <summary>
		/// Waits a random 200–999 ms first (Random.Next excludes the upper bound), so a quick
		/// keystroke cancels the earlier search before it queries; the lookup uses the SearchString
		/// text and only status Mojod.
		/// </summary>
		private async Task SearchAsync(CancellationToken token)
		{
			try
			{
				await Task.Delay(new Random().Next(200, 1000));
				if (IsDisposed || token.IsCancellationRequested)
					return;

				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
						return;
				}

				var cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, SearchString, token, ENUMCheck.Mojod);
				if (IsDisposed || token.IsCancellationRequested)
					return;

				// Started without awaiting; the same token is passed on, so a newer keystroke also
				// cancels the label update.
				Task.Run(() => SetUiAsync(cheque, token));

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Loads the reception details of the given cheque off the UI thread and writes them to the
		/// labels. A null cheque, or one already used by a ChequeM row of Master, clears the
		/// labels.
		/// </summary>
		private async Task SetUiAsync(ReceptionCheckBusiness strC, CancellationToken token)
		{
			if (IsDisposed || token.IsCancellationRequested)
				return;

			try
			{

				TafsilBusiness tafsilA2re = null;
				var receptionFullName = "";
				DateTime? receptionDate = null;
				int receptionNumber = 0;

				// Example: if Master already holds a row whose GuidCheck equals strC.Guid, strC
				// becomes null and that serial shows empty labels.
				var filteredList = Master.DetailList?.Where<BaseKhazaneDetail>(q => q.Type == KhazaneType.ChequeM);
				if (strC != null && filteredList != null && filteredList.Any<BaseKhazaneDetail>())
				{
					foreach (var item in filteredList)
					{
						if (((item as PardakhtCheckMBusiness)?.GuidCheck ?? Guid.Empty) == strC.Guid)
						{
							strC = null;
							break;
						}
					}
				}

				// Aval2re cheques take the date from their A2re field and the name from the
				// tafsil; other cheques take date, name and second id from their reception master.
				if ((strC?.Guid ?? Guid.Empty) != Guid.Empty)
				{
					if (strC.Aval2re)
					{
						receptionDate = strC.A2re_ReceptionDate;
						var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, strC.A2re_PardazandeTafsilGuid ?? Guid.Empty);
						receptionFullName = tafsil?.Name;
					}
					else
					{
						var reception = await strC.GetReceptionMasterAsync(system);
						if (IsDisposed || token.IsCancellationRequested)
							return;
						receptionDate = reception.Date;
						receptionFullName = await reception.GetFullNameAsync(system);
						receptionNumber = await reception.GetId2Async(default);
					}
				}

				if (IsDisposed || token.IsCancellationRequested)
					return;

				if (strC != null && strC.Aval2re && (strC.A2re_PardazandeTafsilGuid ?? Guid.Empty) != Guid.Empty)
				{
					tafsilA2re = await TafsilBusiness.GetAsync(ContextGuid, system, strC.A2re_PardazandeTafsilGuid.Value, "", token);

				}
				if (IsDisposed || token.IsCancellationRequested)
					return;

				// Same handle wait as in LoadDataAsync, needed before BeginInvoke.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
						return;
				}

				BeginInvoke((Action)(() =>
				{
					// Checked again on the UI thread because the form can close between queueing
					// and running.
					if (IsDisposed || token.IsCancellationRequested)
						return;
					try
					{
						if ((strC?.Guid ?? Guid.Empty) == Guid.Empty)
						{
							LBLCheckMPriceHorofi.Text = "";
							LBLCheckMPrice.Text = "";
							LBLCheckMDate.Text = "";
							LBLCheckMBank.Text = "";
							LBLCheckMCustomer.Text = "";
							LBLCheckMDateReception.Text = "";
							LBLCheckMReceptionNumber.Text = "";
						}
						else
						{
							LBLCheckMPriceHorofi.Text = Utilities.AdadToHoroof(strC.Price) + Utilities.GetTranslate(" ریال");
							LBLCheckMPrice.Text = strC.Price + "";
							LBLCheckMDate.Text = strC.Date.MiladiToShamsi();
							LBLCheckMBank.Text = strC.BankName;
							LBLCheckMCustomer.Text = Utilities.GetTranslate(tafsilA2re?.Name + " (ابتدای دوره)");
							LBLCheckMCustomer.Text = receptionFullName;
							LBLCheckMDateReception.Text = receptionDate.MiladiToShamsi();
							// A receipt number of 0 (always the case for Aval2re cheques here) is
							// shown as empty.
							LBLCheckMReceptionNumber.Text = receptionNumber == 0 ? "" : $"{receptionNumber}";
							CMBCheckMSerial.SelectedValue = strC.Guid;
						}
					}
					catch (Exception e)
					{
						Log.Error(e, "");
					}
				}));
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}

		/// <summary>
		/// An empty text also clears the selection, which raises SelectedIndexChanged with a null
		/// value and blanks the labels.
		/// </summary>
		private void CMBCheckMSerial_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (CMBCheckMSerial.Text == "")
				{
					CMBCheckMSerial.SelectedIndex = -1;
				}
				SearchString = CMBCheckMSerial.Text;
				_searchToken?.Cancel();
				_searchToken = new CancellationTokenSource(60000);
				var token = _searchToken.Token;
				Task.Run(() => SearchAsync(token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// A null SelectedValue blanks the labels directly; otherwise the cheque is fetched and
		/// SetUiAsync runs in the background.
		/// </summary>
		private async void CMBCheckMSerial_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (CMBCheckMSerial.SelectedValue == null)
				{
					LBLCheckMPriceHorofi.Text = "";
					LBLCheckMPrice.Text = "";
					LBLCheckMDate.Text = "";
					LBLCheckMBank.Text = "";
					LBLCheckMCustomer.Text = "";
					LBLCheckMDateReception.Text = "";
					LBLCheckMReceptionNumber.Text = "";
				}
				else
				{
					// The cast relies on ValueMember being "Guid". The previous SetUi job is
					// cancelled before the fetch starts.
					_setUiToken?.Cancel();
					_setUiToken = new CancellationTokenSource(60000);
					var token = _setUiToken.Token;
					// The fetch does not take the token, so an outdated selection is stopped only
					// once SetUiAsync checks it.
					var strC = await ReceptionCheckBusiness.GetAsync(ContextGuid, (Guid)CMBCheckMSerial.SelectedValue);
					Task.Run(() => SetUiAsync(strC, token));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Cancels any pending picker job and runs SelectChequeAsync under a Waiter with a new
		/// 60-second token.
		/// </summary>
		private void btnChequeSearch_OnClick(object sender, EventArgs e)
		{
			try
			{
				_selectChequeToken?.Cancel();
				_selectChequeToken = new CancellationTokenSource(60000);
				var token = _selectChequeToken.Token;
				Waiter waitter = new Waiter(Utilities.GetTranslate("جستجو در لیست..."), this, Task.Run(() => SelectChequeAsync(token)), false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Enter acts only when the combo holds a selection: text that ParseToLong turns into a
		/// non-zero number confirms through BTNInsert, and text it turns into 0 opens the picker
		/// instead.
		/// </summary>
		private void CMBCheckMSerial_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				CMBCheckMSerial.Text = CMBCheckMSerial.Text;
				if (CMBCheckMSerial.SelectedValue == null)
					return;

				if ((e.KeyCode == Keys.Return) && CMBCheckMSerial.SelectedValue != null && (CMBCheckMSerial.Text.ParseToLong()) != 0)
				{
					BTNInsert.PerformClick();
				}

				if ((e.KeyCode == Keys.Return) && CMBCheckMSerial.SelectedValue != null && (CMBCheckMSerial.Text.ParseToLong() == 0))
				{
					_selectChequeToken?.Cancel();
					_selectChequeToken = new CancellationTokenSource(60000);
					var token = _selectChequeToken.Token;
					Waiter waitter = new Waiter(Utilities.GetTranslate("جستجو در لیست..."), this, Task.Run(() => SelectChequeAsync(token)), false);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Sets Cancel, then closes and disposes, so the caller gets back a disposed form.
		/// </summary>
		private void BTNClose_OnClick(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
				Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// KeyPreview is on, so this runs for keys pressed in any child control, after
		/// KeyManagment.PressAsync. Enter moves focus with Tab unless the description box or a
		/// button has focus; F5 confirms and Escape cancels.
		/// </summary>
		private async void frmChequeM_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				Setting.Key.Key.KeyManagment b = new Setting.Key.Key.KeyManagment(ContextGuid, this);
				await b.PressAsync(e);
				if ((e.KeyCode == Keys.Return) && (!TXTNaghdiDesc.Focused) && (!BTNInsert.Focused) && (!BTNClose.Focused))
				{
					SendKeys.Send("{Tab}");
				}

				if ((e.KeyCode) == Keys.F5)
				{
					BTNInsert.PerformClick();
					return;
				}

				if ((e.KeyCode) == Keys.Escape)
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Collects errors in returnedSaveFuncInfo instead of throwing them. A cheque that any
		/// ChequeM row of Master already uses is rejected by its number. When there are no errors,
		/// the Sayadi values come from the stored cheque, falling back to the text boxes only if no
		/// cheque was loaded, and the row is added to Master.
		/// </summary>
		private async void BTNInsert_OnClick(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
			try
			{
				// Only a New master requires a selection here.
				if (Master.ChangeStatus == EntityChangeSt.New && ((CMBCheckMSerial.SelectedValue == null) || ((Guid)CMBCheckMSerial.SelectedValue == Guid.Empty)))
				{
					returnedSaveFuncInfo.AddError(Utilities.GetTranslate("هیچ چکی جهت پرداخت انتخاب نشده"), "");
				}
				var jam2 = Master?.DetailList?.Where<BaseKhazaneDetail>(q => q.Type == KhazaneType.ChequeM);
				if (!returnedSaveFuncInfo.HasError)
				{
					ReceptionCheckBusiness strC = null;
					if (CMBCheckMSerial.SelectedValue != null)
					{
						((PardakhtCheckMBusiness)Cheque).GuidCheck = (Guid)CMBCheckMSerial.SelectedValue;
						strC = await ReceptionCheckBusiness.GetAsync(ContextGuid, ((PardakhtCheckMBusiness)Cheque).GuidCheck);

					}
					if (jam2 != null && jam2.Any<BaseKhazaneDetail>())
					{
						foreach (BaseKhazaneDetail baseKhazaneDetail in jam2)
						{
							// Example: if Master has a ChequeM row with GuidCheck G and the combo
							// selects G, an error naming that cheque number is added and nothing
							// is saved.
							Guid guidCheck = ((PardakhtCheckMBusiness)baseKhazaneDetail)?.GuidCheck ?? Guid.Empty;
							Guid guid = strC.Guid;
							if (guidCheck == guid)
							{
								returnedSaveFuncInfo.AddError(Utilities.GetTranslate(string.Concat("شماره چک ", strC.Number, " سابقا به سند اضافه شده است")), "");
							}
						}
					}
					if (!returnedSaveFuncInfo.HasError)
					{
						((PardakhtCheckMBusiness)Cheque).SayadiNationalCode = strC?.SayadiNationalCode ?? txtChequeMNationalCode.Text;
						((PardakhtCheckMBusiness)Cheque).SayadiName = strC?.SayadiName ?? PacketParser.Text.FixString(txtChequeMName.Text).Trim();
						// Restores the Guid captured in the constructor, so the row keeps its
						// identity in Master.
						Cheque.Guid = Guid;
						((PardakhtCheckMBusiness)Cheque).MasterGuid = Master.Guid;
						// The price comes from the stored cheque; the label text is parsed only
						// when no cheque was loaded.
						Cheque.SetPrice(system, strC?.Price ?? LBLCheckMPrice.Text.ParseToDecimal());
						((PardakhtCheckMBusiness)Cheque).SayadiRegistered = strC?.SayadiRegistered ?? chbSayadi.Checked;
						((PardakhtCheckMBusiness)Cheque).RowDesc = TXTNaghdiDesc.Text;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				// The exception joins the error list, so it is shown to the user and nothing is
				// added to Master.
				returnedSaveFuncInfo.AddReturnedValue(ex, "");
			}
			if (returnedSaveFuncInfo.HasError)
			{
				await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo);
			}
			else
			{
				// Reached only when there are no errors; Cheque now carries the chosen GuidCheck,
				// the price and the Sayadi fields.
				Master.AddToDetList(Cheque, system);
				DialogResult = DialogResult.OK;
				Close();
			}
		}


		/// <summary>
		/// Keeps the amount-in-words label in step with the numeric price label, whichever path
		/// sets that label.
		/// </summary>
		private void LBLCheckMPrice_TextChanged(object sender, EventArgs e)
		{
			LBLCheckMPriceHorofi.Text = Utilities.AdadToHoroof(LBLCheckMPrice.Text.ParseToDecimal()) + " ریال ";
		}
		/// <summary>
		/// Disposes the designer container, which owns the binding source, before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: binds the combo to CheckMBindingSource with ValueMember Guid, connects
		/// the event handlers and turns on KeyPreview for the form-level shortcuts.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelEx3 = new DevComponents.DotNetBar.PanelEx();
			chbSayadi = new CheckBox();
			btnChequeSearch = new UcButtons();
			LBLCheckMReceptionNumber = new Label();
			Label23 = new Label();
			TXTNaghdiDesc = new TextBox();
			label34 = new Label();
			label1 = new Label();
			label19 = new Label();
			LBLCheckMPriceHorofi = new Label();
			LBLCheckMPrice = new Label();
			LBLCheckMCustomer = new Label();
			LBLCheckMBank = new Label();
			Label3 = new Label();
			Label17 = new Label();
			Label8 = new Label();
			label21 = new Label();
			txtChequeMSayadiIdentity = new TextBox();
			Label16 = new Label();
			LBLCheckMDateReception = new Label();
			txtChequeMName = new TextBox();
			Label14 = new Label();
			txtChequeMNationalCode = new TextBox();
			CMBCheckMSerial = new ComboBox();
			CheckMBindingSource = new BindingSource(components);
			LBLCheckMDate = new Label();
			Label11 = new Label();
			BTNClose = new UcButtons();
			BTNInsert = new UcButtons();
			panelEx3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)CheckMBindingSource).BeginInit();
			SuspendLayout();
			//
			// panelEx3
			//
			panelEx3.CanvasColor = Color.Transparent;
			panelEx3.Controls.Add(chbSayadi);
			panelEx3.Controls.Add(btnChequeSearch);
			panelEx3.Controls.Add(LBLCheckMReceptionNumber);
			panelEx3.Controls.Add(Label23);
			panelEx3.Controls.Add(TXTNaghdiDesc);
			panelEx3.Controls.Add(label34);
			panelEx3.Controls.Add(label1);
			panelEx3.Controls.Add(label19);
			panelEx3.Controls.Add(LBLCheckMPriceHorofi);
			panelEx3.Controls.Add(LBLCheckMPrice);
			panelEx3.Controls.Add(LBLCheckMCustomer);
			panelEx3.Controls.Add(LBLCheckMBank);
			panelEx3.Controls.Add(Label3);
			panelEx3.Controls.Add(Label17);
			panelEx3.Controls.Add(Label8);
			panelEx3.Controls.Add(label21);
			panelEx3.Controls.Add(txtChequeMSayadiIdentity);
			panelEx3.Controls.Add(Label16);
			panelEx3.Controls.Add(LBLCheckMDateReception);
			panelEx3.Controls.Add(txtChequeMName);
			panelEx3.Controls.Add(Label14);
			panelEx3.Controls.Add(txtChequeMNationalCode);
			panelEx3.Controls.Add(CMBCheckMSerial);
			panelEx3.Controls.Add(LBLCheckMDate);
			panelEx3.Controls.Add(Label11);
			panelEx3.DisabledBackColor = Color.Empty;
			panelEx3.Location = new System.Drawing.Point(2, 2);
			panelEx3.Margin = new Padding(4, 5, 4, 5);
			panelEx3.Name = "panelEx3";
			panelEx3.Size = new System.Drawing.Size(446, 426);
			panelEx3.Style.BackColor1.Color = Color.White;
			panelEx3.Style.BackColor2.Color = Color.White;
			panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
			panelEx3.Style.BorderWidth = 2;
			panelEx3.Style.CornerDiameter = 10;
			panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			panelEx3.TabIndex = 0;
			//
			// chbSayadi
			//
			chbSayadi.AutoSize = true;
			chbSayadi.BackColor = Color.Transparent;
			chbSayadi.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			chbSayadi.Location = new System.Drawing.Point(111, 199);
			chbSayadi.Name = "chbSayadi";
			chbSayadi.Size = new System.Drawing.Size(333, 32);
			chbSayadi.TabIndex = 2;
			chbSayadi.Text = "[چک در سامانه صیادی ثبت شده است]";
			chbSayadi.UseVisualStyleBackColor = false;
			//
			// btnChequeSearch
			//
			btnChequeSearch.BackColor = Color.Transparent;
			btnChequeSearch.CornerType = EnButtonCornerType.Left;
			btnChequeSearch.DisplayText = "...";
			btnChequeSearch.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnChequeSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			btnChequeSearch.IsShowMoreDetails = true;
			btnChequeSearch.Location = new System.Drawing.Point(14, 10);
			btnChequeSearch.Margin = new Padding(4, 5, 4, 5);
			btnChequeSearch.Name = "btnChequeSearch";
			btnChequeSearch.RightToLeft = RightToLeft.Yes;
			btnChequeSearch.Size = new System.Drawing.Size(37, 31);
			btnChequeSearch.TabIndex = 5;
			btnChequeSearch.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnChequeSearch.Type = EnButtonType.Tashkili;
			btnChequeSearch.OnClick += btnChequeSearch_OnClick;
			//
			// LBLCheckMReceptionNumber
			//
			LBLCheckMReceptionNumber.BackColor = Color.Transparent;
			LBLCheckMReceptionNumber.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMReceptionNumber.ForeColor = Color.Blue;
			LBLCheckMReceptionNumber.ImeMode = ImeMode.NoControl;
			LBLCheckMReceptionNumber.Location = new System.Drawing.Point(54, 78);
			LBLCheckMReceptionNumber.Name = "LBLCheckMReceptionNumber";
			LBLCheckMReceptionNumber.Size = new System.Drawing.Size(258, 24);
			LBLCheckMReceptionNumber.TabIndex = 75;
			LBLCheckMReceptionNumber.Text = "--/--/----";
			LBLCheckMReceptionNumber.TextAlign = ContentAlignment.MiddleLeft;
			//
			// Label23
			//
			Label23.AutoSize = true;
			Label23.BackColor = Color.Transparent;
			Label23.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label23.ImeMode = ImeMode.NoControl;
			Label23.Location = new System.Drawing.Point(388, 323);
			Label23.Name = "Label23";
			Label23.Size = new System.Drawing.Size(71, 28);
			Label23.TabIndex = 53;
			Label23.Text = "[شرح :]";
			Label23.TextAlign = ContentAlignment.MiddleRight;
			//
			// TXTNaghdiDesc
			//
			TXTNaghdiDesc.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			TXTNaghdiDesc.ForeColor = Color.Black;
			TXTNaghdiDesc.Location = new System.Drawing.Point(14, 323);
			TXTNaghdiDesc.MaxLength = 200;
			TXTNaghdiDesc.Multiline = true;
			TXTNaghdiDesc.Name = "TXTNaghdiDesc";
			TXTNaghdiDesc.ScrollBars = ScrollBars.Vertical;
			TXTNaghdiDesc.Size = new System.Drawing.Size(305, 95);
			TXTNaghdiDesc.TabIndex = 4;
			//
			// label34
			//
			label34.AutoSize = true;
			label34.BackColor = Color.Transparent;
			label34.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			label34.ImeMode = ImeMode.NoControl;
			label34.Location = new System.Drawing.Point(342, 294);
			label34.Name = "label34";
			label34.Size = new System.Drawing.Size(143, 28);
			label34.TabIndex = 68;
			label34.Text = "[شناسه صیادی :]";
			label34.TextAlign = ContentAlignment.MiddleRight;
			//
			// label1
			//
			label1.AutoSize = true;
			label1.BackColor = Color.Transparent;
			label1.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			label1.ImeMode = ImeMode.NoControl;
			label1.Location = new System.Drawing.Point(385, 20);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(82, 28);
			label1.TabIndex = 66;
			label1.Text = "[سریال:]";
			label1.TextAlign = ContentAlignment.MiddleRight;
			//
			// label19
			//
			label19.AutoSize = true;
			label19.BackColor = Color.Transparent;
			label19.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			label19.ImeMode = ImeMode.NoControl;
			label19.Location = new System.Drawing.Point(325, 230);
			label19.Name = "label19";
			label19.Size = new System.Drawing.Size(175, 28);
			label19.TabIndex = 66;
			label19.Text = "[کد ملی/اقتصادی :]";
			label19.TextAlign = ContentAlignment.MiddleRight;
			//
			// LBLCheckMPriceHorofi
			//
			LBLCheckMPriceHorofi.BackColor = Color.Transparent;
			LBLCheckMPriceHorofi.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMPriceHorofi.ForeColor = Color.Blue;
			LBLCheckMPriceHorofi.ImeMode = ImeMode.NoControl;
			LBLCheckMPriceHorofi.Location = new System.Drawing.Point(3, 168);
			LBLCheckMPriceHorofi.Name = "LBLCheckMPriceHorofi";
			LBLCheckMPriceHorofi.Size = new System.Drawing.Size(258, 24);
			LBLCheckMPriceHorofi.TabIndex = 58;
			LBLCheckMPriceHorofi.Text = "[صفر ریال]";
			LBLCheckMPriceHorofi.TextAlign = ContentAlignment.MiddleLeft;
			//
			// LBLCheckMPrice
			//
			LBLCheckMPrice.BackColor = Color.Transparent;
			LBLCheckMPrice.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMPrice.ForeColor = Color.Blue;
			LBLCheckMPrice.ImeMode = ImeMode.NoControl;
			LBLCheckMPrice.Location = new System.Drawing.Point(267, 168);
			LBLCheckMPrice.Name = "LBLCheckMPrice";
			LBLCheckMPrice.Size = new System.Drawing.Size(99, 24);
			LBLCheckMPrice.TabIndex = 63;
			LBLCheckMPrice.Text = "0";
			LBLCheckMPrice.TextAlign = ContentAlignment.MiddleLeft;
			LBLCheckMPrice.TextChanged += LBLCheckMPrice_TextChanged;
			//
			// LBLCheckMCustomer
			//
			LBLCheckMCustomer.BackColor = Color.Transparent;
			LBLCheckMCustomer.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMCustomer.ForeColor = Color.Blue;
			LBLCheckMCustomer.ImeMode = ImeMode.NoControl;
			LBLCheckMCustomer.Location = new System.Drawing.Point(3, 106);
			LBLCheckMCustomer.Name = "LBLCheckMCustomer";
			LBLCheckMCustomer.Size = new System.Drawing.Size(366, 24);
			LBLCheckMCustomer.TabIndex = 64;
			LBLCheckMCustomer.Text = "----";
			LBLCheckMCustomer.TextAlign = ContentAlignment.MiddleLeft;
			//
			// LBLCheckMBank
			//
			LBLCheckMBank.BackColor = Color.Transparent;
			LBLCheckMBank.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMBank.ForeColor = Color.Blue;
			LBLCheckMBank.ImeMode = ImeMode.NoControl;
			LBLCheckMBank.Location = new System.Drawing.Point(3, 138);
			LBLCheckMBank.Name = "LBLCheckMBank";
			LBLCheckMBank.Size = new System.Drawing.Size(366, 24);
			LBLCheckMBank.TabIndex = 62;
			LBLCheckMBank.Text = "----";
			LBLCheckMBank.TextAlign = ContentAlignment.MiddleLeft;
			//
			// Label3
			//
			Label3.AutoSize = true;
			Label3.BackColor = Color.Transparent;
			Label3.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label3.ImeMode = ImeMode.NoControl;
			Label3.Location = new System.Drawing.Point(393, 171);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(70, 28);
			Label3.TabIndex = 57;
			Label3.Text = "[مبلغ :]";
			Label3.TextAlign = ContentAlignment.MiddleRight;
			//
			// Label17
			//
			Label17.AutoSize = true;
			Label17.BackColor = Color.Transparent;
			Label17.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label17.ImeMode = ImeMode.NoControl;
			Label17.Location = new System.Drawing.Point(375, 109);
			Label17.Name = "Label17";
			Label17.Size = new System.Drawing.Size(96, 28);
			Label17.TabIndex = 65;
			Label17.Text = "[پردازنده :]";
			Label17.TextAlign = ContentAlignment.MiddleRight;
			//
			// Label8
			//
			Label8.AutoSize = true;
			Label8.BackColor = Color.Transparent;
			Label8.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label8.ImeMode = ImeMode.NoControl;
			Label8.Location = new System.Drawing.Point(390, 141);
			Label8.Name = "Label8";
			Label8.Size = new System.Drawing.Size(74, 28);
			Label8.TabIndex = 56;
			Label8.Text = "[بانک :]";
			Label8.TextAlign = ContentAlignment.MiddleRight;
			//
			// label21
			//
			label21.AutoSize = true;
			label21.BackColor = Color.Transparent;
			label21.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			label21.ImeMode = ImeMode.NoControl;
			label21.Location = new System.Drawing.Point(342, 262);
			label21.Name = "label21";
			label21.Size = new System.Drawing.Size(150, 28);
			label21.TabIndex = 69;
			label21.Text = "[نام طرف حساب :]";
			label21.TextAlign = ContentAlignment.MiddleRight;
			//
			// txtChequeMSayadiIdentity
			//
			txtChequeMSayadiIdentity.Enabled = false;
			txtChequeMSayadiIdentity.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			txtChequeMSayadiIdentity.ForeColor = Color.Red;
			txtChequeMSayadiIdentity.Location = new System.Drawing.Point(14, 291);
			txtChequeMSayadiIdentity.MaxLength = 20;
			txtChequeMSayadiIdentity.Name = "txtChequeMSayadiIdentity";
			txtChequeMSayadiIdentity.ReadOnly = true;
			txtChequeMSayadiIdentity.Size = new System.Drawing.Size(305, 35);
			txtChequeMSayadiIdentity.TabIndex = 3;
			//
			// Label16
			//
			Label16.AutoSize = true;
			Label16.BackColor = Color.Transparent;
			Label16.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label16.ImeMode = ImeMode.NoControl;
			Label16.Location = new System.Drawing.Point(324, 81);
			Label16.Name = "Label16";
			Label16.Size = new System.Drawing.Size(178, 28);
			Label16.TabIndex = 68;
			Label16.Text = "[شماره سند دریافت :]";
			Label16.TextAlign = ContentAlignment.MiddleRight;
			//
			// LBLCheckMDateReception
			//
			LBLCheckMDateReception.BackColor = Color.Transparent;
			LBLCheckMDateReception.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMDateReception.ForeColor = Color.Blue;
			LBLCheckMDateReception.ImeMode = ImeMode.NoControl;
			LBLCheckMDateReception.Location = new System.Drawing.Point(14, 49);
			LBLCheckMDateReception.Name = "LBLCheckMDateReception";
			LBLCheckMDateReception.Size = new System.Drawing.Size(97, 27);
			LBLCheckMDateReception.TabIndex = 67;
			LBLCheckMDateReception.Text = "--/--/----";
			LBLCheckMDateReception.TextAlign = ContentAlignment.MiddleLeft;
			//
			// txtChequeMName
			//
			txtChequeMName.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			txtChequeMName.ForeColor = Color.Black;
			txtChequeMName.Location = new System.Drawing.Point(14, 259);
			txtChequeMName.MaxLength = 20;
			txtChequeMName.Name = "txtChequeMName";
			txtChequeMName.Size = new System.Drawing.Size(305, 35);
			txtChequeMName.TabIndex = 2;
			//
			// Label14
			//
			Label14.AutoSize = true;
			Label14.BackColor = Color.Transparent;
			Label14.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label14.ImeMode = ImeMode.NoControl;
			Label14.Location = new System.Drawing.Point(127, 53);
			Label14.Name = "Label14";
			Label14.Size = new System.Drawing.Size(138, 28);
			Label14.TabIndex = 66;
			Label14.Text = "[تاریخ دریافت :]";
			Label14.TextAlign = ContentAlignment.MiddleRight;
			//
			// txtChequeMNationalCode
			//
			txtChequeMNationalCode.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			txtChequeMNationalCode.ForeColor = Color.Black;
			txtChequeMNationalCode.Location = new System.Drawing.Point(14, 227);
			txtChequeMNationalCode.MaxLength = 20;
			txtChequeMNationalCode.Name = "txtChequeMNationalCode";
			txtChequeMNationalCode.Size = new System.Drawing.Size(305, 35);
			txtChequeMNationalCode.TabIndex = 1;
			//
			// CMBCheckMSerial
			//
			CMBCheckMSerial.AutoCompleteMode = AutoCompleteMode.Suggest;
			CMBCheckMSerial.AutoCompleteSource = AutoCompleteSource.ListItems;
			CMBCheckMSerial.DataSource = CheckMBindingSource;
			CMBCheckMSerial.DisplayMember = "Number";
			CMBCheckMSerial.Font = new Font("PeydaWeb Black", 12f, FontStyle.Bold);
			CMBCheckMSerial.ForeColor = Color.Red;
			CMBCheckMSerial.FormattingEnabled = true;
			CMBCheckMSerial.Location = new System.Drawing.Point(54, 10);
			CMBCheckMSerial.Name = "CMBCheckMSerial";
			CMBCheckMSerial.RightToLeft = RightToLeft.Yes;
			CMBCheckMSerial.Size = new System.Drawing.Size(265, 42);
			CMBCheckMSerial.TabIndex = 0;
			CMBCheckMSerial.ValueMember = "Guid";
			CMBCheckMSerial.SelectedIndexChanged += CMBCheckMSerial_SelectedIndexChanged;
			CMBCheckMSerial.TextChanged += CMBCheckMSerial_TextChanged;
			CMBCheckMSerial.KeyDown += CMBCheckMSerial_KeyDown;
			//
			// CheckMBindingSource
			//
			CheckMBindingSource.DataSource = typeof(ReceptionCheckBusiness);
			//
			// LBLCheckMDate
			//
			LBLCheckMDate.BackColor = Color.Transparent;
			LBLCheckMDate.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			LBLCheckMDate.ForeColor = Color.Blue;
			LBLCheckMDate.ImeMode = ImeMode.NoControl;
			LBLCheckMDate.Location = new System.Drawing.Point(227, 50);
			LBLCheckMDate.Name = "LBLCheckMDate";
			LBLCheckMDate.Size = new System.Drawing.Size(88, 24);
			LBLCheckMDate.TabIndex = 61;
			LBLCheckMDate.Text = "--/--/----";
			LBLCheckMDate.TextAlign = ContentAlignment.MiddleLeft;
			//
			// Label11
			//
			Label11.AutoSize = true;
			Label11.BackColor = Color.Transparent;
			Label11.Font = new Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
			Label11.ImeMode = ImeMode.NoControl;
			Label11.Location = new System.Drawing.Point(374, 53);
			Label11.Name = "Label11";
			Label11.Size = new System.Drawing.Size(99, 28);
			Label11.TabIndex = 54;
			Label11.Text = "[سررسید : ]";
			Label11.TextAlign = ContentAlignment.MiddleRight;
			//
			// BTNClose
			//
			BTNClose.BackColor = Color.Transparent;
			BTNClose.CornerType = EnButtonCornerType.Rectangle;
			BTNClose.DisplayText = "[انصراف (Esc)]";
			BTNClose.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			BTNClose.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			BTNClose.IsShowMoreDetails = false;
			BTNClose.Location = new System.Drawing.Point(17, 436);
			BTNClose.Margin = new Padding(4, 5, 4, 5);
			BTNClose.Name = "BTNClose";
			BTNClose.RightToLeft = RightToLeft.Yes;
			BTNClose.Size = new System.Drawing.Size(134, 28);
			BTNClose.TabIndex = 2;
			BTNClose.TitleFont = new Font("B Yekan", 9.75f);
			BTNClose.Type = EnButtonType.Tashkili;
			BTNClose.OnClick += BTNClose_OnClick;
			//
			// BTNInsert
			//
			BTNInsert.BackColor = Color.Transparent;
			BTNInsert.CornerType = EnButtonCornerType.Rectangle;
			BTNInsert.DisplayText = "[تایید (F5)]";
			BTNInsert.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			BTNInsert.IsShowMoreDetails = false;
			BTNInsert.Location = new System.Drawing.Point(257, 436);
			BTNInsert.Margin = new Padding(4, 5, 4, 5);
			BTNInsert.Name = "BTNInsert";
			BTNInsert.RightToLeft = RightToLeft.Yes;
			BTNInsert.Size = new System.Drawing.Size(164, 28);
			BTNInsert.TabIndex = 1;
			BTNInsert.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			BTNInsert.Type = EnButtonType.Info;
			BTNInsert.OnClick += BTNInsert_OnClick;
			//
			// frmChequeM
			//
			AutoScaleDimensions = new System.Drawing.SizeF(12f, 30f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(448, 471);
			Controls.Add(BTNClose);
			Controls.Add(panelEx3);
			Controls.Add(BTNInsert);
			Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			KeyPreview = true;
			Margin = new Padding(4, 5, 4, 5);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmChequeM";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterScreen;
			KeyDown += frmChequeM_KeyDown;
			panelEx3.ResumeLayout(false);
			panelEx3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)CheckMBindingSource).EndInit();
			ResumeLayout(false);
		}
	}


}
