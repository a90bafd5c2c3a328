/*
 * Works out a production run's unit cost and stores it. Each input material without a positive
 * price is priced first, and its rounded quantity-times-price is added to a total. All overhead
 * costs are added to that total. The total is then split evenly per unit across the output items,
 * and both lists are saved back through `_cls`. Any failure is only logged.
 */
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Business.Report;
using FormCustom;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PayamakUi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Tolid
{
	public partial class FRMTolid : FormExtention
	{
		private async Task SetPriceAsync()
		{
			// The method is async and may run after the form has closed, so it stops early if the
			// form is disposed.
			if (base.IsDisposed)
			{
				return;
			}

			try
			{
				decimal d = default(decimal),
					d2 = default(decimal);
				// Overhead total; it is zero when `_cls` or its `HazineList` is null.
				decimal num = ((BaseTolidBusiness)this._cls)?.HazineList?.Sum((IBaseHazineBusiness p) => p.Price) ?? default(decimal);
				List<OrderDetailBusiness> list = new List<OrderDetailBusiness>();
				List<OrderDetailBusiness> list3 = new List<OrderDetailBusiness>();
				OrderBusiness orderBusiness = await ((BaseTolidBusiness)this._cls).GetMavadListAsync(system, "", default(CancellationToken));
				foreach (OrderDetailBusiness current2 in orderBusiness.ListKala)
				{
					// Materials with a zero or negative price get their price from
					// `GetTolidPriceAsync` before they are counted.
					if (current2.Price <= decimal.Zero)
					{
						OrderDetailBusiness orderDetailBusiness = current2;
						EnSystem enSystem = system;
						decimal tolidPriceAsync = await current2.GetTolidPriceAsync();
						await orderDetailBusiness.SetPriceAsync(enSystem, tolidPriceAsync, default(CancellationToken), "");
					}
					// Each material line is rounded to a whole amount before it is added.
					d += Math.Round(current2.Quantity * current2.Price);
					list.Add(current2);
				}
				await ((BaseTolidBusiness)this._cls).AddMavadListAsync(system, list, true, "", default(CancellationToken));
				orderBusiness = await ((BaseTolidBusiness)this._cls).GetExportListAsync(system, "", default(CancellationToken));
				foreach (OrderDetailBusiness item in (IEnumerable<OrderDetailBusiness>)orderBusiness?.ListKala ?? Array.Empty<OrderDetailBusiness>())
				{
					// `d2` is the total output quantity, with each item's quantity rounded to 2
					// decimals.
					d2 += Math.Round(item.Quantity, 2);
				}
				d += num;
				orderBusiness = await ((BaseTolidBusiness)this._cls).GetExportListAsync(system, "", default(CancellationToken));
				foreach (OrderDetailBusiness current in (IEnumerable<OrderDetailBusiness>)orderBusiness?.ListKala ?? Array.Empty<OrderDetailBusiness>())
				{
					// Unit price is the total cost divided by the output quantity, rounded. For
					// example, d=1000 and d2=3 gives 333. A zero d2 throws and ends up in the
					// catch.
					await current.SetPriceAsync(system, Math.Round(decimal.One / d2 * d), default(CancellationToken), "");
					list3.Add(current);
				}
				await ((BaseTolidBusiness)this._cls).AddExportListAsync(system, list3, true, "", default(CancellationToken));
			}
			catch (Exception ex)
			{
				// The error is logged with an empty message, and the user is not told.
				Log.Error(ex, "");
			}
		}
	}
}
