/*
 * Computes a unit cost for produced goods. Unpriced materials get a production price, each
 * material's rounded quantity times price is summed with the overhead list, and that total is
 * spread evenly over the summed output quantity. Lists are read and written back through _cls
 * under EnSystem.BarAvardan, and exceptions are logged, not raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid : FormExtention
    {
        private async Task SetPrice2Async()
        {
            if (IsDisposed) return;
            try
            {
                var cost = 0m;
                var p = 0m;

                // Overhead total, added to the material cost later; 0 when _cls or its list is
                // null.
                var hazine = _cls?.HazineList?.Sum(p => p.Price) ?? 0m;

                var shop = new List<OrderDetailBusiness>();
                foreach (var i in (await _cls.GetMavadListAsync(EnSystem.BarAvardan)).ListKala)
                {
                    if (i.Price <= 0)
                    {
                        var product = i;
                        var price = await product.GetTolidPriceAsync();

                        await product.SetPriceAsync(EnSystem.BarAvardan, price);
                    }

                    cost += Math.Round(i.Quantity * i.Price);

                    shop.Add(i);
                }

                
                await _cls.AddMavadListAsync(EnSystem.BarAvardan, shop);
                
                var export = await _cls.GetExportListAsync(EnSystem.BarAvardan);

                foreach (var i in export?.ListKala ?? new List<OrderDetailBusiness>())
                {
                    // p is the total output quantity, with each item rounded to two decimals.
                    p += Math.Round(i.Quantity, 2);
                }


                cost += hazine;
                
                List<OrderDetailBusiness> export2 = new();

                var export3 = await _cls.GetExportListAsync(EnSystem.BarAvardan);
                foreach (var i in (export3?.ListKala ?? new List<OrderDetailBusiness>()))
                {
                    // Each output item gets cost divided by p; for example, cost 400 and
                    // quantities 2 and 3 give 80. If p is 0 the decimal division throws, the catch
                    // logs it, and no export prices are saved.
                    await i.SetPriceAsync(EnSystem.BarAvardan, Math.Round(1 / p * cost));
                    export2.Add(i);
                }

                await _cls.AddExportListAsync(EnSystem.BarAvardan, export2);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
