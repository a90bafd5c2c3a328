/*
 * Builds an accounting voucher (SanadBusiness) from an order. GenerateSanadAsync loads the context
 * settings and any voucher already stored under the order's SanadNo, then builds a new voucher
 * header that keeps that voucher's Guid when one exists. It then chooses a row generator by
 * FactorType: the four sale and purchase types go to abstract methods that subclasses implement,
 * the Zayeat, AmaniVorod and AmaniKhoroj types each add one debit row and one credit row for
 * SumKalaKhadamat, and the request-like types copy the order's own rows. The row generators log
 * and rethrow their errors, and GenerateSanadAsync catches every error and returns null.
 */
using EntityCache.Business.Core;
using EntityCache.DescriptionParser;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.TaskExtensions;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract class OrderSanadGeneratorBase : IOrderSanadGenerator
    {
        /// <summary>
        /// Returns the built voucher, or null if any step throws. oldOrder may be null, and it is
        /// only used when the order is not marked Deleted.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, EnSystem system, CancellationToken token,string tranName)
        {
            // The using declaration keeps the monitor alive until the method returns, so it spans
            // the whole try/catch, including every row generator.
            using var monitor = new JaegerMonitor();
            SanadBusiness sanad = null;
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(order.ContextGuid, token);
                // The fetched voucher is replaced in both branches below; only its Guid is carried
                // over, so rebuilding an order keeps the same voucher identity.
                sanad = await SanadBusiness.GetAsync(order.ContextGuid, order.SanadNo, token, tranName);

                // Both branches set the same initializer fields. They differ only in the
                // constructor's second argument: a deleted order passes its own SanadNo, and any
                // other order passes the old order's SanadNo, or 0 when there is no old order.
                if (order.ChangeStatus == EntityChangeSt.Deleted)
                {
                    sanad = new SanadBusiness(order.ContextGuid, order.SanadNo)
                    {
                        Description = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                        UserGuid = order.UserAccGuid,
                        DateM = order.GetDate().AddMilliseconds(500),
                        Guid = sanad?.Guid ?? Guid.NewGuid(),
                        SanadNo = order.SanadNo,
                        SanadType = SanadType.Order,
                    };
                }
                else
                {
                    // An oldOrder passed in by the caller wins, and it is only fetched when null.
                    // If the fetched item is not an OrderBusiness, the cast throws and the catch
                    // below turns that into a null result.
                    oldOrder = oldOrder ?? (OrderBusiness)await order.GetOldItemAsync(system, token, tranName);
                    // The constructor gets the old SanadNo while the SanadNo property gets the
                    // current one, for example an old 12 and a new 15 give constructor 12 and
                    // property 15.
                    sanad = new SanadBusiness(order.ContextGuid, oldOrder?.SanadNo ?? 0)
                    {
                        Description = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token),
                        UserGuid = order.UserAccGuid,
                        DateM = order.GetDate().AddMilliseconds(500),
                        Guid = sanad?.Guid ?? Guid.NewGuid(),
                        SanadNo = order.SanadNo,
                        SanadType = SanadType.Order,
                    };
                }

                // The voucher header is complete before dispatch, so each generator only appends
                // rows to the sanad it is given.
                switch (order.FactorType)
                {
                    case Document.Sell:
                        await GenerateOrderSellAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.Buy:
                        await GenerateOrderBuyAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.BackBuy:
                        await GenerateOrderBackBuyAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.BackSell:
                        await GenerateOrderBackSellAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.Zayeat:
                        await GenerateOrderZayeatAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.AmaniVorod:
                        await GenerateOrderAmaniVorodAsync(order, sanad, setting, system, token, tranName);
                        break;
                    case Document.AmaniKhoroj:
                        await GenerateOrderAmaniKhorojAsync(order, sanad, setting, system, token, tranName);
                        break;
                    // In C# the position of default among the labels does not matter. Any
                    // FactorType not listed here throws, and the catch makes the method return
                    // null.
                    default:
                        throw new NotImplementedException($"Factor type({order.FactorType})");
                    case Document.Visitor:
                    case Document.SellRequest:
                    case Document.BuyRequest:
                    case Document.TenderRequest:
                    case Document.OrderDarkhast:
                        // With a null or empty row list, the voucher is still returned with its
                        // header but no rows.
                        if (order.ListSanad_Det != null && order.ListSanad_Det.Any())
                        {
                            foreach (var item in order.ListSanad_Det)
                            {
                                // Each row of the order is tagged with the order's type and Guid
                                // before the rows are copied.
                                item.AsType = order.FactorType;
                                item.AsGuid = order.Guid;
                            }

                            // ToList hands over a new list that holds the same row objects, which
                            // were tagged just above. addBlnc is passed as true only on this path.
                            await sanad.AddRangeToListSanadAsync(order.ListSanad_Det.ToList(), system, addBlnc: true, token);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception together with the JSON that ToStringJson(true) produces for
                // this generator instance.
                Log.Error(ex, $"OrderJsonData:{this.ToStringJson(true)}");
                // Drops the partly built voucher, so callers must handle a null result.
                sanad = null;
            }
            return sanad;
        }


        /// <summary>
        /// The four abstract generators get the voucher with its header already set, along with the
        /// loaded settings, and must add the rows for their factor type.
        /// </summary>
        protected abstract Task GenerateOrderSellAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName);

        protected abstract Task GenerateOrderBuyAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName);

        protected abstract Task GenerateOrderBackBuyAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName);

        protected abstract Task GenerateOrderBackSellAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName);

        /// <summary>
        /// Balanced pair: the order's Moein/Tafsil accounts are debited and the product
        /// Moein/Tafsil accounts credited with the same amount, for example SumKalaKhadamat 1000
        /// gives rows (1000, 0) and (0, 1000).
        /// </summary>
        protected async Task GenerateOrderZayeatAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting, EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                // The ordinal comes from sanad.NextOrdinal() when the row is built, and that call
                // for the credit row runs only after the debit row has been added.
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
                // The account setters are awaited calls, so they run after construction rather
                // than in the initializer. Note the argument order: Moein takes (guid, token,
                // tranName), while Tafsil takes (guid, tranName, token).
                await zayeatDebit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await zayeatDebit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                // The debit row is added before the credit row is built, so if the credit side
                // fails, a one-sided voucher exists only until GenerateSanadAsync discards it.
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
                // throw; keeps the original stack trace. GenerateSanadAsync logs the error a
                // second time and returns null.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same shape as the Zayeat pair but with the sides swapped: the product accounts are
        /// debited and the order's accounts credited.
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
                // The debit side uses the product Moein/Tafsil here, where Zayeat uses them for
                // the credit side.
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
                // The credit side uses the order's own Moein/Tafsil, the reverse of the Zayeat and
                // AmaniKhoroj pairing.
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
        /// Uses the same account pairing as Zayeat: the order's accounts are debited and the
        /// product accounts credited, each for SumKalaKhadamat.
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
                // The debit row gets the order's Moein/Tafsil, as in Zayeat, and the opposite of
                // AmaniVorod's debit row.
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
                // The credit row gets the product accounts, so this pair balances with equal debit
                // and credit totals.
                await amaniKhorojCredit.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await amaniKhorojCredit.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(amaniKhorojCredit, system, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrows after logging, as the other two generators do, so the failure reaches
                // the caller's catch and the result is null.
                throw;
            }
        }
    }
}
