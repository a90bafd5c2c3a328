/*
 * Turns an order into an accounting voucher (SanadBusiness) made of debit and credit rows
 * (Sanad_DetBusiness). GenerateSanadAsync loads the local settings and any existing voucher stored
 * under the order's SanadNo. It builds a fresh temporary voucher header that keeps the existing
 * voucher's Guid, then switches on FactorType to add rows in a fixed order, each numbered by
 * sanad.NextOrdinal() and tied to the header through MasterGuid. Each row gets its moein and
 * tafsil accounts from the order's own Guids, with coding settings as a fallback in some cases.
 * Rows from ConnectedSanad are appended at the end, and any exception is logged with a progress
 * marker and the order as JSON before the method returns null.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.DescriptionParser;
using EntityCache.Interfaces;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings;
using Serilog;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        #region Methods

        /// <summary>
        /// Builds the voucher for this order under the given system and transaction name, and
        /// returns it with all rows added. It never lets an exception out: failures, including
        /// cancellation through the token and the NotImplementedException of the default case, end
        /// in the catch block and give a null result, so callers must check for null. FactorType
        /// decides which rows are made. ChangeStatus decides whether the header is built for a new
        /// order or from the previously stored order.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {

            // The monitor is disposed when the method leaves, on the normal return and after the
            // catch block alike, so the measured span covers the whole build.
            using var monitor = new JaegerMonitor("GenerateSanadAsync");
            // Kept outside the try so the catch block can reset it to null and the single return
            // below can hand back either the finished voucher or null.
            SanadBusiness sanad = null;
            // Progress marker written into the error log. It stays 0 while the header is built,
            // becomes 5 just before the switch, and then 100, 200 up to 700 as each case starts. A
            // log entry with Line_5 therefore means the failure came from the switch itself, for
            // example an unsupported FactorType.
            int line = 0;
            try
            {
                // Loaded once and reused by every description call and every settings fallback
                // below. The Sell case reads it through null-conditional access, but the other
                // cases read setting.CodeSetting directly, so a null setting there ends in the
                // catch block and a null result.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);

                // گرفتن سند قدیمی
                sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);

                //سند حسابداری جدید
                if (ChangeStatus == EntityChangeSt.New)
                {
                    // A new header replaces the loaded voucher. The loaded one only lends its
                    // Guid, so rebuilding an order that already has a voucher keeps the same
                    // header Guid, and every row's MasterGuid follows it. With no stored voucher,
                    // sanad is null here and a new Guid is made. The header is temporary
                    // (Movaghat) and stamped with the current user and date.
                    sanad = new SanadBusiness(ContextGuid, SanadNo)
                    {
                      Description = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                      UserGuid = UserAccGuid,
                      DateM = GetDate().AddMilliseconds(500), //تا تراکنش کوچکتر نشود
                      Guid = sanad?.Guid ?? Guid.NewGuid(),
                      SanadNo = SanadNo,
                      SanadType = PacketParser.Entities.SanadType.Movaghat
                    };
                }
                else
                    //سند قدیمی
                {
                    //گرفتن شماره سند قدیمی در تغیر وضعیت ڈرست و غیر درست
                    if (_oldOrder == null)
                        //گرفتن ابجکت قديمی
                        _oldOrder = (OrderBusiness)await GetOldItemAsync(system, token, tranName);
                    // Same header as for a new order. Here the constructor receives the stored
                    // order's SanadNo, or 0 when no stored order is found, while the initializer
                    // then sets the SanadNo property to this order's current number. _oldOrder is
                    // fetched through GetOldItemAsync only when the field is still null, and the
                    // fetched order is kept in that field for later calls.
                    sanad = new SanadBusiness(ContextGuid, _oldOrder?.SanadNo ?? 0)
                    {
                        Description = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                        UserGuid = UserAccGuid,
                        DateM = GetDate().AddMilliseconds(500), //تا تراکنش کوچکتر نشود
                        Guid = sanad?.Guid ?? Guid.NewGuid(),
                        SanadNo = SanadNo,
                        SanadType = PacketParser.Entities.SanadType.Movaghat
                    };
                }

                // Marks that the header is complete and row building starts, so a failure in the
                // switch dispatch is logged as Line_5.
                line = 5;
                // Each case adds rows in a fixed order. NextOrdinal is called as each row is
                // created, so the row order inside a case decides the ordinals. For example, a
                // Sell order with TotalSum 1,150, Discount 50 and Tax 90, and every other extra
                // amount zero, gets rows numbered in this order: customer debit 1,150, discount
                // debit 50, product credit, tax credit 90.
                switch (FactorType)
                {
                    //فروش
                    case Document.Sell:
                        {
                            // Sell case: the customer is debited with TotalSum, and goods and
                            // services are credited net of TotalBazaryab. Fare, tax, Avarez and B1
                            // to B4 each get their own row when greater than zero.
                            line = 100;
                            // Only this case marks the voucher as editable; the other cases leave
                            // SanadSt at whatever the SanadBusiness constructor sets.
                            sanad.SanadSt = SanadSt.Editable;

                            //سند حسابداری
                            if (TotalSum != decimal.Zero)
                            {
                                // Customer debit row for the full order total. It is skipped only
                                // when TotalSum is exactly zero, so a negative total still
                                // produces a row with a negative debit.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Debit = TotalSum,
                                    Credit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین
                                await debitSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                                // The customer's tafsil comes from GetTafsilGuid, while the moein
                                // above comes straight from MoeinGuid. The same pair is used
                                // wherever a case posts to the customer's side.
                                await debitSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                                //ساخت بدهی کل فروش
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }
                            //ساخت بدهکار تخفیف
                            if (Discount > decimal.Zero)
                            {
                                // Discount is posted as a debit on the order's discount accounts,
                                // and only when it is strictly positive; a zero or negative
                                // discount adds no row.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                        sanad.NextOrdinal())
                                {
                                    Debit = Discount,
                                    Credit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین پیش فرض تخفیف
                                await debitSell.SetMoeinGuidAsync(DiscountMoeinGuid, token, tranName);

                                //گرفتن تفصیل تخفیف
                                await debitSell.SetTafsilGuidAsync(DiscountTafsilGuid, tranName, token);

                                //ساخت بدهی کل تخفیف
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بستانکار فروش کالا
                            var creditSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Debit = decimal.Zero,
                                Credit = SumKalaKhadamat - TotalBazaryab,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid,
                            };

                            //گرفتن معین
                            await creditSell.SetMoeinGuidAsync(ProductMoeinGuid, token, tranName);

                            //گرفتن تفصیل کالا هل و خدمات
                            await creditSell.SetTafsilGuidAsync(ProductTafsilGuid, tranName, token);

                            //ساخت بستانکار فروش کالا
                            await sanad.AddToListSanadAsync(creditSell, system, token);

                            //ساخت بدهکار کرایه
                            if (Keraye > decimal.Zero)
                            {
                                // Fare row. Like the tax, Avarez and B1 to B4 rows that follow in
                                // this case, it carries its amount in Credit with Debit zero.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                        sanad.NextOrdinal())
                                {
                                    Credit = Keraye,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderFareDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین کرایه
                                //گرفتن معین پیش فرض کرایه
                                if (FareMoeinGuid == null)
                                    FareMoeinGuid = setting?.Sells?.KerayeMoeinGuid ?? Guid.Empty;
                                // When the order has no fare moein, the sell settings'
                                // KerayeMoeinGuid is written back into FareMoeinGuid, so the order
                                // keeps that value after this call. With no settings or no sell
                                // section, Guid.Empty is stored and used.
                                await debitSell.SetMoeinGuidAsync(FareMoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل کرایه
                                await debitSell.SetTafsilGuidAsync(FareTafsilGuid, tranName, token);

                                //ساخت بدهی کرایه
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بدهکار ارزش افزوده
                            if (Tax > decimal.Zero)
                            {
                                // Tax row. TaxMoeinGuid must already hold a value here: this case
                                // applies no settings default, and reading .Value on a null ends
                                // in the catch block.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = Tax,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderTaxDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین ارزش افزوده
                                await debitSell.SetMoeinGuidAsync(TaxMoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل ارزش افزوده
                                await debitSell.SetTafsilGuidAsync(TaxTafsilGuid, tranName, token);

                                //ساخت بدهی ارزش افزوده
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بدهکار آوارز
                            if (Avarez > decimal.Zero)
                            {
                                // Avarez row, posted on the credit side like the tax row above it.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = Avarez,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };
                                //گرفتن معین آوارز
                                if (AvarezMoeinGuid != null)
                                    await debitSell.SetMoeinGuidAsync(AvarezMoeinGuid.Value, token, tranName);

                                // Without an Avarez moein on the order, a fixed default moein from
                                // ParentDefaults.MoeinCoding is used, except for the Sepidar
                                // system, where the row keeps no moein from this method.
                                if (AvarezMoeinGuid == null && system != EnSystem.Sepidar)
                                    await debitSell.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein29843, token,
                                        tranName);

                                //گرفتن تفصیل آوارز
                                await debitSell.SetTafsilGuidAsync(AvarezTafsilGuid, tranName, token);

                                //ساخت بدهی آوارز
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بدهکار B1
                            if (B1 > decimal.Zero)
                            {
                                // Row for B1. It is added only when B1 is positive, and its
                                // description is built with index 1. The moein is set only when
                                // B1MoeinGuid has a value, while the tafsil is set in every case.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = B1,
                                    Debit = decimal.Zero,

                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 1, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین B1
                                if (B1MoeinGuid != null)
                                    await debitSell.SetMoeinGuidAsync(B1MoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل B1
                                await debitSell.SetTafsilGuidAsync(B1TafsilGuid, tranName, token);

                                //ساخت بدهی B1
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بدهکار B2
                            if (B2 > decimal.Zero)
                            {
                                // Row for B2, built the same way as B1 with index 2 and the B2
                                // account Guids.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = B2,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 2, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین B2
                                if (B2MoeinGuid != null)
                                    await debitSell.SetMoeinGuidAsync(B2MoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل B2
                                await debitSell.SetTafsilGuidAsync(B2TafsilGuid, tranName, token);

                                //ساخت بدهی B2
                                await sanad.AddToListSanadAsync(debitSell, system, token);
                            }

                            //ساخت بدهکار B3
                            if (B3 > decimal.Zero)
                            {
                                // Row for B3, built the same way with index 3 and the B3 account
                                // Guids.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = B3,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 3, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین B3
                                if (B3MoeinGuid != null)
                                    await debitSell.SetMoeinGuidAsync(B3MoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل B3
                                await debitSell.SetTafsilGuidAsync(B3TafsilGuid, tranName, token);

                                //ساخت بدهی B3
                                await sanad.AddToListSanadAsync(debitSell, system, token);

                            }

                            //ساخت بدهکار B4
                            if (B4 > decimal.Zero)
                            {
                                // Row for B4, the last optional row of the Sell case, built with
                                // index 4 and the B4 account Guids.
                                var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = B4,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 4, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین B4
                                if (B4MoeinGuid != null)
                                    await debitSell.SetMoeinGuidAsync(B4MoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل B4
                                await debitSell.SetTafsilGuidAsync(B4TafsilGuid, tranName, token);

                                //ساخت بدهی B4
                                await sanad.AddToListSanadAsync(debitSell, system, token);

                            }

                            // Leaves the switch so the ConnectedSanad rows are merged below.
                            break;
                        }
                    //سند حساب داری
                    case Document.SellValueAdded:
                        {

                            // SellValueAdded case: the product accounts are debited with goods,
                            // services and total costs, along with fare, tax and Avarez. The
                            // customer is credited with TotalSum, the discount is credited, and
                            // each of the five cost totals gets its own credit row.
                            line = 200;

                            // First row of this case, added without any amount check, so it
                            // appears even when SumKalaKhadamat + TotalHazine is zero. With
                            // SumKalaKhadamat 1,000 and TotalHazine 120 it debits 1,120.
                            var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = SumKalaKhadamat + TotalHazine,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid,
                            };

                            //گرفتن معین
                            await debitSell.SetMoeinGuidAsync(ProductMoeinGuid, token, tranName);

                            //گرفتن تفصیل
                            await debitSell.SetTafsilGuidAsync(ProductTafsilGuid, tranName, token);

                            // The product row is added before the optional debits, so it always
                            // takes the first ordinal of this case.
                            await sanad.AddToListSanadAsync(debitSell, system, token);

                            // Fare debit, added only for a positive Keraye.
                            if (Keraye > decimal.Zero)
                            {
                                //کرایه
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Keraye,
                                    RowDesc = await OrderDescParser.GetOrderFareDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین کرایه
                                if (FareMoeinGuid == null)
                                    FareMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye;
                                // Falls back to the buy coding's fare debit moein and stores it on
                                // the order before use. If that setting is also null, .Value
                                // throws and the method returns null.
                                await creditHazine.SetMoeinGuidAsync(FareMoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل کرایه
                                await creditHazine.SetTafsilGuidAsync(FareTafsilGuid, tranName, token);

                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // Tax debit, added only for a positive Tax.
                            if (Tax > decimal.Zero)
                            {
                                //ارزش افزوده
                                var taxHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Tax,
                                    RowDesc = await OrderDescParser.GetOrderTaxDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                //گرفتن معین ارزش افزوده
                                if (TaxMoeinGuid == null)
                                    TaxMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
                                // A missing TaxMoeinGuid is filled from the buy coding's tax debit
                                // moein and kept on the order.
                                await taxHazine.SetMoeinGuidAsync(TaxMoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل ارزش افزوده
                                await taxHazine.SetTafsilGuidAsync(TaxTafsilGuid, tranName, token);

                                // Added after the fare row, so when both exist the tax row gets
                                // the next ordinal.
                                await sanad.AddToListSanadAsync(taxHazine, system, token);
                            }

                            // Avarez debit, added only for a positive Avarez.
                            if (Avarez > decimal.Zero)
                            {
                                //آوارض
                                var avarezHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Avarez,
                                    RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین آوارز
                                if (AvarezMoeinGuid == null)
                                    AvarezMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
                                // A missing AvarezMoeinGuid is filled from the buy coding's Avarez
                                // debit moein and kept on the order.
                                await avarezHazine.SetMoeinGuidAsync(AvarezMoeinGuid.Value, token, tranName);

                                //گرفتن تفصیل آوارز
                                await avarezHazine.SetTafsilGuidAsync(AvarezTafsilGuid, tranName, token);

                                // Last of the debit rows in this case; the credit rows follow.
                                await sanad.AddToListSanadAsync(avarezHazine, system, token);
                            }


                            //بستانکار
                            if (TotalSum != decimal.Zero)
                            {
                                // Customer credit for the order total, skipped only when TotalSum
                                // is exactly zero.
                                var creditSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                                {
                                    Credit = TotalSum,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid,
                                };

                                // Uses the order's own moein, with no settings fallback.
                                await creditSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                                //گرفتن تفصیل
                                await creditSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                                // Added before the discount and cost credits, so it precedes them
                                // in ordinal order.
                                await sanad.AddToListSanadAsync(creditSell, system, token);
                            }

                            //تخفیف
                            if (Discount > decimal.Zero)
                            {
                                // The variable is named as a debit, but this row carries Discount
                                // in Credit. It is added only for a positive discount and uses the
                                // order's discount accounts.
                                var debitDiscount = new Sanad_DetBusiness(ContextGuid, system, Guid,
                                    FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Debit = decimal.Zero,
                                    Credit = Discount,
                                    RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین تحفیف پیش فرض
                                await debitDiscount.SetMoeinGuidAsync(DiscountMoeinGuid, token, tranName);

                                //گرفتن تفصیل تخفیف در کد کالا
                                await debitDiscount.SetTafsilGuidAsync(DiscountTafsilGuid, tranName, token);

                                //ساخت تخفیف
                                await sanad.AddToListSanadAsync(debitDiscount, system, token);
                            }

                            // First of five cost credits. TotalHazine1 to TotalHazine5 are checked
                            // one by one, and each positive amount gets its own row, described
                            // with its index 1 to 5.
                            if (TotalHazine1 > decimal.Zero)
                            {
                                // هزینه 1
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = TotalHazine1,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderHazineDescAsync(this, system, 1, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین هزینه
                                if (HazineMoeinGuid1 != null)
                                    await creditHazine.SetMoeinGuidAsync(HazineMoeinGuid1.Value, token, tranName);

                                //گرفتن تفصیل هزینه
                                await creditHazine.SetTafsilGuidAsync(HazineTafsilGuid1, tranName, token);

                                // When HazineMoeinGuid1 is null, the row is added with a tafsil
                                // but no moein from this method.
                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // هزینه 2
                            if (TotalHazine2 > decimal.Zero)
                            {
                                // Cost 2 credit, skipped unless TotalHazine2 is positive.
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Credit = TotalHazine2,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderHazineDescAsync(this, system, 2, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین
                                if (HazineMoeinGuid2 != null)
                                    await creditHazine.SetMoeinGuidAsync(HazineMoeinGuid2.Value, token, tranName);
                                //گرفتن تفصیل
                                await creditHazine.SetTafsilGuidAsync(HazineTafsilGuid2, tranName, token);

                                // As for cost 1, a null HazineMoeinGuid2 leaves the row without a
                                // moein from this method.
                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // هزینه 3
                            if (TotalHazine3 > decimal.Zero)
                            {
                                // Cost 3 credit, skipped unless TotalHazine3 is positive.
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Credit = TotalHazine3,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderHazineDescAsync(this, system, 3, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین
                                if (HazineMoeinGuid3 != null)
                                    await creditHazine.SetMoeinGuidAsync(HazineMoeinGuid3.Value, token, tranName);

                                //گرفتن تفصیل
                                await creditHazine.SetTafsilGuidAsync(HazineTafsilGuid3, tranName, token);

                                // Added after the cost 2 row when both are present.
                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // هزینه 4
                            if (TotalHazine4 > decimal.Zero)
                            {
                                // Cost 4 credit, skipped unless TotalHazine4 is positive.
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Credit = TotalHazine4,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderHazineDescAsync(this, system, 4, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین
                                if (HazineMoeinGuid4 != null)
                                    await creditHazine.SetMoeinGuidAsync(HazineMoeinGuid4.Value, token, tranName);

                                //گرفتن تفصیل
                                await creditHazine.SetTafsilGuidAsync(HazineTafsilGuid4, tranName, token);

                                // Added after any cost 3 row, keeping the 1 to 5 order of the cost
                                // rows.
                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // هزینه 5
                            if (TotalHazine5 > decimal.Zero)
                            {
                                // Cost 5 credit, the last optional row of this case.
                                var creditHazine = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Credit = TotalHazine5,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderHazineDescAsync(this, system, 5, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                //گرفتن معین
                                if (HazineMoeinGuid5 != null)
                                    await creditHazine.SetMoeinGuidAsync(HazineMoeinGuid5.Value, token, tranName);

                                //گرفتن تفصیل
                                await creditHazine.SetTafsilGuidAsync(HazineTafsilGuid5, tranName, token);

                                // The moein is applied only when HazineMoeinGuid5 has a value; the
                                // row is added either way.
                                await sanad.AddToListSanadAsync(creditHazine, system, token);
                            }

                            // Leaves the switch with the SellValueAdded rows in place.
                            break;
                        }
                    //سند حساب داری
                    case Document.SellValueHazine:
                        {
                            // SellValueHazine case: the customer is debited with TotalSum, the
                            // discount is debited, and products, tax, Avarez and fare are
                            // credited. Where the order has no account of its own, the fallback
                            // accounts come from the back-buy coding.
                            line = 300;
                            // Customer debit added with no amount check, so a zero TotalSum still
                            // yields a zero row here, unlike in the Sell case.
                            var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = TotalSum,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid,
                            };

                            // The customer's moein comes from the order, with no fallback.
                            await debitSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                            //گرفتن تفصیل
                            await debitSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                            // First row of this case, so it takes the first ordinal this case
                            // assigns.
                            await sanad.AddToListSanadAsync(debitSell, system, token);


                            // Discount row, added only for a positive discount.
                            if (Discount > decimal.Zero)
                            {
                                // The variable is named as a credit, but the amount goes to Debit.
                                // Its accounts come from the back-buy coding rather than the
                                // order's DiscountMoeinGuid and DiscountTafsilGuid.
                                var creditDiscount = new Sanad_DetBusiness(ContextGuid, system, Guid,
                                    FactorType,
                                    sanad.NextOrdinal())
                                {

                                    Debit = Discount,
                                    Credit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // Read straight from settings; a null CodeSetting or BackBuyCoding
                                // throws here and the method returns null.
                                await creditDiscount.SetMoeinGuidAsync(setting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount, token, tranName);

                                // The tafsil comes from the same back-buy discount settings as the
                                // moein above.
                                await creditDiscount.SetTafsilGuidAsync(setting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount, tranName, token);

                                // Added before the product credit, so it takes the ordinal right
                                // after the customer row.
                                await sanad.AddToListSanadAsync(creditDiscount, system, token);
                            }

                            // Product credit for SumKala alone, added with no amount check.
                            // Services and costs are not part of this amount, unlike the product
                            // rows of other cases.
                            var creditProduct = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = SumKala,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // Moein and tafsil both come from the back-buy coding's product credit
                            // settings, not from ProductMoeinGuid.
                            await creditProduct.SetMoeinGuidAsync(setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product, token, tranName);
                            // The tafsil is taken from the same settings section as the moein
                            // above.
                            await creditProduct.SetTafsilGuidAsync(setting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product, tranName, token);

                            // Always added, so even an order with SumKala zero carries this row.
                            await sanad.AddToListSanadAsync(creditProduct, system, token);

                            // Tax credit, added only for a positive Tax.
                            if (Tax > decimal.Zero)
                            {
                                //ارزش افزوده
                                var creditTax = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = Tax,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderTaxDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // A missing TaxMoeinGuid is filled from the back-buy coding's tax
                                // credit moein and kept on the order.
                                if (TaxMoeinGuid == null)
                                    TaxMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
                                // .Value throws if the settings value is also null, which ends in
                                // a null result.
                                await creditTax.SetMoeinGuidAsync(TaxMoeinGuid.Value, token, tranName);

                                // The tafsil comes from the order with no settings fallback.
                                await creditTax.SetTafsilGuidAsync(TaxTafsilGuid, tranName, token);

                                // Added after the product row.
                                await sanad.AddToListSanadAsync(creditTax, system, token);
                            }

                            // Avarez credit, added only for a positive Avarez.
                            if (Avarez > decimal.Zero)
                            {
                                //آوارز
                                var creditAvarez = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = Avarez,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // A missing AvarezMoeinGuid is filled from the back-buy coding's
                                // Avarez credit moein and kept on the order.
                                if (AvarezMoeinGuid == null)
                                    AvarezMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
                                // Uses the value just resolved; both sources null means an
                                // exception and a null result.
                                await creditAvarez.SetMoeinGuidAsync(AvarezMoeinGuid.Value, token, tranName);

                                // The tafsil is taken from the order alone.
                                await creditAvarez.SetTafsilGuidAsync(AvarezTafsilGuid, tranName, token);

                                // Added after the tax row when both exist.
                                await sanad.AddToListSanadAsync(creditAvarez, system, token);
                            }

                            // Fare credit, added only for a positive Keraye.
                            if (Keraye > decimal.Zero)
                            {
                                //کرایه
                                var creditKeraye = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = Keraye,
                                    Debit = decimal.Zero,
                                    RowDesc = await OrderDescParser.GetOrderFareDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // A missing FareMoeinGuid is filled from the back-buy coding's
                                // fare credit moein and kept on the order.
                                if (FareMoeinGuid == null)
                                    FareMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
                                // Applies the resolved fare moein, whether it came from the order
                                // or from the settings.
                                await creditKeraye.SetMoeinGuidAsync(FareMoeinGuid.Value, token, tranName);

                                // The fare tafsil comes from the order.
                                await creditKeraye.SetTafsilGuidAsync(FareTafsilGuid, tranName, token);

                                // Last row of this case.
                                await sanad.AddToListSanadAsync(creditKeraye, system, token);
                            }

                            // Leaves the switch with the SellValueHazine rows in place.
                            break;
                        }
                    //برگشت از فروش
                    case Document.ReceiveSell:
                        {
                            // ReceiveSell case: the debit rows come first, for products, tax,
                            // Avarez, fare and B1 to B4. They are followed by the customer credit
                            // and the discount credit.
                            line = 400;

                            // Product debit net of TotalBazaryab, added with no amount check. With
                            // SumKalaKhadamat 1,000 and TotalBazaryab 100 it debits 900.
                            var row = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = SumKalaKhadamat - TotalBazaryab,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };
                            // The moein comes from the back-sell coding's product debit settings,
                            // not from ProductMoeinGuid.
                            await row.SetMoeinGuidAsync(setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product, token, tranName);
                            // The tafsil comes from the same back-sell product debit settings.
                            await row.SetTafsilGuidAsync(setting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product, tranName, token);
                            // First row of this case.
                            await sanad.AddToListSanadAsync(row, system, token);

                            // Tax debit, added only for a positive Tax.
                            if (Tax > decimal.Zero)
                            {
                                // Debit-side tax row, built the same way as the tax rows of the
                                // other cases.
                                var debitArzesh = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Tax,
                                    RowDesc = await OrderDescParser.GetOrderTaxDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // A missing TaxMoeinGuid is filled from the back-sell coding's tax
                                // debit moein and kept on the order.
                                if (TaxMoeinGuid == null)
                                    TaxMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
                                // Throws, and so ends in a null result, when both the order and
                                // the settings lack a tax moein.
                                await debitArzesh.SetMoeinGuidAsync(TaxMoeinGuid.Value, token, tranName);

                                // The tax tafsil comes from the order.
                                await debitArzesh.SetTafsilGuidAsync(TaxTafsilGuid, tranName, token);

                                // Added right after the product debit when present.
                                await sanad.AddToListSanadAsync(debitArzesh, system, token);
                            }

                            // Avarez debit, added only for a positive Avarez.
                            if (Avarez > decimal.Zero)
                            {
                                // Debit-side Avarez row.
                                var debitAvarez = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Avarez,
                                    RowDesc = await OrderDescParser.GetOrderAvarezDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // A missing AvarezMoeinGuid is filled from the back-sell coding's
                                // Avarez debit moein and kept on the order.
                                if (AvarezMoeinGuid == null)
                                    AvarezMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
                                // Applies whichever Avarez moein was resolved above.
                                await debitAvarez.SetMoeinGuidAsync(AvarezMoeinGuid.Value, token, tranName);

                                // The Avarez tafsil comes from the order.
                                await debitAvarez.SetTafsilGuidAsync(AvarezTafsilGuid, tranName, token);

                                // Added after the tax row when both exist.
                                await sanad.AddToListSanadAsync(debitAvarez, system, token);
                            }

                            // Fare debit, added only for a positive Keraye.
                            if (Keraye > decimal.Zero)
                            {
                                // Debit-side fare row.
                                var debitKeraye = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = Keraye,
                                    RowDesc = await OrderDescParser.GetOrderFareDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // Unlike the tax and Avarez rows, there is no settings fallback
                                // here; without FareMoeinGuid the row gets no moein from this
                                // method.
                                if (FareMoeinGuid != null)
                                    await debitKeraye.SetMoeinGuidAsync(FareMoeinGuid.Value, token, tranName);

                                // The fare tafsil is set whether or not a moein was set.
                                await debitKeraye.SetTafsilGuidAsync(FareTafsilGuid, tranName, token);

                                // Added after the tax and Avarez rows.
                                await sanad.AddToListSanadAsync(debitKeraye, system, token);
                            }

                            // B1 debit, added only for a positive B1, mirroring the Sell case's B1
                            // row on the opposite side.
                            if (B1 > decimal.Zero)
                            {
                                // Its description is built with index 1.
                                var debitVisitor = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = B1,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 1, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // The moein is set only when B1MoeinGuid has a value.
                                if (B1MoeinGuid != null)
                                    await debitVisitor.SetMoeinGuidAsync(B1MoeinGuid.Value, token, tranName);

                                // The tafsil is set regardless of the moein.
                                await debitVisitor.SetTafsilGuidAsync(B1TafsilGuid, tranName, token);

                                // Added after the fare row.
                                await sanad.AddToListSanadAsync(debitVisitor, system, token);
                            }

                            // B2 debit, added only for a positive B2.
                            if (B2 > decimal.Zero)
                            {
                                // Its description is built with index 2.
                                var debitVisitor = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = B2,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 2, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // The moein is set only when B2MoeinGuid has a value.
                                if (B2MoeinGuid != null)
                                    await debitVisitor.SetMoeinGuidAsync(B2MoeinGuid.Value, token, tranName);

                                // The B2 tafsil is set in every case.
                                await debitVisitor.SetTafsilGuidAsync(B2TafsilGuid, tranName, token);

                                // Added after the B1 row.
                                await sanad.AddToListSanadAsync(debitVisitor, system, token);
                            }

                            // B3 debit, added only for a positive B3.
                            if (B3 > decimal.Zero)
                            {
                                // Its description is built with index 3.
                                var debitVisitor = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = B3,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 3, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // The moein is set only when B3MoeinGuid has a value.
                                if (B3MoeinGuid != null)
                                    await debitVisitor.SetMoeinGuidAsync(B3MoeinGuid.Value, token, tranName);

                                // The B3 tafsil is set in every case.
                                await debitVisitor.SetTafsilGuidAsync(B3TafsilGuid, tranName, token);

                                // Added after the B2 row.
                                await sanad.AddToListSanadAsync(debitVisitor, system, token);
                            }

                            // B4 debit, added only for a positive B4.
                            if (B4 > decimal.Zero)
                            {
                                // Its description is built with index 4.
                                var debitVisitor = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Credit = decimal.Zero,
                                    Debit = B4,
                                    RowDesc = await OrderDescParser.GetOrderVisitorDescAsync(this, system, 4, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // The moein is set only when B4MoeinGuid has a value.
                                if (B4MoeinGuid != null)
                                    await debitVisitor.SetMoeinGuidAsync(B4MoeinGuid.Value, token, tranName);

                                // The B4 tafsil is set in every case.
                                await debitVisitor.SetTafsilGuidAsync(B4TafsilGuid, tranName, token);

                                // Last of the debit rows in this case.
                                await sanad.AddToListSanadAsync(debitVisitor, system, token);
                            }

                            // Customer credit for TotalSum, added with no amount check, after all
                            // the debit rows.
                            var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = TotalSum,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // The customer moein comes from the order.
                            await credit.SetMoeinGuidAsync(MoeinGuid, token, tranName);
                            // The customer tafsil comes from GetTafsilGuid, as on every customer
                            // row.
                            await credit.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);
                            // Added after the B1 to B4 rows, so it follows all the debits in
                            // ordinal order.
                            await sanad.AddToListSanadAsync(credit, system, token);

                            // Discount credit, added only for a positive discount.
                            if (Discount > decimal.Zero)
                            {
                                // Credit-side discount row.
                                var creditDiscount = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                    sanad.NextOrdinal())
                                {
                                    Debit = decimal.Zero,
                                    Credit = Discount,
                                    RowDesc = await OrderDescParser.GetOrderDiscountDescAsync(this, system, ContextGuid, tranName, token),
                                    DecimalGuid = Guid.Empty,
                                    Guid = Guid.NewGuid(),
                                    Qt = decimal.Zero,
                                    MasterGuid = sanad.Guid
                                };

                                // The moein comes from the back-sell coding's discount credit
                                // settings, not from DiscountMoeinGuid.
                                await creditDiscount.SetMoeinGuidAsync(setting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount, token, tranName);
                                // The tafsil comes from the same back-sell discount credit
                                // settings.
                                await creditDiscount.SetTafsilGuidAsync(setting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount, tranName, token);

                                // Last row of this case.
                                await sanad.AddToListSanadAsync(creditDiscount, system, token);
                            }

                            // Leaves the switch with the ReceiveSell rows in place.
                            break;
                        }

                    //فروش خدمات

                    case Document.ReceiveSellHazine:
                        {
                            // ReceiveSellHazine case: exactly two rows with the same amount, a
                            // customer debit and a product credit.
                            line = 500;
                            // The variable is named as a credit, but this row debits the customer
                            // with SumKalaKhadamat. It is added even when that amount is zero.
                            var creditSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = SumKalaKhadamat,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // Customer moein from the order.
                            await creditSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                            // Customer tafsil from GetTafsilGuid.
                            await creditSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                            // First row, added before the matching product row.
                            await sanad.AddToListSanadAsync(creditSell, system, token);

                            // Product credit for the same SumKalaKhadamat. With 500 on the debit
                            // row above, this row credits 500.
                            var debitproduct = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = SumKalaKhadamat,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            //گرفتن معین
                            await debitproduct.SetMoeinGuidAsync(ProductMoeinGuid, token, tranName);

                            //گرفتن تفصیل
                            await debitproduct.SetTafsilGuidAsync(ProductTafsilGuid, tranName, token);

                            // Second and last row of this case.
                            await sanad.AddToListSanadAsync(debitproduct, system, token);
                            // Leaves the switch with the two ReceiveSellHazine rows in place.
                            break;
                        }
                    //برگشت فروش
                    case Document.ReceiveSellKhadamat:
                        {
                            // ReceiveSellKhadamat case: two rows with the same amount, debiting
                            // products and crediting the customer, the reverse of
                            // SendSellKhadamat.
                            line = 600;

                            // Product debit for SumKalaKhadamat, added with no amount check.
                            var row = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType, sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = SumKalaKhadamat,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // The moein comes from the order's product accounts.
                            await row.SetMoeinGuidAsync(ProductMoeinGuid, token, tranName);
                            // The tafsil comes from the order's product accounts.
                            await row.SetTafsilGuidAsync(ProductTafsilGuid, tranName, token);
                            // First row of this case.
                            await sanad.AddToListSanadAsync(row, system, token);

                            //بستانکار
                            var creditSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = SumKalaKhadamat,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // The customer moein comes from the order, and the tafsil from
                            // GetTafsilGuid just below.
                            await creditSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);
                            //گرفتن تفصیل
                            await creditSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                            // Second and last row of this case.
                            await sanad.AddToListSanadAsync(creditSell, system, token);
                            // Leaves the switch with the two ReceiveSellKhadamat rows in place.
                            break;
                        }

                    // SendSellKhadamat case: a customer debit and a product credit, both for
                    // SumKalaKhadamat.
                    case Document.SendSellKhadamat:
                        {
                            // Progress marker for this case.
                            line = 700;
                            // Customer debit added with no amount check.
                            var debitSell = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = decimal.Zero,
                                Debit = SumKalaKhadamat,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            // Customer moein from the order.
                            await debitSell.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                            // Customer tafsil from GetTafsilGuid.
                            await debitSell.SetTafsilGuidAsync(GetTafsilGuid(), tranName, token);

                            // First row of this case.
                            await sanad.AddToListSanadAsync(debitSell, system, token);

                            // Product credit matching the debit above.
                            var creditProduct = new Sanad_DetBusiness(ContextGuid, system, Guid, FactorType,
                                sanad.NextOrdinal())
                            {
                                Credit = SumKalaKhadamat,
                                Debit = decimal.Zero,
                                RowDesc = await OrderDescParser.GetOrderDescAsync(this, setting, system, ContextGuid, tranName, token),
                                DecimalGuid = Guid.Empty,
                                Guid = Guid.NewGuid(),
                                Qt = decimal.Zero,
                                MasterGuid = sanad.Guid
                            };

                            //گرفتن معین
                            await creditProduct.SetMoeinGuidAsync(ProductMoeinGuid, token, tranName);

                            //گرفتن تفصیل
                            await creditProduct.SetTafsilGuidAsync(ProductTafsilGuid, tranName, token);

                            // Second and last row of this case.
                            await sanad.AddToListSanadAsync(creditProduct, system, token);
                            // Leaves the switch with the two SendSellKhadamat rows in place.
                            break;
                        }

                    // These document types add no rows, but the method still continues: the
                    // ConnectedSanad rows are merged and the bare header is returned.
                    case Document.ReceiveOrderStore:
                    case Document.ReceiveOrderStoreDraft:
                    case Document.SendOrder:
                    case Document.SenweldaRamani:
                    case Document.TransferDraft:
                        break;
                    // Any other FactorType throws here. The catch block turns this into a log
                    // entry marked Line_5 and a null result.
                    default:
                        throw new NotImplementedException($"Factor type({FactorType})");
                }

                // Runs only when the order's own list exists and holds at least one row; a null or
                // empty list skips both the stamping and the merge.
                if (ListSanad_Det?.Any() == true)
                {
                    // Stamps every row in the order's list with this order as its source.
                    foreach (var sanadDeta in ListSanad_Det)
                    {
                        // Stores the order's document type on the row.
                        sanadDeta.AsType = FactorType;
                        // Stores the order's own Guid on the row, next to the type set above.
                        sanadDeta.AsGuid = Guid;
                    }
                    // Appends the rows held by ConnectedSanad, passing them as a new list built by
                    // ToList and a true flag. These rows come after every row made in the switch,
                    // and the await finishes before the voucher is returned.
                    await sanad.AddRangeToListSanadAsync(ConnectedSanad.ListSanad_Det.ToList(), system,
                        true,
                        token);
                }
            }
            catch (Exception ex)
            {
                // The log records the exception, the last progress marker and the whole order
                // serialized as JSON, so the failing case and the inputs can be rebuilt from the
                // log alone.
                Log.Error(ex, $"#Line_{line}\r\n" + "OrderJsonData:" + this.ToStringJson(true));
                // A voucher that failed partway is dropped rather than returned half-built.
                sanad = null;
            }
            // The finished voucher, or null after any failure.
            return sanad;
        }

        #endregion
    }
}
