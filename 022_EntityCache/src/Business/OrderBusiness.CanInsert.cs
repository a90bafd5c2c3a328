using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// Whether the current cashier may register a new invoice of this type: the type's insert right,
        /// and the status rule of the invoice's status (when one names it) must allow adding. Types with
        /// no access group of their own are allowed, as CanUpdateAsync does.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default, string tranName = "")
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token: token);
                var access = (await cashier.GetUserAsync(token: token, tranName: tranName)).UserAccess;
                switch (FactorType)
                {
                    case Document.SellFactor:
                        return access.Sell.Sell_Insert && CanAdd(access.Sell.SanadStatusAccess);
                    case Document.BuyFactor:
                        return access.Buy.Buy_Insert && CanAdd(access.Buy.SanadStatusAccess);
                    case Document.BackBuyFactor:
                        return access.BackBuy.BackBuy_Insert && CanAdd(access.BackBuy.SanadStatusAccess);
                    case Document.BackSellFactor:
                        return access.BackSell.BackSell_Insert && CanAdd(access.BackSell.SanadStatusAccess);
                    case Document.Zayeat:
                        return access.Zayeat.Zayeat_Insert && CanAdd(access.Zayeat.SanadStatusAccess);
                    case Document.PreFactor:
                        return access.PishFacotr.PishFactor_Insert && CanAdd(access.PishFacotr.SanadStatusAccess);
                    case Document.PreBuyFactor:
                        return access.PreBuy.PreBuy_Insert && CanAdd(access.PreBuy.SanadStatusAccess);
                    case Document.RefuseSellFactor:
                        return access.AmaniSadere.AmaniSadere_Insert && CanAdd(access.AmaniSadere.SanadStatusAccess);
                    case Document.RefuseBackSellFactor:
                        return access.AmaniVarede.AmaniVarede_Insert && CanAdd(access.AmaniVarede.SanadStatusAccess);
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        private bool CanAdd<T>(IEnumerable<T> statusAccess) where T : PacketParser.Access.SanadStatusAccess.BaseSanadStatusAccess
            => statusAccess?.SingleOrDefault(q => q.StatusId == StatusId) is not T rule || rule.Add;
    }
}
