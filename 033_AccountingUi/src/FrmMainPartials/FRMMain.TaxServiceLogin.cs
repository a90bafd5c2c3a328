/*
 * Sets up the main window and handles several of its menu actions. Loading reads the local
 * settings for the current ContextGuid, applies display options and starts cache, menu, report and
 * device work in the background. It also replaces the per-context call-center client and registers
 * a scale service. The menu handlers open forms that need web-service credentials and sort
 * documents behind a wait dialog. A separate method logs into the tax service by attaching
 * response handlers and then sending a login request through the context's cache. Errors are
 * logged, and load errors are shown to the user only while the form still exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Common;
using AccountingUi.Solveren;
using AccountingUi.Scale.Service;
using AccountingUi.Setting;
using AccountingUi.SiteManagement;
using AccountingUi.Utility;
using ClientHub;
using EntityCache.CallCenter;
using FormCustom;
using FormCustom.ControlReferences;
using FormCustom.Setting;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi.Classes;
using Publics;
using PublicService;
using Serilog;

namespace AccountingUi.FrmMainPartials
{
	public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
	{
		private async void Form1_Load(object sender, System.EventArgs e)
		{
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				// Later steps read this object without a null check, so a missing settings object
				// ends up in the catch block.
				var _setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
				await ChangeControlTextAsync(this.CMSShow);
				await ChangeControlTextAsync(this.mnuNotification);


				Master.IsShowDialog = _setting.Others.ShowDialogWindow.ShowDialogWindows;

				if (this.WindowState != FormWindowState.Maximized)
					this.WindowState = FormWindowState.Maximized;
				// Cancels any earlier modem refresh before replacing its source. The new source
				// cancels itself after 60 000 ms, so the refresh below stops after one minute at
				// most.
				_refreshModemToken?.Cancel();
				_refreshModemToken = new CancellationTokenSource(60 * 1000);
				var token = _refreshModemToken.Token;

				// These tasks are discarded and never awaited, so their exceptions do not reach
				// this catch block.
				_ =Task.Run(async ()=> { 
                   await AccountingGroupOperation.Instance.RefreshAccountingGroupCache(); });
				_ = Task.Run(() => EntityCacheConfigCommon.ConnectAsync(ContextGuid));

				AccountingDal.SZip.Zip.DeleteTemp_();

				if (_setting.Payamak.RunAfterInitializeProgram)
					await PayamakServiceContainter.InitializeServiceAsync(ContextGuid);

				Task.Run(CreateReportGeneratorOnDesigner);


				RefreshModemAsync(EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context, token);

				this.ucSearchInMenuStrip1.ReleaseFocus();

				Task.Run(() => AccountingUi.Check.Report.CLSYadavariCheck.ShowAsync(ContextGuid, this));

				timer_Scale.Enabled = true;
				timer_Scale.Interval = 2000;

				Task.Run(() => ShowRecoveryFormAsync());
				CMAWindows.Checked = _setting.Others.ShowDialogWindow.ShowDialogWindows;


				// Any client already held for this context is disposed first. A new one is created
				// and stored only when a service URL is set.
				var issabelClient = IssabelInstanceHolder.GetInstance(ContextGuid);

                if (issabelClient != null)
				{
					await issabelClient.DisposeAsync();
						
				}

                if (!string.IsNullOrEmpty(_setting?.Solverene?.SignalRServiceUrl))
				{
					issabelClient = new IssabelClient(ContextGuid, _setting.Solverene.SignalRServiceUrl, Log.Logger);
					IssabelInstanceHolder.SetInstance(ContextGuid, issabelClient);
				}

				// The notification form is created every time but kept only when the setting
				// enables it. Otherwise it is disposed right away.
				var isbellForm = IsbellCenter.frmNotify.GetInstance(ContextGuid, issabelClient);

				if (_setting.Solverene.SolvereneSettingEnable)
				{
					isbellForm.Show();
				}
				else
				{
					isbellForm.Dispose();
				}


				AccountingUi.Bazsazi.BazsaziDataBaje.GetMainForm(ContextGuid).TrySetResult(this);
				// The scale service is created and then registered under this context, so other
				// code can look it up by ContextGuid.
				var scaleService = await ScaleServiceContainer.FactoryAsync(ContextGuid, this);
				ScaleServiceFactory.RegisterService(ContextGuid, scaleService);

				// The buffer-login event is subscribed only for the Timenet source.
				if (_source == ENSource.Timenet)
				{
					EntityCache.ClsCache.GetCache(ContextGuid).BufferLoggedIn += FRMMain_BufferConnected;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				ret.AddReturnedValue(ex, "", "Form1_Load", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FRMMain.cs", 1214);
			}
			finally
			{
				// The error is shown only when the form has not been disposed and an error was
				// recorded, because a closed form cannot host the dialog.
				if (!this.IsDisposed && ret.HasError)
				{

					await this.ShowReturnedSavedFuncInfoAsync(ret, $"{PacketParser.Utilities.GetTranslate("خطا در بارگذاری صفحه اصلی نرم افزار")}", "Form1_Load", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FRMMain.cs");
				}


				// Everything in the finally block runs even when loading failed partway, so the
				// year list and the menus are still loaded.
				LoadMaliYearsListAsync(this._current);

				this.ucSearchInMenuStrip1.ReleaseFocus();

				// Gives menu loading its own 60-second timeout, separate from the modem token.
				var token1 = new CancellationTokenSource(60 * 1000).Token;
				_ = Task.Run(async () =>
				{
					InitializeMenuItems(ContextGuid);
					LoadMenuStripes(token1);

				});
			}
		}


		private async void CMHyper_Click(object sender, EventArgs e)
		{
			// Settings are fetched twice, once for each credential. When no settings exist, both
			// credentials are passed as null.
			Master.DisplayFrm(new FRMHyperMain(ContextGuid, _depId,
				(await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid))?.IXRIVANUserName,
				(await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid))?.IXRIVANPassword,
				_source, _androidIme), true);
		}


		private async void CMSanadSort_Click(object sender, EventArgs e)
		{
			// The using declaration keeps the wait dialog open until the method returns, whether
			// the sort succeeds or fails.
			using var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال مرتب سازی اسناد ..."), this, null, true, default, null, "CMSanadSort_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FRMMain.cs");
			try
			{
				await EntityCache.Business.SanadBusiness.SanadSortAsync(ContextGuid);
			}
			catch (Exception ex)
			{
				// Failures are only logged, so the user sees the dialog close with no message.
				Log.Error(ex, "");
			}
		}


		private async void CmtDefaarshgir_Click(object sender, EventArgs e)
		{
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				var webServiceSettings = await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid);
				// Without a username, an error is recorded and the settings dialog is not opened.
				if (string.IsNullOrEmpty(webServiceSettings?.IXRIVANUserName))
				{
					ret.AddError(EnSystem.Accounting, PacketParser.Utilities.GetTranslate("نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است"), "", "CmtDefaarshgir_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FRMMain.cs", 2421);
					return;
				}

				var frm = new FRMSefarshgirSettings(ContextGuid, webServiceSettings.IXRIVANUserName, webServiceSettings.IXRIVANPassword, _source, _androidIme, "Sefarshgir_AppRules", "قوانین برنامه سفارشگیر");
				// Opens modally with this form as owner, so the handler waits here until the
				// dialog closes.
				frm.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				ret.AddReturnedValue(ex, "", "CmtDefaarshgir_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FRMMain.cs", 2431);
			}
		}


		#region TaxServiceEvent

		/// <summary>
		/// Runs only when the tax service is enabled in settings. All failures are logged and not
		/// rethrown, so callers cannot tell whether the login was sent.
		/// </summary>
		private async Task LoginTaxServiceAsync()
		{
			try
			{
				var _setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);

				// A null settings object compares as not equal to true and skips the login. A null
				// TaxService section throws and is logged instead.
				if (_setting?.TaxService.TaxServiceEnable == true)
				{
					// Handlers are attached before the request is sent, so a login or invoice
					// response that arrives quickly is still handled.
					EntityCache.ClsCache.GetCache(ContextGuid).Context.TaxLogin.OnLoginResponse += TaxServiceInstance_OnLoginResponse;
					EntityCache.ClsCache.GetCache(ContextGuid).Context.WebOrder.OnSendToTaxServiceResponse += TaxServiceInstance_OnInvoiceResult;
					EntityCache.ClsCache.GetCache(ContextGuid).Context.WebOrder.OnTaxServiceTrackResponse +=
						TaxServiceInstance_OnInvoiceTrackedResult;
					var login = PacketParser.Entities.WebTaxLogin.GenerateLoginRequest(
					new WebTaxLogin()
					{
						ApiVersion = "v1",
						BaseUrl = _setting.TaxService.URL,
						ClientId = _setting.TaxService.ClientId,
						PrivateKey = PacketParser.Utilities.PrivateKey(_setting.TaxService.PrivateKey),
						PublicKey = PacketParser.Utilities.PublicKey(_setting.TaxService.PublicKey),
						TokenType = _setting.TaxService.TokenType
					}
					);
					// The login request is wrapped in a single-item list because SendData takes a
					// collection.
					await EntityCache.ClsCache.GetCache(ContextGuid).SendData(new() { login });
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		#endregion
	}
}
