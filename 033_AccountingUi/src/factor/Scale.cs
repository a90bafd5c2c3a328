/*
 * Turns scale sale reports into new saved sale orders of document type Bijak and opens an
 * FRM_Factor window for each, keeping one Scale per context guid through GetInstance. StartListen
 * runs a timer whose handler polls for a Sale.txt file beside the entry assembly, deletes it when
 * found and raises ScaleSaleEvent. ScaleBarCodeDetectAsync fetches a report by number and
 * DisplayeAsync takes a report it is given. Both add one order detail per non-null report line,
 * save the order and then show it, and AddNewAsync handles that last display step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.BarCode;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using Serilog;

namespace AccountingUi.factor
{
	public class Scale : IHasContext
	{
		public delegate void ScaleSaleDelegate(object e, ReportSales cls);

		private System.Timers.Timer T;

		/// <summary>
		/// Static cache that every caller in the process shares, keyed by context guid and filled
		/// only by GetInstance.
		/// </summary>
		private static Dictionary<string, Scale> _instanceDic = new Dictionary<string, Scale>();

		private readonly ReportsService reportsService;

		/// <summary>
		/// The file's appearance is the signal that T_Tick polls for.
		/// </summary>
		private string _Path = $"{System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)}\\Sale.txt";

		public string ContextGuid { get; set; }

		public IMenuAccess Access { get; private set; }

		public event ScaleSaleDelegate ScaleSaleEvent;

		/// <summary>
		/// Returns the cached instance when a non-null one exists for the guid. Otherwise it builds
		/// a new one and registers it under that guid.
		/// </summary>
		public static Scale GetInstance(string contextGuid, IMenuAccess _menu)
		{
			if (_instanceDic.TryGetValue(contextGuid, out var value) && value != null)
			{
				return value;
			}
			value = new Scale(contextGuid, _menu);
			_instanceDic.Add(contextGuid, value);
			return value;
		}

		public Scale(string contextGuid, IMenuAccess _menu)
		{
			ContextGuid = contextGuid;
			Access = _menu;
			// ScaleInitializer.ServiceProvider must already be set up before construction, because
			// reportsService is resolved only here.
			reportsService = ScaleInitializer.ServiceProvider.GetService<ReportsService>();
		}

		/// <summary>
		/// The price is truncated to an int and used as the report key, so 1234.9 asks for report
		/// 1234. The method returns false on an empty report or any exception. It returns true once
		/// the order is saved and handed to AddNewAsync.
		/// </summary>
		public async Task<bool> ScaleBarCodeDetectAsync(decimal Price, IWin32Window owner)
		{
			try
			{
				OrderBusiness c = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, Document.Bijak, EntityCache.ClsCache.GetCache(ContextGuid).Source);
				ReportSales cls = (await reportsService.GetSaleAsync((int)Price)).value;
				AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
				// The order object is created before this check, but it is saved only when the
				// report has lines.
				if (cls.List == null || cls.List.Count == 0)
				{
					return false;
				}
				foreach (IReportSaleDet item in cls.List)
				{
					if (item == null)
					{
						continue;
					}
					OrderDetailBusiness a;
					// Report lines with item code 1021 are matched to the product whose code is
					// "--". Other lines are matched by IM.
					if (item.IM == 1021)
					{
						ProductCompactBusiness product = await ProductCompactBusiness.GetAsync(ContextGuid, "--", EnSystem.Accounting);
						a = await c.AddDetAsync(EnSystem.Accounting, true, setting.Sells.AddOriginalPriceToOrder);
						// If no product is found, the detail gets Guid.Empty.
						await a.SetProductGuidAsync(EnSystem.Accounting, product?.Guid ?? Guid.Empty, setting.Sells.AddOriginalPriceToOrder);
					}
					else
					{
						string contextGuid = ContextGuid;
						int iM = item.IM;
						ProductCompactBusiness product2 = await ProductCompactBusiness.GetAsync(contextGuid, Guid.Parse(iM.ToString()), EnSystem.Accounting);
						a = await c.AddDetAsync(EnSystem.Accounting, true, setting.Sells.AddOriginalPriceToOrder);
						await a.SetProductGuidAsync(EnSystem.Accounting, product2?.Guid ?? Guid.Empty, setting.Sells.AddOriginalPriceToOrder);
					}
					await a.SetQuantityAsync(EnSystem.Accounting, (decimal)item.Qt);
					// The unit price comes from the scale line, not from the product.
					await a.SetPriceAsync(EnSystem.Accounting, item.UnitPriceOnScale);
				}
				await c.SaveAsync(EnSystem.Accounting);
				await AddNewAsync(c, owner);
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		private async Task AddNewAsync(OrderBusiness str, IWin32Window owner)
		{
			try
			{
				// The first entry of the cashier's CusMotafaregheList becomes the order's tafsil.
				// An empty list leaves it unset.
				CashierBusiness currentPersonViewBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				if (currentPersonViewBusiness.Settings.CusMotafaregheList.Count > 0)
				{
					await str.SetTafsilGuid(currentPersonViewBusiness.Settings.CusMotafaregheList[0], EnSystem.Accounting);
				}
				// The form is shown modeless under owner. Failures are logged and not rethrown, so
				// the caller still reports success.
				Form form = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, str, Access);
				form.ShowInTaskbar = true;
				form.Show(owner);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public static bool ScaleBarCodeDetect(decimal Price, FRM_Factor frm)
		{
			try
			{
				FRM_Factor frm2 = null;
				return ScaleBarCodeDetect(Price, frm2);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		public void StartListen()
		{
			try
			{
				// The first tick comes after 2 seconds. Later ticks change the interval.
				T = new System.Timers.Timer();
				T.Elapsed += T_Tick;
				T.Interval = 2000.0;
				T.Enabled = true;
				T.Start();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Listening only goes ahead when the context has a non-empty connection string. The
		/// current cashier must also have ScaleListenEnable set. If that setting is off, the timer
		/// is stopped, and StartListen must be called again to resume.
		/// </summary>
		private async void T_Tick(object sender, EventArgs e)
		{
			try
			{
				if (!(ContextGuid.GetSqlConnectionString() == ""))
				{
					if ((await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.Sell.ScaleListenEnable)
					{
						// Polls every 300 ms while listening. After a file is seen it drops back
						// to 2000 ms for the next wait.
						T.Interval = 300.0;
						if (File.Exists(_Path))
						{
							T.Interval = 2000.0;
							Thread.Sleep(1000);
							// Deleting the file stops the next tick from raising the event again
							// for the same signal.
							File.Delete(_Path);
							// Subscribers receive a new, empty ReportSales; the file's contents
							// are never read.
							this.ScaleSaleEvent?.Invoke(new object(), new ReportSales());
						}
					}
					else
					{
						T.Interval = 60000.0;
						T.Enabled = false;
						T.Stop();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Builds and saves the order from cls in the same way as ScaleBarCodeDetectAsync. sender
		/// then decides how it is shown.
		/// </summary>
		public async Task DisplayeAsync(object sender, ReportSales cls, IWin32Window owner)
		{
			try
			{
				OrderBusiness c = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, Document.Bijak, EntityCache.ClsCache.GetCache(ContextGuid).Source);
				AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
				if (cls.List == null || cls.List.Count == 0)
				{
					return;
				}
				foreach (IReportSaleDet item in cls.List)
				{
					if (item == null)
					{
						continue;
					}
					OrderDetailBusiness a;
					if (item.IM == 1021)
					{
						ProductCompactBusiness product = await ProductCompactBusiness.GetAsync(ContextGuid, "--", EnSystem.Accounting);
						a = await c.AddDetAsync(EnSystem.Accounting, true, setting.Sells.AddOriginalPriceToOrder);
						await a.SetProductGuidAsync(EnSystem.Accounting, product?.Guid ?? Guid.Empty, setting.Sells.AddOriginalPriceToOrder);
					}
					else
					{
						string contextGuid = ContextGuid;
						int iM = item.IM;
						ProductCompactBusiness product2 = await ProductCompactBusiness.GetAsync(contextGuid, Guid.Parse(iM.ToString()), EnSystem.Accounting);
						a = await c.AddDetAsync(EnSystem.Accounting, true, setting.Sells.AddOriginalPriceToOrder);
						await a.SetProductGuidAsync(EnSystem.Accounting, product2?.Guid ?? Guid.Empty, setting.Sells.AddOriginalPriceToOrder);
					}
					await a.SetQuantityAsync(EnSystem.Accounting, (decimal)item.Qt);
					await a.SetPriceAsync(EnSystem.Accounting, item.UnitPriceOnScale);
				}
				await c.SaveAsync(EnSystem.Accounting);
				// A null sender, or one that is not an FRM_Factor, goes through AddNewAsync and
				// gets the cashier's tafsil.
				if (sender == null)
				{
					await AddNewAsync(c, owner);
				}
				else if (sender is FRM_Factor)
				{
					// With Shift held, the factor type is set to Bijak after saving and the form
					// opens directly. This skips the tafsil assignment in AddNewAsync.
					if (AccountingUi.BarCode.Input.Shift)
					{
						c.FactorType = Document.Bijak;
						new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, c, Access).Show(owner);
					}
					else
					{
						await AddNewAsync(c, owner);
					}
				}
				else
				{
					await AddNewAsync(c, owner);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so the caller gets no signal that the order was
				// not shown.
				Log.Error(ex, "");
			}
		}
	}
}
