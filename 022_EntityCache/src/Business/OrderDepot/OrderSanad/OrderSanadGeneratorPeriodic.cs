/*
 * Builds the detail rows of an accounting voucher (SanadBusiness) from an order, for four order
 * kinds: sell, buy, back buy and back sell. Each override walks the order's amounts in a fixed
 * sequence. For each amount it posts, it creates a Sanad_DetBusiness with the voucher's next
 * ordinal, a description from OrderDescParser, one debit or credit amount and MasterGuid pointing
 * at the voucher. It then sets the row's Moein and Tafsil accounts and appends the row with
 * AddToListSanadAsync. Accounts come from the order, from AccGlobalSettings defaults or from a
 * fixed MoeinCoding value, and several defaults are written back into the order. Failures are
 * logged through Serilog and rethrown.
 */
using EntityCache.DescriptionParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    /// <summary>
    /// Declares no fields of its own, so everything it reads or changes belongs to the order,
    /// voucher and settings passed into each call. Rows are numbered in the order this code creates
    /// them, so moving a block changes the ordinals of every row after it.
    /// </summary>
    public class OrderSanadGeneratorPeriodic : OrderSanadGeneratorBase
    {


        #region sell
        /// <summary>
        /// Debits are TotalSum and Discount, and credits are the net product amount, Keraye, Tax,
        /// Avarez and B1 to B4. The voucher balances only when the order's figures agree: TotalSum
        /// 1150 and Discount 50 give debits of 1200, and SumKalaKhadamat 1000 with TotalBazaryab 0,
        /// Keraye 100, Tax 90 and Avarez 10 give credits of 1200. Nothing here checks that the two
        /// sides match.
        /// </summary>
        protected override async Task GenerateOrderSellAsync(OrderBusiness order, SanadBusiness sanad,
             AccGlobalSettings setting, EnSystem system, CancellationToken token, string tranName)
        {
            // Rows are appended one at a time, so if a later step throws, rows already handed to
            // AddToListSanadAsync are not removed by this method.
            try
            {
                // Only the sell path sets the voucher status in this class. The buy, back-buy and
                // back-sell overrides leave sanad.SanadSt as they received it.
                sanad.SanadSt = SanadSt.Confirmed;
                Sanad_DetBusiness debitSell;
                // The test is != 0 rather than > 0, so a negative TotalSum is still posted, as a
                // negative debit. Only an exact zero skips the row.
                if (order.TotalSum != 0)
                {
                    #region debit sell 

                    // NextOrdinal is evaluated as a constructor argument, so a skipped branch
                    // requests no ordinal. Each row gets a fresh Guid, an empty DecimalGuid and Qt
                    // 0, and it is tied to the voucher through MasterGuid.
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Debit = order.TotalSum, Credit = 0, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // SetMoeinGuidAsync takes (guid, token, tranName), but SetTafsilGuidAsync
                    // takes (guid, tranName, token). Keep that argument order when copying these
                    // calls.
                    await debitSell.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                    // The row is appended only after both accounts are set, so the voucher
                    // receives it fully coded.
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }

                // A zero or negative discount posts nothing. A positive one is debited to the
                // discount accounts stored on the order, not to a settings default.
                if (order.Discount > 0)
                {

                    #region discount 
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Debit = order.Discount, Credit = 0, RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    await debitSell.SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }



                // This credit row has no guard and is added even when the net amount is zero. For
                // example, SumKalaKhadamat 1000 and TotalBazaryab 80 give a credit of 920 to the
                // order's product accounts.
                var creditSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Debit = 0, Credit = order.SumKalaKhadamat - order.TotalBazaryab, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };

                await creditSell.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await creditSell.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(creditSell, system, token);

                // The Keraye row and the rows below it are credits, despite the debit-style
                // variable names.
                if (order.Keraye > 0)
                {
                    #region keraye
                    var debitBackBuyT = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Keraye, Debit = 0, RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // When FareMoeinGuid is null or empty, it is filled from the sell settings and
                    // stored on the order, so the order keeps that account afterwards. If setting
                    // or Sells is null, the null-conditional chain yields Guid.Empty, and that
                    // empty value is what gets stored and passed on.
                    if ((order.FareMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.FareMoeinGuid = setting?.Sells?.KerayeMoeinGuid ?? Guid.Empty;
                    // FareMoeinGuid has just been given a value if it was null, so reading .Value
                    // here does not depend on the order arriving with a fare account.
                    await debitBackBuyT.SetMoeinGuidAsync(order.FareMoeinGuid.Value, token, tranName);
                    await debitBackBuyT.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitBackBuyT, system, token);
                    #endregion
                }

                // The sell path has no settings default for the tax account. TaxMoeinGuid must
                // already hold a value whenever Tax is positive, because .Value on a null nullable
                // throws InvalidOperationException.
                if (order.Tax > 0)
                {

                    #region tax
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Tax, Debit = 0, RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    await debitSell.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }

                if (order.Avarez > 0)
                {

                    #region avarez

                    // The Avarez amount is credited. Its description comes from a dedicated parser
                    // call, like the fare and tax rows.
                    var debitAvarez = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Avarez, Debit = 0, RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if (order.AvarezMoeinGuid.HasValue)
                        await debitAvarez.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName);
                    // Order matters here. The order's account, if any, is set first, and a second call
                    // replaces it with the fixed MoeinCoding account only when AvarezMoeinGuid is
                    // null or empty and the system is not Sanjesh. Unlike the fare default above,
                    // this fallback is not written back into the order.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty && system != EnSystem.Sanjesh)
                        await debitAvarez.SetMoeinGuidAsync(MoeinCoding.CLSMoein29843, token, tranName);
                    // The Tafsil account is taken from the order as is, whichever Moein the two
                    // calls above left on the row.
                    await debitAvarez.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitAvarez, system, token);
                    #endregion
                }

                // B1 to B4 are credited only when positive. A row's Moein is set only when its
                // B*MoeinGuid is non-null and non-empty; otherwise no Moein call is made, and the
                // row keeps whatever the constructor gave it.
                if (order.B1 > 0)
                {
                    #region B1
                    // The number passed to GetOrderVisitorDescAsync (1 here, up to 4 below)
                    // selects which of the four B amounts the description is for.
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.B1, Debit = 0, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 1, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B1MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitSell.SetMoeinGuidAsync(order.B1MoeinGuid.Value, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.B1TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }
                // Same pattern as B1, with index 2 and the B2 account fields.
                if (order.B2 > 0)
                {
                    #region B2
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.B2, Debit = 0, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 2, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B2MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitSell.SetMoeinGuidAsync(order.B2MoeinGuid.Value, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.B2TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }
                // Same pattern as B1, with index 3 and the B3 account fields.
                if (order.B3 > 0)
                {
                    #region B3
                    debitSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.B3, Debit = 0, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 3, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B3MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitSell.SetMoeinGuidAsync(order.B3MoeinGuid.Value, token, tranName);
                    await debitSell.SetTafsilGuidAsync(order.B3TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitSell, system, token);
                    #endregion
                }

                // Same pattern as B1, with index 4 and the B4 account fields.
                if (order.B4 > 0)
                {
                    #region B4
                    var debitB4 = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.B4, Debit = 0, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 4, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B4MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitB4.SetMoeinGuidAsync(order.B4MoeinGuid.Value, token, tranName);
                    await debitB4.SetTafsilGuidAsync(order.B4TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitB4, system, token);
                    #endregion
                }
            }
            catch (Exception crc)
            {
                // The exception is logged with an empty message template, so the log entry carries
                // only the exception itself.
                Log.Error(crc, "");
                // A bare throw rethrows the same exception with its original stack trace.
                // Cancellation through the token is also caught, logged as an error and rethrown.
                throw;
            }
        }

        #endregion

        #region buy
        /// <summary>
        /// Debits are goods plus TotalHazine, Keraye, Tax and Avarez. Credits are TotalSum,
        /// Discount and TotalHazine1 to TotalHazine5. For example, SumKalaKhadamat 1000,
        /// TotalHazine 60 and Tax 90 give debits of 1150, which balance against TotalSum 1090 plus
        /// TotalHazine1 60. Unlike the sell path, settings are read without null checks.
        /// </summary>
        protected override async Task GenerateOrderBuyAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting,
             EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                #region credit buy

                // This row has no guard and is added even when zero. It debits goods and all
                // Hazine together to the order's product accounts: SumKalaKhadamat 1000 plus
                // TotalHazine 60 posts 1060.
                var debitBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Credit = 0, Debit = order.SumKalaKhadamat + order.TotalHazine, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };

                await debitBuy.SetMoeinGuidAsync(order.ProductMoeinGuid, token, tranName);
                await debitBuy.SetTafsilGuidAsync(order.ProductTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debitBuy, system, token);
                #endregion

                // Keraye is debited here, the opposite side from the sell path.
                if (order.Keraye > 0)
                {
                    #region keraye
                    var debit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Keraye, RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // When the order has no fare account, the BuyCoding default is written into
                    // the order. setting, CodeSetting and BuyCoding are dereferenced directly, so
                    // they must be non-null whenever this default is needed.
                    if ((order.FareMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.FareMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye;
                    await debit.SetMoeinGuidAsync(order.FareMoeinGuid.Value, token, tranName);
                    await debit.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debit, system, token);
                    #endregion
                }

                // Tax is debited. The same write-back pattern supplies the BuyCoding tax account
                // when the order has none.
                if (order.Tax > 0)
                {
                    #region tax buy

                    var debitTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Tax, RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // After this assignment the order carries the default tax account, so a later
                    // run over the same order object skips this lookup.
                    if ((order.TaxMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.TaxMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
                    await debitTax.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName);
                    await debitTax.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitTax, system, token);
                    #endregion
                }

                // Avarez is debited. Unlike the sell path, there is no Sanjesh exception here, and
                // the default comes from BuyCoding and is stored on the order.
                if (order.Avarez > 0)
                {
                    #region avarez

                    var debitAvarez = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Avarez, RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.AvarezMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
                    await debitAvarez.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName);
                    await debitAvarez.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitAvarez, system, token);
                    #endregion
                }

                // As in the sell path, only an exact zero TotalSum is skipped. The amount is
                // credited to the order's own Moein and Tafsil.
                if (order.TotalSum != 0)
                {

                    #region total

                    var debitBackBuyT = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalSum, Debit = 0, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid, };

                    await debitBackBuyT.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                    await debitBackBuyT.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitBackBuyT, system, token);
                    #endregion

                }

                // A positive discount is credited to the discount accounts stored on the order.
                if (order.Discount > 0)
                {

                    #region discount
                    var debitDiscount = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Debit = 0, Credit = order.Discount, RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };

                    await debitDiscount.SetMoeinGuidAsync(order.DiscountMoeinGuid, token, tranName);
                    await debitDiscount.SetTafsilGuidAsync(order.DiscountTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitDiscount, system, token);
                    #endregion
                }

                // Each TotalHazine1 to TotalHazine5 amount, when positive, becomes its own credit
                // row. Its Moein is set only if the matching HazineMoeinGuid is non-empty, and the
                // index passed to GetOrderHazineDescAsync picks the description.
                if (order.TotalHazine1 > 0)
                {
                    #region Hazine1
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalHazine1, Debit = 0, RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 1, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.HazineMoeinGuid1 ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.HazineMoeinGuid1.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.HazineTafsilGuid1, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }

                // Same pattern as Hazine1, with index 2.
                if (order.TotalHazine2 > 0)
                {
                    #region Hazine2
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalHazine2, Debit = 0, RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 2, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.HazineMoeinGuid2 ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.HazineMoeinGuid2.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.HazineTafsilGuid2, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }
                // Same pattern as Hazine1, with index 3.
                if (order.TotalHazine3 > 0)
                {
                    #region Hazine3
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalHazine3, Debit = 0, RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 3, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.HazineMoeinGuid3 ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.HazineMoeinGuid3.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.HazineTafsilGuid3, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }
                // Same pattern as Hazine1, with index 4.
                if (order.TotalHazine4 > 0)
                {
                    #region Hazine4
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalHazine4, Debit = 0, RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 4, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.HazineMoeinGuid4 ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.HazineMoeinGuid4.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.HazineTafsilGuid4, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }
                // Same pattern as Hazine1, with index 5.
                if (order.TotalHazine5 > 0)
                {
                    #region Hazine5
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.TotalHazine5, Debit = 0, RowDesc = await OrderDescParser.GetOrderHazineDescAsync(order, system, 5, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.HazineMoeinGuid5 ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.HazineMoeinGuid5.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.HazineTafsilGuid5, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }
            }
            catch (Exception crc)
            {
                // Logged with an empty template and then rethrown unchanged, as in the sell path.
                Log.Error(crc, "");
                throw;
            }
        }
        #endregion

        #region back buy
        /// <summary>
        /// Debits are TotalSum and Discount. Credits are SumKala, Tax, Avarez and Keraye. Product
        /// and discount accounts come from BackBuyCoding settings rather than from the order. For
        /// example, TotalSum 1090 and Discount 10 balance against SumKala 1000 and Tax 100.
        /// </summary>
        protected override async Task GenerateOrderBackBuyAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting,
             EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                #region credit backbuyt
                // TotalSum is debited to the order's accounts with no zero check here, so a
                // zero-total order still gets this row.
                var debitBackBuyT = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Credit = 0, Debit = order.TotalSum, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid, };

                await debitBackBuyT.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await debitBackBuyT.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debitBackBuyT, system, token);
                #endregion

                // The discount row uses the BackBuyCoding discount accounts from settings,
                // ignoring any discount account stored on the order.
                if (order.Discount > 0)
                {
                    #region discount
                    var debitDiscount = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Debit = order.Discount, Credit = 0, RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    await debitDiscount.SetMoeinGuidAsync(setting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount, token, tranName);
                    await debitDiscount.SetTafsilGuidAsync(setting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount, tranName, token);
                    await sanad.AddToListSanadAsync(debitDiscount, system, token);
                    #endregion
                }

                #region credit backbuy
                // SumKala is credited here, not SumKalaKhadamat as in the other paths. The product
                // accounts come from settings.
                var creditBackBuy = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Credit = order.SumKala, Debit = 0, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };

                await creditBackBuy.SetMoeinGuidAsync(setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product, token, tranName);
                await creditBackBuy.SetTafsilGuidAsync(setting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product, tranName, token);
                await sanad.AddToListSanadAsync(creditBackBuy, system, token);
                #endregion

                if (order.Tax > 0)
                {
                    #region tax
                    var creditTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Tax, Debit = 0, RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // Missing tax accounts are filled from BackBuyCoding and written back into the
                    // order before .Value is read.
                    if ((order.TaxMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.TaxMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
                    await creditTax.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName);
                    await creditTax.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(creditTax, system, token);
                    #endregion
                }
                if (order.Avarez > 0)
                {
                    #region avarez
                    var creditAvarez = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Avarez, Debit = 0, RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // Same default-and-write-back rule for the Avarez account, using the
                    // BackBuyCoding credit default.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.AvarezMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
                    await creditAvarez.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName);
                    await creditAvarez.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(creditAvarez, system, token);
                    #endregion
                }

                if (order.Keraye > 0)
                {
                    #region keraye
                    var creditFare = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = order.Keraye, Debit = 0, RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // Same rule for the fare account. Keraye is credited, the reverse of the buy
                    // path's debit.
                    if ((order.FareMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.FareMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
                    await creditFare.SetMoeinGuidAsync(order.FareMoeinGuid.Value, token, tranName);
                    await creditFare.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(creditFare, system, token);
                    #endregion
                }
            }
            catch (Exception crc)
            {
                // Logged with an empty template and then rethrown unchanged.
                Log.Error(crc, "");
                throw;
            }
        }

        #endregion

        #region back sell
        /// <summary>
        /// Mirrors the sell path with the sides swapped. The net product, Tax, Avarez, Keraye and
        /// B1 to B4 are debited, and TotalSum and Discount are credited. Product and discount
        /// accounts come from BackSellCoding settings, and neither the TotalSum row nor the product
        /// row is skipped when zero.
        /// </summary>
        protected override async Task GenerateOrderBackSellAsync(OrderBusiness order, SanadBusiness sanad, AccGlobalSettings setting,
             EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                #region debit backsellt
                // Debits SumKalaKhadamat minus TotalBazaryab to the BackSellCoding product
                // accounts. For example, 1000 minus 80 posts 920.
                var debitBackSell = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Debit = order.SumKalaKhadamat - order.TotalBazaryab, Credit = 0, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid, };
                await debitBackSell.SetMoeinGuidAsync(setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product, token, tranName);
                await debitBackSell.SetTafsilGuidAsync(setting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product, tranName, token);
                await sanad.AddToListSanadAsync(debitBackSell, system, token);
                #endregion

                if (order.Tax > 0)
                {
                    #region tax
                    var debitTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Tax, RowDesc = await OrderDescParser.GetOrderTaxDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // A missing tax account is filled from BackSellCoding and stored on the order
                    // before .Value is read.
                    if ((order.TaxMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.TaxMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
                    await debitTax.SetMoeinGuidAsync(order.TaxMoeinGuid.Value, token, tranName);
                    await debitTax.SetTafsilGuidAsync(order.TaxTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitTax, system, token);
                    #endregion
                }
                if (order.Avarez > 0)
                {
                    #region avarez
                    var debitAvarez = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Avarez, RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    // Same default-and-write-back rule for Avarez, using the BackSellCoding debit
                    // default.
                    if ((order.AvarezMoeinGuid ?? Guid.Empty) == Guid.Empty)
                        order.AvarezMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
                    await debitAvarez.SetMoeinGuidAsync(order.AvarezMoeinGuid.Value, token, tranName);
                    await debitAvarez.SetTafsilGuidAsync(order.AvarezTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitAvarez, system, token);
                    #endregion
                }

                if (order.Keraye > 0)
                {
                    #region keraye
                    var debitFare = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.Keraye, RowDesc = await OrderDescParser.GetOrderFareDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };

                    // Unlike the other three paths, Keraye has no settings default here. A Moein
                    // is set only when the order already has a non-empty fare account.
                    if ((order.FareMoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitFare.SetMoeinGuidAsync(order.FareMoeinGuid.Value, token, tranName);
                    await debitFare.SetTafsilGuidAsync(order.FareTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitFare, system, token);
                    #endregion
                }


                // B1 to B4 are debited, the reverse of the sell path. A Moein is set only when the
                // matching account on the order is non-empty.
                if (order.B1 > 0)
                {
                    #region B1
                    var debitB1 = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.B1, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 1, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B1MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitB1.SetMoeinGuidAsync(order.B1MoeinGuid.Value, token, tranName);
                    await debitB1.SetTafsilGuidAsync(order.B1TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitB1, system, token);
                    #endregion
                }
                // Same pattern as B1, with index 2.
                if (order.B2 > 0)
                {
                    #region B2
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.B2, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 2, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B2MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.B2MoeinGuid.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.B2TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }
                // Same pattern as B1, with index 3.
                if (order.B3 > 0)
                {
                    #region B3
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.B3, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 3, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B3MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.B3MoeinGuid.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.B3TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }

                // Same pattern as B1, with index 4.
                if (order.B4 > 0)
                {
                    #region B4
                    var debitOtherTax = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Credit = 0, Debit = order.B4, RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(order, system, 4, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    if ((order.B4MoeinGuid ?? Guid.Empty) != Guid.Empty)
                        await debitOtherTax.SetMoeinGuidAsync(order.B4MoeinGuid.Value, token, tranName);
                    await debitOtherTax.SetTafsilGuidAsync(order.B4TafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitOtherTax, system, token);
                    #endregion
                }

                #region credit backsell
                // TotalSum is credited to the order's own accounts with no zero check, so this row
                // is added even for a zero total.
                var debitBackSellCredit = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                { Debit = 0, Credit = order.TotalSum, RowDesc = await OrderDescParser.GetOrderDescAsync(order, setting, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid, };

                await debitBackSellCredit.SetMoeinGuidAsync(order.MoeinGuid, token, tranName);
                await debitBackSellCredit.SetTafsilGuidAsync(order.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debitBackSellCredit, system, token);
                #endregion

                // A positive discount is credited to the BackSellCoding discount accounts from
                // settings, not to the order's discount fields.
                if (order.Discount > 0)
                {
                    #region discount
                    var debitDiscount = new Sanad_DetBusiness(order.ContextGuid, system, order.Guid, order.FactorType, sanad.NextOrdinal())
                    { Debit = 0, Credit = order.Discount, RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(order, system, order.ContextGuid, tranName, token), DecimalGuid = Guid.Empty, Guid = Guid.NewGuid(), Qt = 0, MasterGuid = sanad.Guid };
                    await debitDiscount.SetMoeinGuidAsync(setting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount, token, tranName);
                    await debitDiscount.SetTafsilGuidAsync(setting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount, tranName, token);
                    await sanad.AddToListSanadAsync(debitDiscount, system, token);
                    #endregion
                }
            }
            catch (Exception crc)
            {
                // Logged with an empty template and then rethrown unchanged. Rows already appended
                // stay on the voucher.
                Log.Error(crc, "");
                throw;
            }

        }
        #endregion

    }
}
