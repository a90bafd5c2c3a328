using EntityCache.DescriptionParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    /// <summary>
    /// Waste and consignment rows of the voucher. GenerateSanadAsync (OrderSanadGeneratorBase.GenerateSanad.cs)
    /// calls these three; among the pieces of the class only the older whole copy
    /// OrderSanadGeneratorBase.cs (left out of the build) holds them, so they are carried over
    /// here unchanged.
    /// </summary>
    public abstract partial class OrderSanadGeneratorBase
    {
        Task<SanadBusiness> IOrderSanadGenerator.GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, EnSystem system, CancellationToken token, string tranName)
            => GenerateSanadAsync(order, oldOrder, token, tranName, system);

        /// <summary>
        /// Waste debits the order's account and credits the product account. Both rows carry the
        /// same amount, so a SumKalaKhadamat of 1,200 gives a debit of 1,200 and a credit of 1,200,
        /// and the voucher stays balanced.
        /// </summary>
        protected async Task GenerateOrderZayeatAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                // NextOrdinal is called once per row, so the debit row always takes the lower
                // ordinal.
                var zayeatDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = order.SumKalaKhadamat,
                    Credit = 0m,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await zayeatDebit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await zayeatDebit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(zayeatDebit, system, token);

                var zayeatCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = 0m,
                    Credit = order.SumKalaKhadamat,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await zayeatCredit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await zayeatCredit.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(zayeatCredit, system, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is rethrown so GenerateSanadAsync logs it again and returns null.
                throw;
            }
        }

        /// <summary>
        /// Consignment in runs opposite to waste and consignment out. The product account is
        /// debited and the order's account is credited, with the same amount on both rows.
        /// </summary>
        protected async Task GenerateOrderAmaniVorodAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                var amaniVorodDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = order.SumKalaKhadamat,
                    Credit = 0m,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await amaniVorodDebit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await amaniVorodDebit.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(amaniVorodDebit, system, token);

                var amaniVorodCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = 0m,
                    Credit = order.SumKalaKhadamat,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await amaniVorodCredit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await amaniVorodCredit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(amaniVorodCredit, system, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Consignment out posts in the same direction as waste. The order's account is debited and
        /// the product account is credited, both for SumKalaKhadamat.
        /// </summary>
        protected async Task GenerateOrderAmaniKhorojAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                var amaniKhorojDebit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = order.SumKalaKhadamat,
                    Credit = 0m,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await amaniKhorojDebit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await amaniKhorojDebit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(amaniKhorojDebit, system, token);

                var amaniKhorojCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                {
                    Debit = 0m,
                    Credit = order.SumKalaKhadamat,
                    RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid,
                };
                await amaniKhorojCredit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await amaniKhorojCredit.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(amaniKhorojCredit, system, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
