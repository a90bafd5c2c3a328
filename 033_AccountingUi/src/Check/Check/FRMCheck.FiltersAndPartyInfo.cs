using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.UC;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using System.Threading.Tasks;
using EntityCache;
using System.Threading;
using PacketParser.BusinessLayer;

namespace AccountingUi.Check.Check
{
	public partial class FRMCheck : AccountingBaseForm
	{
		private void FilterCheckMData()
		{
			checked
			{
				if (IsDisposed || token.IsCancellationRequested)
					return;

				try
				{
					// Tags are rebuilt from scratch on every call, one per active filter, so a
					// cleared filter leaves no stale tag.
					pnlContent.Controls.Clear();
					if ((FilterChequeM?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
					{
						var item = new UcFilterDetails
						{
							DisplayText = PacketParser.Utilities.GetTranslate("پردازنده: " + creditTafsilName),
							AutoSize = true,
							Height = 30,
							Name = "Uc_TafsilGuid"
						};
						item.OnClick += Uc_OnClick;
						pnlContent.Controls.Add(item);
					}

					if ((FilterChequeM?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
					{
						var item = new UcFilterDetails
						{
							DisplayText = PacketParser.Utilities.GetTranslate("محل چک: " + debitTafsilName),
							AutoSize = true,
							Height = 30,
							Name = "Uc_DebitTafsilGuid"
						};
						item.OnClick += Uc_OnClick;
						pnlContent.Controls.Add(item);
					}

					// A null value means no filter on registration; true and false each get their
					// own tag text.
					if (FilterChequeM.IsSayadiRegistered != null)
					{
						var item = new UcFilterDetails
						{
							DisplayText = FilterChequeM.IsSayadiRegistered.Value ? PacketParser.Utilities.GetTranslate("ثبت شده در سامانه صیادی") : PacketParser.Utilities.GetTranslate("ثبت نشده در سامانه صیادی"),
							AutoSize = true,
							Height = 30,
							Name = "Uc_IsSayadiRegistered"
						};
						item.OnClick += Uc_OnClick;
						pnlContent.Controls.Add(item);
					}
				}
				catch (Exception e)
				{
					Log.Error(e, "");
				}
			}

		}

		private void FilterCheckShData()
		{
			checked
			{
				try
				{
					DateTime? date1M = null;
					DateTime? date2M = null;


					dgCheckSHStatus.Visible = false;
					// Tab 0 lists every status, so only there the status column is shown and no
					// status filter is applied.
					switch (TCCheckSH.SelectedTabIndex)
					{
						case 0:
							dgCheckSHStatus.Visible = true;
							StatusCheckSh = null;
							break;
						case 1:
							StatusCheckSh = ENCheckSHStatus.Skip;
							break;
						case 2:
							StatusCheckSh = ENCheckSHStatus.Pardakht_Shode;
							break;
						case 3:
							StatusCheckSh = ENCheckSHStatus.Bargasht_Zadan;
							break;
						case 4:
							StatusCheckSh = ENCheckSHStatus.Ebtal;
							break;
						case 5:
							StatusCheckSh = ENCheckSHStatus.MojodiEntezami;
							break;
						case 6:
							StatusCheckSh = ENCheckSHStatus.OdatEntezami;
							break;
					}


					if (chbShFromDate.Checked & chbShToDate.Checked)
					{
						// Inside checked, a year value outside the int range throws
						// OverflowException, which the catch below logs.
						int year = checked((int)txtShYear1.Value);
						string d1 = year.ToString() + "/" + Conversions.ToString(txtShMounth1.Value) + "/" + Conversions.ToString(txtShDay1.Value);
						year = checked((int)txtShYear2.Value);
						string d2 = year.ToString() + "/" + Conversions.ToString(txtShMounth2.Value) + "/" + Conversions.ToString(txtShDay2.Value);

						// The to-date is pushed forward one day so that cheques due on the to-date
						// itself still pass the "<" test below.
						date1M = Calendar.ShamsiToMiladi(d1);
						date2M = Calendar.ShamsiToMiladi(d2).AddDays(1.0);
					}
					else if (chbShFromDate.Checked & !chbShToDate.Checked)
					{
						string d = Conversions.ToString(txtShYear1.Value) + "/" + Conversions.ToString(txtShMounth1.Value) + "/" + Conversions.ToString(txtShDay1.Value);

						date1M = Calendar.ShamsiToMiladi(d);
					}
					else if (!chbShFromDate.Checked & chbShToDate.Checked)
					{
						string d = Conversions.ToString(txtShYear2.Value) + "/" + Conversions.ToString(txtShMounth2.Value) + "/" + Conversions.ToString(txtShDay2.Value);

						date2M = Calendar.ShamsiToMiladi(d).AddDays(1.0);
					}

					if (token.IsCancellationRequested || IsDisposed)
						return;

					// Each filter narrows the result of the one before it; a null list stays null
					// and shows count 0 and sum 0.
					if (StatusCheckSh != null)
					{
						_chequeShFilteredList = _chequeShFilteredList?.Where(item => item.Status == StatusCheckSh);
					}
					if (date1M != null)
					{
						_chequeShFilteredList = _chequeShFilteredList?.Where(q => q.DateSaresid >= date1M);
					}
					if (date2M != null)
					{
						_chequeShFilteredList = _chequeShFilteredList?.Where(q => q.DateSaresid < date2M);
					}

					// The grid lists cheques by due date, earliest first; count and sum cover the
					// same filtered set.
					VCheckSHBindingSource.DataSource = _chequeShFilteredList?.OrderBy(c => c.DateSaresid).ToSortableBindingList(token);
					decimal allSum = _chequeShFilteredList?.Sum(c => c.Price) ?? decimal.Zero;

					LBLSHCountOFAll.Text = string.Format("{0:N0}", _chequeShFilteredList?.ToList()?.Count ?? 0);
					LBLSHSumOFAll.Text = string.Format("{0:N0}", allSum);

					if (token.IsCancellationRequested || IsDisposed)
						return;

					// The count refresh is started and not awaited, so exceptions thrown inside it
					// are not caught by this try.
					_ = Task.Run(async () =>
						{
							FillCheckSHCount();
							await Task.Delay(0);
						});

					RefreshSelectionListSh();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		}



		private async void CMAGirandeInfo_Click(object? sender, EventArgs e)
		{
			checked
			{
				try
				{
					var list = await PardakhtCheckMBusiness.GetAllAsync(ContextGuid, SelectedVCheckMGuid, default(CancellationToken), "");
					var listM = list?.FirstOrDefault();
					// Nothing opens when no payment row is found or its master Guid is empty.
					if ((listM?.MasterGuid ?? Guid.Empty) == Guid.Empty)
					{
						return;
					}

					var debitSepordePrimeType = EntityCache.ClsCache.GetCache(ContextGuid).Source;
					bool isForceUpdate = true;
					if (debitSepordePrimeType == ENSource.Gerdeshgari)
					{
						this.IsAccessible = false;
					}

					var entityCheckMaster = await PardakhtBusiness.GetAsync(ContextGuid, listM.MasterGuid, isForceUpdate, default, "");
					var FormCheck = default(Form);
					TafsilBusiness debtor = await entityCheckMaster.GetTafsilAsync(system, default, "", true);


					// Expense and quick-access accounts open the same form; any other account type
					// shows its type in a message and stops.
					if (entityCheckMaster != null && debtor.HType == HesabType.Hazine)
					{
						FormCheck = new Hazine.FrmSandoghBardashtHazine(ContextGuid, debtor, debtor.HType);
					}
					else if (entityCheckMaster != null && debtor.HType == HesabType.Customer)
					{
						FormCheck = new Customers.Customers.frmCustomerNewMaster(ContextGuid, CusBusiness.Get(ContextGuid, debtor.Guid));
					}
					else if (entityCheckMaster != null && debtor.HType == HesabType.QuickAccess)
					{
						FormCheck = new Hazine.FrmSandoghBardashtHazine(ContextGuid, debtor, debtor.HType);
					}
					else
					{
						MessageBox.Show(PacketParser.Utilities.GetTranslate("نوع حساب قابل تشخیص نیست") + debtor.HType);
						return;
					}
					FormCustom.Utilities.CheckVisibility(this);
					var dlg = FormCheck.ShowDialog(this);
					if (dlg == DialogResult.OK)
					{
						// Any earlier reload is cancelled first; the new one times out after 60000
						// ms, which is 60 seconds, and runs off the UI thread.
						_ChequeM_LoadToken?.Cancel();

						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;

						_ = Task.Run(async () => await CheckMLoadDataInBrush<ChequeMOperationBusiness>(ContextGuid, true, tokenCheckMLoadData, ""));
					}

				}
				catch (Exception ex3)
				{
					Log.Error(ex3, "");
				}
			}
		}

		private async void CMAPardazandeInfo_Click(object? sender, EventArgs e)
		{
			checked
			{
				try
				{
					var checkEdit = await GetSelectedVCheckMAsync();
					// Cheques flagged Aval2re open no customer form here.
					if (checkEdit != null && !checkEdit.Aval2re)
					{
						var customerMaster = await checkEdit.GetReceptionMasterAsync(system);
						// With no reception master the lookup is made with Guid.Empty.
						CusBusiness? customer = await CusBusiness.GetAsync(ContextGuid, system, customerMaster?.TafsilGuid ?? Guid.Empty);

						Customers.Customers.frmCustomerNewMaster frmCustomer = new Customers.Customers.frmCustomerNewMaster(ContextGuid, customer);
						FormCustom.Utilities.CheckVisibility(this);
						if (frmCustomer.ShowDialog(this) == DialogResult.OK)
						{
							_ChequeM_LoadToken?.Cancel();

							_ChequeM_LoadToken = new CancellationTokenSource(60000);
							CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;

							_ = Task.Run(async () => await CheckMLoadDataInBrush<ChequeMOperationBusiness>(ContextGuid, true, tokenCheckMLoadData, ""));
						}

					}
				}
				catch (Exception ex3)
				{
					Log.Error(ex3, "");
				}
			}
		}


#if false // uncalled: needs the start program's (009) licence dialog, which 033 cannot reference
		private void ApplyActivationInfo()
		{
			checked
			{
				// The activation dialog may block, so the form is checked again afterwards for
				// disposal and cancellation.
				ReturnedSaveFuncInfoWithValue<AccountingPackageClass> checkActivation = Program.AccountingProcessDialog<AccountingPackageClass>(serverState, EnAccountingPackage.Cheque);

				if (IsDisposed || token.IsCancellationRequested)
					return;

				try
				{
					// All guarantee-cheque menus, columns and tabs follow one rule: they are
					// enabled or visible only when the package's Cheque is active; a null result
					// or null Cheque turns them off.
					mnuAddNewChequeM_Entezami.Enabled = (mnuEditChequeM_Entezami.Enabled = (mnuAddNewChequeM_Entezami_A2re.Enabled = checkActivation.value?.Cheque?.IsActive == true));

					mnuOdatEntezami.Enabled = (mnuOdatToMojodEntezami.Enabled = checkActivation.value?.Cheque?.IsActive == true);
					

					mnuPardakhtEntezami.Enabled = (mnuEditPardakhtEntezami.Enabled = (mnuPardakhtEntezamiA2re.Enabled = checkActivation.value?.Cheque?.IsActive == true));
					

					mnuOdatToPardakhtani.Visible = (mnuOdatEntezami_Pardakhtani.Visible = checkActivation.value?.Cheque?.IsActive == true);
					 

					sar_EntezamiMojod.Visible = (sar_EntezamiOdat.Visible = checkActivation.value?.Cheque?.IsActive == true);
					
					tabP_Entezami_Pardakhtani.Visible = (tabP_Entezami_Odat.Visible = checkActivation.value?.Cheque?.IsActive == true);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		}
#endif

	}
}
