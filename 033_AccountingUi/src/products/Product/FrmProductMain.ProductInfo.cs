/*
 * Gathers details about the selected product in the background and passes them to ShowProductInfo
 * on the UI thread. It loads the product, its average entry price, group name and picture, then
 * the open order's last customer price and the second unit, stopping whenever the form is disposed
 * or the token is cancelled.
 */
using System.Drawing;
using System.Threading;
using PacketParser.Entities;
using Serilog;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using AccountingUi.Assistance;
using FormCustom;
using System;
using System.Threading.Tasks;

namespace AccountingUi.Products.Product
{
	public partial class FrmProductMain : AccountingBaseForm
	{
		private async Task ShowProductInfoAsync(CancellationToken token)
		{
			try
			{
				await Task.Delay(300);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				Image prdImage = null;
				CusCompactBusiness cusCompactBusiness = null;
				decimal lastPrice = 0m;
				decimal avg = 0m;
				string gName = "";
				ProductCompactBusiness prdtemp = await ProductCompactBusiness.GetAsync(ContextGuid, SelectedGuid, system, null, "", default(CancellationToken), true);
				// With no selection or no product found, avg stays 0, the group name is empty and
				// the image is null.
				if (SelectedGuid != Guid.Empty && prdtemp != null)
				{
					avg = await ProductCompactBusiness.LastVorodPriceAvgAsync(ContextGuid, SelectedGuid, null, null, default(CancellationToken), "");
					gName = await prdtemp.GetGroupNameAsync(token, "");
					prdImage = await FileInfoCreator.LoadProductDefaultPictureAsync(prdtemp, token);
				}
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				if (_orderBusiness != null)
				{
					cusCompactBusiness = await _orderBusiness.GetCusInfoAsync(EnSystem.Core, default(CancellationToken), "");
					// A missing customer falls back to Guid.Empty, and a missing kardex row leaves
					// lastPrice at 0.
					KardexBusiness kardex = await KardexBusiness.GetLastAsync(ContextGuid, cusCompactBusiness?.Guid ?? Guid.Empty, SelectedGuid, _orderBusiness.FactorType, default(CancellationToken), "");
					lastPrice = kardex?.UnitPrice ?? 0m;
				}
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				string v2 = await GetVahed2Async(SelectedGuid);
				// BeginInvoke needs a window handle, so this polls every 300 ms until one exists,
				// or until disposal or cancellation.
				do
				{
					await Task.Delay(300);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}
				while (!IsHandleCreated);
				BeginInvoke(new Action(() => ShowProductInfo(prdtemp, prdImage, avg, lastPrice, gName, v2)));
			}
			catch (Exception ex)
			{
				// Errors are only logged, and nothing is displayed.
				Log.Error(ex, "");
			}
		}
	}
}
