/*
 * Prepares the invoice form for an order and reacts to the outcome of saving it. InitAsync stores
 * the order, starts background loading and temp saving, sets the context on child controls and
 * wires their events, waits for the loads, then starts post-load work and a new barcode listener.
 * FinalizeAsync takes a save result, completes the caller's TaskCompletionSource and re-enables
 * the save buttons. It then either reports the errors, possibly opening a production form and
 * saving again, or on save-and-close starts a new order or closes the form. LBLCurrent_Click shows
 * the account turnover for the order's TafsilGuid.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.BarCode;
using AccountingUi.Report.Customers;
using AccountingUi.Tolid;
using EntityCache.Business;
using FormCustom.LockService.Class;
using PacketParser.Entities;
using PayamakUi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Task = System.Threading.Tasks.Task;

namespace AccountingUi.factor
{
	public partial class Frm_Factor : MessageSenderCacheBaseForm
	{
		/// <summary>
		/// Any exception, including the guard throws below, is logged and completes
		/// saveTaskComplation with true, so an awaiting caller reads it as a failed save.
		/// </summary>
		private async Task FinalizeAsync(PacketParser.BusinessLayer.ReturnedSaveFuncInfo res, TaskCompletionSource<bool> saveTaskComplation, bool saveAndClose)
		{
			try
			{
				if (res == null)
				{
					throw new NullReferenceException("res");
				}

				if (saveTaskComplation == null)
				{
					throw new NullReferenceException("saveTaskComplation");
				}

				if (_order == null)
				{
					throw new ObjectDisposedException("_order is null!");
				}

				if (IsDisposed)
				{
					throw new ObjectDisposedException("frmFactor is disposed1!");
				}

				// The result is set before the UI work, so a caller awaiting the task is released
				// with res.HasError (true means failure) even if a later step throws; TrySetResult
				// makes the catch block's second attempt harmless.
				saveTaskComplation.TrySetResult(res.HasError);
				BTNSave.Enabled = true;
				btnSaveCash.Enabled = true;
				await SetColorFrmFactorAsync(_order.FactorType);

				if (res.HasError)
				{
					IsFormContentsChanged = true;

					// Disposal is checked again because the awaited colour change gives the form a
					// chance to close in between.
					if (IsDisposed)
					{
						throw new ObjectDisposedException("frmFactor is disposed2!");
					}

					await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در ثبت فاکتور"));

					// A null Errors makes the comparison false. When any error's first item is
					// "TolidBusiness", the production form for the order is shown, and on OK the
					// save is started again through the save button.
					var found = res.Errors?.Select(q => q.Item1)?.Contains("TolidBusiness") == true;

					if (found)
					{
						var frmTolid = new FRMTolid(ContextGuid, _order.Tolid, Access);
						if (frmTolid.ShowDialog(this) == DialogResult.OK)
						{
							BTNSave.PerformClick();
							frmTolid.Dispose();
						}
					}
				}
				else if (saveAndClose)
				{
					IsFormContentsChanged = false;

					if (_order.Tolid != null)
					{
						this.ShowMessage(
							PacketParser.Utilities.GetTranslate("همزمان با ثبت فاکتور، برگه تولید متصل به شماره") +
							" " + $"{await _order.Tolid.GetId2Async()}" + " " + PacketParser.Utilities
								.GetTranslate("ایجاد و ذخیره گردید"), "پیغام سیستم");
					}

					var global = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

					// With NewFactorAfterSave set, the form stays open and is reinitialized with a
					// newly generated order of the same factor type. Otherwise it closes with
					// DialogResult.OK.
					if (global.Factors.NewFactorAfterSave)
					{
						var source = EntityCache.ClsCache.GetCache(ContextGuid).Source;
						var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, _order.FactorType, source);

						await InitAsync(order, Access, false);
					}
					else
					{
						DialogResult = DialogResult.OK;
						Close();
					}
				}
			}
			catch (Exception ex)
			{
				saveTaskComplation?.TrySetResult(true);
				WebErrorLog.Instance.StartLog(ex, "");
			}
		}

		/// <summary>
		/// Exceptions are logged and not rethrown, so awaiting callers never see a failure from
		/// this method.
		/// </summary>
		public async Task InitAsync(OrderBusiness order, IMenuAccess _menu, bool changePishFactorToOrder)
		{
			var tasks = new List<Task>();
			try
			{
				if (IsDisposed)
				{
					throw new ObjectDisposedException("frmFactor is disposed!");
				}

				_order = order;

				try
				{
					// Started after _order is assigned, so InitAsync_GetOrderAsync sees the new
					// order.
					tasks.Add(Task.Run(() => InitAsync_GetOrderAsync(changePishFactorToOrder)));
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex, "");
				}

				if ((int)_order.FactorType == 10 || (int)_order.FactorType == 206)
				{
					if (_order.KardexAffective)
					{
						_order.KardexAffective = false;
					}
				}

				Access = _menu;
				// Cancelling the old source stops the temp-save work of an earlier init. The new
				// source also cancels itself after 60000 ms. The token is copied to a local so the
				// started task keeps its own token if a later call replaces the field.
				_saveTempToken?.Cancel();
				_saveTempToken = new CancellationTokenSource(60000);
				var saveTempToken = _saveTempToken.Token;
				// This task is not added to tasks, so initialization never waits for temp saving.
				Task.Run(() => InitAsync_SaveTempAsync(saveTempToken));
				tasks.Add(Task.Run(() => InitAsync_LoadAsync(changePishFactorToOrder)));

				// Here and below, each handler is removed before it is added, so repeated
				// InitAsync calls on the same form, such as from FinalizeAsync, don't subscribe it
				// twice.
				ucSanadStatusReportSelect1.OnId2Changed -= UcSanadStatusReportSelect1_OnId2Changed;
				ucSanadStatusReportSelect1.OnId2Changed += UcSanadStatusReportSelect1_OnId2Changed;

				TXTDescription.ContextGuid = ContextGuid;
				TXTSearch.ContextGuid = ContextGuid;
				DGrid.ContextGuid = ContextGuid;
				UcSanad1.ContextGuid = ContextGuid;
				TXTVisitor.ContextGuid = ContextGuid;
				TXTVisitor.SetOrderAsync(_order, Access);
				UC_SellSandogh2.ContextGuid = ContextGuid;
				UC_SellSandogh2.Access = Access;

				DGrid.ConfigGrid(new LkClientManager(ContextGuid, this), _order, Access, this, false);
				DGrid.OnCurrentChanged -= DGrid_OnCurrentChanged;
				DGrid.OnCurrentChanged += DGrid_OnCurrentChanged;
				DGrid.OnVisitorChanged -= DGrid_OnVisitorChanged;
				DGrid.OnVisitorChanged += DGrid_OnVisitorChanged;
				DGrid.OnChanged -= DGrid_OnChanged;
				DGrid.OnChanged += DGrid_OnChanged;
				DGrid.Font = APPSettings.Font;
				DGrid.Focus();

				ucTafsilSelecteor.SetContextGuid(ContextGuid, Access);
				ucTafsilSelecteor.MoeinSelected -= UcTafsilSelecteor_MoeinSelected;
				ucTafsilSelecteor.MoeinSelected += UcTafsilSelecteor_MoeinSelected;
				ucTafsilSelecteor.TafsilSelected -= UcTafsilSelecteor_TafsilSelected;
				ucTafsilSelecteor.TafsilSelected += UcTafsilSelecteor_TafsilSelected;

				if (tasks.Any())
				{
					// Waits for order retrieval and loading before post-load work starts; an
					// exception from either surfaces here and goes to the outer catch.
					await Task.WhenAll(tasks);
				}

				Task.Run(() => InitAsync_AfterLoadAsync(changePishFactorToOrder));

				if (_BarCode != null)
				{
					// The old listener's handler is detached before a new Input replaces it, so
					// the previous listener no longer raises events into this form.
					_BarCode.BarCodeDetectEvent -= _BarCode_BarCodeDetectEvent;
				}

				_BarCode = new Input();
				_BarCode.BarCodeDetectEvent += _BarCode_BarCodeDetectEvent;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "");
			}
		}

		private async void LBLCurrent_Click(object sender, EventArgs e)
		{
			var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				try
				{
					// Without an order, Guid.Empty is passed as the tafsil identifier.
					var gardesh = new clsGardeshManager(ContextGuid, _order?.TafsilGuid ?? Guid.Empty, Access);
					ret.AddReturnedValue(await gardesh.ShowGardeshAsync(this));
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex, "");
					ret.AddReturnedValue(ex, "");
				}
			}
			finally
			{
				// Errors returned by ShowGardeshAsync and caught exceptions are both gathered in
				// ret and shown here.
				if (ret.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
				}
			}
		}
	}
}
