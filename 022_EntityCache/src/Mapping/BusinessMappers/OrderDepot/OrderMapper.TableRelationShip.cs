/*
 * Converts orders between the cache-side business models (OrderBusiness, OrderReportBusiness) and
 * the web models (WebOrder, WebOrderReport). It covers five directions, and each direction has a
 * single-item and a list method. The full-order MapAsync methods copy scalar fields and fetch
 * derived values such as Id2, dates, tafsil, sanad number and linked files through getters and
 * setters that take EnSystem.EntityCache. They then hand line items, sanad details, reception and
 * payment to OrderDetMapper, SanadDetMapper, ReceptionMapper and PardakhtMapper. Each list method
 * passes its elements back to this mapper through MapperUtilities. The report methods only copy
 * fields and return an already completed task.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Fund;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    /// <summary>
    /// Implements all five IItemAsyncMapper pairings in one class. It declares no instance fields,
    /// so one object can serve every mapping direction and concurrent callers share no per-call
    /// state.
    /// </summary>
    public class OrderMapper : IItemAsyncMapper<OrderBusiness, WebOrder>,
                               IItemAsyncMapper<OrderBusiness, OrderBusiness>,
                               IItemAsyncMapper<WebOrder, OrderBusiness>,
                               IItemAsyncMapper<WebOrderReport, OrderReportBusiness>,
                               IItemAsyncMapper<OrderReportBusiness, WebOrderReport>
    {
        /// <summary>
        /// Shared mapper that callers use instead of constructing their own. The setter is private,
        /// so only this class can replace it.
        /// </summary>
        public static OrderMapper Instance { get; private set; } = new OrderMapper();

        /// <summary>
        /// Business to web: builds the WebOrder that is sent outward. Values the business object
        /// derives, such as Id2, Date, TafsilGuid, IsTemp, SanadNo and LinkedFiles, are read
        /// through its getters, and the async ones receive tranName and token. Detail lines,
        /// connected sanad rows, reception, payment and linked sanads are mapped by their own
        /// mappers into fresh web objects. Customer identifiers and the tax bill type are filled
        /// last from customer info and local settings.
        /// </summary>
        public async Task<WebOrder> MapAsync(string contextGuid, OrderBusiness source, WebOrder destination = null, string tranName = "", CancellationToken token = default)
        {
            // Progress marker. Each group of assignments sets a new label, and the catch block
            // writes the last one into the error log, so a failure can be traced to its group. The
            // values are labels, not positions in the file.
            int line = 0;
            try
            {
                // A null source always yields null, whatever destination was passed in.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // When the caller passes an existing WebOrder it is filled in place, and any field
                // this method does not assign keeps its previous value.
                if (destination == null)
                    destination = new WebOrder();

                line = 3;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                line = 4;
                destination.UserAccGuid = source.UserAccGuid;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                line = 5;
                destination.MoeinGuid = source.MoeinGuid;
                // Id2 is not a plain copy: it is resolved asynchronously by the source under the
                // given transaction name and cancellation token.
                destination.Id2 = await source.GetId2Async(EnSystem.EntityCache, tranName, token);
                destination.B1MoeinGuid = source.B1MoeinGuid;
                line = 6;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                line = 7;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                line = 8;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                line = 9;
                destination.AghsatGuid = source.AghsatGuid;
                destination.AndroidIme = source.AndroidIme;
                line = 10;
                destination.AndroidImeLong = source.AndroidImeLong;
                destination.Avarez = source.Avarez;
                destination.BarnameNo = source.BarnameNo;
                line = 11;
                destination.BazaryabFullName = source.BazaryabFullName;
                destination.CpuSerial = source.CpuSerial;
                line = 12;
                // Date comes from GetDate() and DateUtc is first derived from it with
                // ToUniversalTime. The method later assigns source.DateUtc to DateUtc, so the
                // returned object carries the source's stored UTC value, not this derived one.
                destination.Date = source.GetDate();
                destination.DateSabt = source.DateSabt;
                destination.DateUtc = destination.Date.ToUniversalTime();
                destination.Description = source.Description;
                line = 13;
                destination.Discount = source.Discount;
                destination.FactorType = source.FactorType;
                destination.DailyFactorNo = source.DailyFactorNo;
                line = 14;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                line = 15;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                line = 16;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                line = 17;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                destination.HddSerial = source.HddSerial;
                // TafsilGuid is read through GetTafsilGuid() on the business object, not a plain
                // property.
                destination.TafsilGuid = source.GetTafsilGuid();
                line = 18;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                line = 19;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                line = 20;
                destination.PriceType = source.PriceType;
                destination.PrintCount = source.PrintCount;
                destination.PrintDate = source.PrintDate;
                line = 21;
                destination.ReceptionId = source.ReceptionId;
                destination.HostRefrenced = source.HostRefrenced;
                line = 22;
                // The sanad number is fetched asynchronously from the source here. The
                // business-to-business map below copies the SanadNo property directly instead.
                destination.SanadNo = await source.GetSanadNumberAsync(tranName: tranName, token: token);
                destination.SanadSt = source.SanadSt;
                destination.TasvieDay = source.TasvieDay;
                line = 23;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                line = 24;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                // IsTemp comes from the business object's GetIsTemp() accessor.
                destination.IsTemp = source.GetIsTemp();
                destination.CustName = source.CustName;
                line = 25;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                destination.CustAddress = source.CustAddress;
                line = 26;
                destination.CustZipCode = source.CustZipCode;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                line = 27;
                destination.TotalDiscount = source.TotalDiscount;
                destination.TotalHazine = source.TotalHazine;
                destination.TotalHazine1 = source.TotalHazine1;
                line = 28;
                destination.TotalHazine2 = source.TotalHazine2;
                destination.TotalHazine3 = source.TotalHazine3;
                destination.TotalHazine4 = source.TotalHazine4;
                line = 29;
                destination.TotalHazine5 = source.TotalHazine5;
                // The web side gets one combined items total. For example, SumKala 1200 and
                // SumKalaKhadamat 300 give AghlamSum 1500.
                destination.AghlamSum = source.SumKala + source.SumKalaKhadamat;
                destination.SellerFactorNo = source.SellerFactorNo;
                destination.ChangeStatus = source.ChangeStatus;
                destination.TransferDate = source.TransferDate;
                destination.ProductMoeinGuid = source.ProductMoeinGuid;
                destination.ProductTafsilGuid = source.ProductTafsilGuid;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                destination.AttachmentNo = source.AttachmentNo;
                destination.StatusId = source.StatusId;
                destination.Tax = source.Tax;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                line = 30;
                // Linked files are loaded through the source for the EntityCache system, with the
                // cancellation token.
                destination.LinkedFiles = await source.GetLinkedFilesAsync(EnSystem.EntityCache, token);
                line = 31;
                // Detail lines are mapped only when the source has a list. When ListKala is null,
                // destination.ListKala is left as it was, which is the default for a new WebOrder
                // or the old value for a reused one. Tax units are loaded from local settings per
                // call and given to OrderDetMapper.GetInstance, and the lines are mapped into a
                // new list.
                if (source.ListKala != null)
                {
                    var master = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    destination.ListKala = await OrderDetMapper.GetInstance(master).MapListAsync(contextGuid, source.ListKala, new List<WebOrderDetail>(), tranName, token);
                }
                line = 33;
                // The connected sanad is fetched without awaiting. Its detail rows are mapped only
                // when the sanad exists and has at least one row; otherwise ListSanad is not
                // assigned.
                var sanadGuidable = source.GetConnectedSanad(EnSystem.EntityCache);
                if (sanadGuidable?.ListSanad_Det?.Any() == true)
                {
                    destination.ListSanad = await Sanad.SanadDetMapper.Instance.MapListAsync(contextGuid, sanadGuidable.ListSanad_Det, new List<WebSanad_Det>(), tranName, token);
                }
                line = 34;
                // The reception getter is awaited once for the null check and again to get the
                // object to map. The result is mapped into a new WebReception, so a missing
                // reception leaves Reception unassigned.
                if (await source.GetReceptionAsync(EnSystem.EntityCache, tranName, token: token) != null)
                    destination.Reception = await ReceptionMapper.Instance.MapAsync(contextGuid, await source.GetReceptionAsync(EnSystem.EntityCache, tranName, token: token), new WebReception(), tranName, token);
                line = 35;
                // Payment follows the same pattern as reception. Note that GetPardakhtAsync takes
                // token before tranName, the reverse of GetReceptionAsync.
                if (await source.GetPardakhtAsync(EnSystem.EntityCache, token, tranName) != null)
                    destination.Pardakht = await PardakhtMapper.Instance.MapAsync(contextGuid, await source.GetPardakhtAsync(EnSystem.EntityCache, token, tranName), new WebPardakht(), tranName, token);
                line = 36;
                // Linked sanad relationships are mapped into a new WebTableRelationShip without a
                // null check, and whatever TableRelationShipMapper returns is stored.
                destination.LinkedSanads = await TableRelationShipMapper.Instance.MapAsync(contextGuid,
                                                                                           await source.GetLinkedSanadAsync(EnSystem.EntityCache, token, tranName),
                                                                                           new WebTableRelationShip(),
                                                                                           tranName,
                                                                                           token);
                destination.MetaData = source.MetaData;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;
                // Customer info and local settings are loaded here. Settings are loaded even when
                // no customer is found, because the tax bill type choice below reads them in
                // either case.
                var cus = await source.GetCusInfoAsync(EnSystem.EntityCache, token, tranName);

                var sett = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);
                // Only when customer info exists are the national code, economic number and
                // customer type taken from the full customer record. The customer's Zip then
                // replaces the CustZipCode copied earlier, and the seller's economic number comes
                // from the company settings.
                if (cus != null)
                {
                    destination.CustomerNationalCode = cus.FullCustomer.CodeMeli;
                    destination.CustomerEconomicNumber = cus.FullCustomer.EghtesadiNo;
                    destination.SellerEconomicNumber = sett.CompanyInfo.CompanyMeli;
                    destination.CustomerType = cus.FullCustomer.CustType;
                    destination.CustZipCode = cus.FullCustomer.Zip;
                }

                // Tax bill type rule: a missing type (no MetaData, no Tax or a null type) or
                // Original falls back to the settings default. Any other value is kept from the
                // source. For example, a source marked Original gets sett.TaxService.TaxBillType,
                // while a non-Original source type is passed through unchanged.
                if (source?.MetaData?.Tax?.TaxBillType == null || source?.MetaData?.Tax?.TaxBillType == EnTaxBillType.Original)
                {
                    destination.TaxBillType = sett.TaxService.TaxBillType;
                }
                else
                {
                    destination.TaxBillType = source.MetaData.Tax.TaxBillType;
                }

                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                // Template and ContractUniqueId come from the tax metadata and become null when
                // MetaData or Tax is missing.
                destination.Template = source?.MetaData?.Tax?.Template;
                destination.ContractUniqueId = source?.MetaData?.Tax?.ContractUniqueId;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // The error is logged with the progress marker and then rethrown with throw;,
                // which keeps the original stack trace for the caller.
                Log.Error(ex, $"Line:{line}//Map(OrderBusiness source, WebOrder destination,string tranName)");
                throw;
            }

            return destination;
        }
        /// <summary>
        /// List form of the business-to-web map. MapperUtilities receives this mapper and the
        /// destination list and maps each OrderBusiness through the single-item method above.
        /// </summary>
        public Task<List<WebOrder>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<OrderBusiness> source, System.Collections.Generic.List<WebOrder> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business to business: builds a copy of an OrderBusiness bound to contextGuid. State that
        /// the business object guards is written through its setter methods (SetId2,
        /// SetAfterAccount, SetDateAsync, SetTafsilGuid, SetIsTempAsync, SetLinkCount,
        /// SetLinkedFilesAsync) instead of plain properties. Detail lines are rebuilt through the
        /// detail factory and mapper, and sanad rows are recreated with ordinals taken from the
        /// destination.
        /// </summary>
        public async Task<OrderBusiness> MapAsync(string contextGuid, OrderBusiness source, OrderBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            int line = 0;
            try
            {
                // A null source returns null, and any destination passed in is discarded.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A new destination is created for the caller's context. A passed destination is
                // filled in place.
                if (destination == null)
                    destination = new OrderBusiness(contextGuid);

                line = 3;
                destination.FactorType = source.FactorType;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                line = 4;
                destination.Source = source.Source;
                line = 5;
                // WooOrder is always replaced with a new empty instance, so nothing from the
                // source's WooOrder or a reused destination's WooOrder is carried over.
                destination.WooOrder = new WooOrder();
                line = 6;
                destination.UserAccGuid = source.UserAccGuid;
                line = 7;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                line = 8;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                line = 9;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                line = 10;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                line = 11;
                destination.MoeinGuid = source.MoeinGuid;
                line = 12;
                // Id2 goes through SetId2, with the value resolved asynchronously by the source.
                destination.SetId2(await source.GetId2Async(EnSystem.EntityCache, tranName, token));
                line = 13;
                destination.B1MoeinGuid = source.B1MoeinGuid;
                line = 14;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                line = 15;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                line = 16;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                line = 17;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                line = 18;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                line = 19;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                line = 20;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;
                line = 21;
                destination.Guid = source.Guid;
                line = 22;
                destination.Modified = source.Modified;
                line = 23;
                // The after-account value is read from the source asynchronously and stored
                // through the destination's setter. The before-account value is handled the same
                // way below.
                destination.SetAfterAccount(await source.GetAfterAccountAsync(EnSystem.EntityCache, token, tranName));
                line = 24;
                destination.AghsatGuid = source.AghsatGuid;
                line = 25;
                destination.AndroidIme = source.AndroidIme;
                line = 26;
                destination.AndroidImeLong = source.AndroidImeLong;
                line = 27;
                destination.TransferDate = source.TransferDate;
                line = 28;
                destination.BarnameNo = source.BarnameNo;
                line = 29;
                destination.BazaryabFullName = source.BazaryabFullName;
                line = 30;
                destination.SetBeforeAccount(await source.GetBeforeAccountAsync(EnSystem.EntityCache, token, tranName));
                line = 31;
                destination.CpuSerial = source.CpuSerial;
                line = 32;
                // The date is stored through SetDateAsync with the EntityCache system, token and
                // transaction name, so it has to be awaited before the following steps run.
                await destination.SetDateAsync(source.GetDate(), EnSystem.EntityCache, token, tranName);
                line = 33;
                destination.DateSabt = source.DateSabt;
                line = 34;
                destination.Description = source.Description;
                line = 35;
                destination.Discount = source.Discount;
                line = 37;
                destination.DailyFactorNo = source.DailyFactorNo;
                line = 38;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                line = 39;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                line = 40;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                line = 41;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                line = 42;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                line = 43;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                line = 44;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                line = 45;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                line = 46;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                line = 47;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                line = 480;
                destination.HddSerial = source.HddSerial;
                line = 481;
                // SetTafsilGuid is awaited with only the transaction name given; the token is not
                // passed to it.
                await destination.SetTafsilGuid(source.GetTafsilGuid(), EnSystem.EntityCache, tranName: tranName);
                line = 50;
                destination.Ip = source.Ip;
                line = 51;
                destination.Keraye = source.Keraye;
                line = 52;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                line = 53;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                line = 55;
                destination.PriceType = source.PriceType;
                line = 57;
                destination.PrintCount = source.PrintCount;
                line = 58;
                destination.PrintDate = source.PrintDate;
                destination.SellerFactorNo = source.SellerFactorNo;
                line = 60;
                destination.ReceptionId = source.ReceptionId;
                line = 61;
                destination.HostRefrenced = source.HostRefrenced;
                line = 62;
                // SanadNo is copied as a stored value here, not re-fetched as in the
                // business-to-web map.
                destination.SanadNo = source.SanadNo;
                line = 63;
                destination.SanadSt = source.SanadSt;
                destination.TasvieDay = source.TasvieDay;
                line = 65;
                destination.DeliveryDate = source.DeliveryDate;
                line = 66;
                destination.DeliveryId = source.DeliveryId;
                line = 67;
                destination.DeliveryMessage = source.DeliveryMessage;
                line = 68;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                line = 70;
                // Temporary status is set through the async setter, using the value the source
                // reports from GetIsTemp().
                await destination.SetIsTempAsync(EnSystem.EntityCache, source.GetIsTemp(), token, tranName);
                line = 71;
                destination.CustName = source.CustName;
                line = 72;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                line = 74;
                destination.CustAddress = source.CustAddress;
                line = 75;
                destination.CustZipCode = source.CustZipCode;
                line = 76;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                line = 78;
                destination.ChangeStatus = source.ChangeStatus;
                line = 82;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                line = 84;
                // The link count and linked files are read from the source and set through the
                // destination's setters. The linked-files setter is awaited before the next
                // assignments.
                destination.SetLinkCount(await source.GetLinkCountAsync(EnSystem.EntityCache, token));
                destination.AttachmentNo = source.AttachmentNo;
                await destination.SetLinkedFilesAsync(await source.GetLinkedFilesAsync(EnSystem.EntityCache, token), EnSystem.EntityCache, token);
                destination.SendToServerStatus = source.SendToServerStatus;
                destination.StatusId = source.StatusId;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                line = 90;
                // The copy is bound to the caller's context, even when a destination created under
                // another context was passed in.
                destination.ContextGuid = contextGuid;
                // Goods and service lists are emptied first, so a reused destination ends up
                // holding only the lines added below.
                destination.ClearListKala();
                destination.ClearListService();

                line = 92;
                // Tax units are loaded once and shared by every line mapping. A null ListKala is
                // treated as empty, which leaves the destination with no lines after the clear.
                var master = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                foreach (var item in source.ListKala ?? new List<OrderDetailBusiness>())
                {
                    // Each line starts as a detail created by the factory for this destination. It
                    // is filled by the detail mapper and then added through AddDet.
                    var temp = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, destination, token, tranName);
                    destination.AddDet(await OrderDetMapper.GetInstance(master).MapAsync(contextGuid, item, temp, tranName, token), EnSystem.EntityCache, token);
                }
                // Each sanad row is recreated under EnSystem.Others, keeping the source row's
                // AsGuid and AsType and taking the next ordinal from the destination. It is then
                // filled by SanadDetMapper and appended. Because ordinals come from the
                // destination, the copied rows are numbered in the order they are added.
                if (source.ListSanad_Det != null)
                {
                    foreach (var item in source.ListSanad_Det)
                    {
                        Sanad_DetBusiness mappedSanad = new Sanad_DetBusiness(contextGuid: contextGuid, enSystem: EnSystem.Others, asGuid: item.AsGuid, asType: item.AsType, ordinal: destination.NextOrdinal());
                        await SanadDetMapper.Instance.MapAsync(contextGuid, item, mappedSanad, tranName, token);
                        await destination.AddToListSanadAsync(mappedSanad, EnSystem.EntityCache);
                    }
                }

                // Metadata and the kardex and sanad flags are assigned directly from the source.
                destination.MetaData = source.MetaData;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;

                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Logs the failure with the last progress marker, then rethrows the original
                // exception.
                Log.Error(ex, $"Line:{line}//Map(OrderBusiness source, OrderBusiness destination = null,string tranName=");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// List form of the business-to-business copy, mapping each element through the method
        /// above via MapperUtilities.
        /// </summary>
        public Task<System.Collections.Generic.List<OrderBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderBusiness> source, List<OrderBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web to business: turns an incoming WebOrder into an OrderBusiness for the caller's
        /// context. Values are read straight from WebOrder properties (Id2, AfterAccount,
        /// TafsilGuid, IsTemp, LinkedFiles) and written through the destination's setters. Before
        /// reception and payment are mapped, their user guid is aligned with the order's user guid.
        /// Nullable kardex and sanad flags default to true.
        /// </summary>
        public async Task<OrderBusiness> MapAsync(string contextGuid, WebOrder source, OrderBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            int line = 0;
            try
            {
                // A null web order maps to null.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A new OrderBusiness is created for the given context unless the caller supplied
                // one to fill.
                if (destination == null)
                    destination = new OrderBusiness(contextGuid);

                // No progress marker is set before this group, so a failure here is logged as
                // Line:0.
                destination.FactorType = source.FactorType;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                line = 4;
                destination.TransferDate = source.TransferDate;
                destination.UserAccGuid = source.UserAccGuid;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                line = 5;
                destination.MoeinGuid = source.MoeinGuid;
                // Id2 is taken as sent by the web model and stored through SetId2.
                destination.SetId2(source.Id2);
                destination.B1MoeinGuid = source.B1MoeinGuid;
                line = 6;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                line = 7;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                line = 8;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                line = 9;
                // The account values arrive as plain properties on WebOrder and are stored through
                // the business setters.
                destination.SetAfterAccount(source.AfterAccount);
                destination.AghsatGuid = source.AghsatGuid;
                destination.AndroidIme = source.AndroidIme;
                line = 10;
                destination.AndroidImeLong = source.AndroidImeLong;
                destination.BarnameNo = source.BarnameNo;
                line = 11;
                destination.BazaryabFullName = source.BazaryabFullName;
                destination.SetBeforeAccount(source.BeforeAccount);
                destination.CpuSerial = source.CpuSerial;
                line = 12;
                // Only DateUtc is copied in this direction; no Date is set through SetDateAsync.
                destination.DateUtc = source.DateUtc;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                line = 13;
                destination.Discount = source.Discount;
                destination.DailyFactorNo = source.DailyFactorNo;
                line = 14;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                line = 15;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                line = 16;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                line = 17;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                destination.HddSerial = source.HddSerial;
                // The tafsil guid is set through the awaited setter with the boolean argument
                // false, plus the token and transaction name.
                await destination.SetTafsilGuid(source.TafsilGuid, EnSystem.EntityCache, false, token, tranName);
                line = 18;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                line = 19;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                destination.SellerFactorNo = source.SellerFactorNo;
                line = 20;
                destination.PriceType = source.PriceType;
                destination.PrintCount = source.PrintCount;
                destination.PrintDate = source.PrintDate;
                line = 21;
                destination.ReceptionId = source.ReceptionId;
                destination.HostRefrenced = source.HostRefrenced;
                line = 22;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.TasvieDay = source.TasvieDay;
                line = 23;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                line = 24;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                // IsTemp from the web model is applied through the async setter.
                await destination.SetIsTempAsync(EnSystem.EntityCache, source.IsTemp, token, tranName);
                destination.CustName = source.CustName;
                line = 25;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                destination.CustAddress = source.CustAddress;
                line = 26;
                destination.CustZipCode = source.CustZipCode;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                destination.ChangeStatus = source.ChangeStatus;
                line = 27;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                destination.ProductMoeinGuid = source.ProductMoeinGuid;
                destination.ProductTafsilGuid = source.ProductTafsilGuid;
                destination.AttachmentNo = source.AttachmentNo;
                destination.StatusId = source.StatusId;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                line = 30;
                // Linked files sent by the client are stored through the async setter for
                // EntityCache.
                await destination.SetLinkedFilesAsync(source.LinkedFiles, EnSystem.EntityCache, token);
                line = 31;
                // destination is always non-null at this point. The goods and service lists are
                // cleared so that only the incoming lines remain.
                destination.ContextGuid = contextGuid;
                destination?.ClearListKala();
                destination?.ClearListService();
                // Lines are rebuilt only when the web order carries a list. When it is null, both
                // lists stay empty after the clear. Tax units are loaded once and reused for every
                // line.
                if (source.ListKala != null)
                {
                    var master = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    foreach (var item in source.ListKala)
                    {
                        var temp = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, destination, token, tranName);
                        destination.AddDet(await OrderDetMapper.GetInstance(master).MapAsync(contextGuid, item, temp, tranName, token), EnSystem.EntityCache, token);
                    }
                }
                line = 33;
                // Sanad rows are mapped as a whole list into new Sanad_DetBusiness objects and
                // then added as a range under EnSystem.Others. This path assigns no ordinal
                // itself.
                if (source.ListSanad != null)
                    await destination.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListSanad, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.Others, token);
                line = 34;
                // The order's user wins over the reception's. When the order has a non-empty user
                // guid and the reception names a different one, the conflict is logged and the
                // reception's UserGuid is overwritten on the incoming WebOrder itself. For
                // example, order user A with reception user B leaves the reception with A. A
                // Guid.Empty order user leaves the reception untouched.
                if (source.UserAccGuid != Guid.Empty && source.Reception != null && source.Reception.UserGuid != source.UserAccGuid)
                {
                    Log.Error($"Order.UserAccGuid({source.UserAccGuid}) has confilict with Order.ReceptionUserAccGuid({source.Reception.UserGuid})\r\n" +
                                $"این یک خطای ارسال داده نامعتبر از سمت کلاینت است ولیک سمت حسابداری رفع شده است.");
                    source.Reception.UserGuid = source.UserAccGuid;
                }

                // The same reconciliation is applied to the payment's UserGuid. It too changes the
                // caller's source object.
                if (source.UserAccGuid != Guid.Empty && source.Pardakht != null && source.Pardakht.UserGuid != source.UserAccGuid)
                {
                    Log.Error($"Order.UserAccGuid({source.UserAccGuid}) has confilict with Order.Pardakht.UserAccGuid({source.Pardakht.UserGuid})\r\n" +
                                $"این یک خطای ارسال داده نامعتبر از سمت کلاینت است ولیک سمت حسابداری رفع شده است.");
                    source.Pardakht.UserGuid = source.UserAccGuid;
                }

                // The reception is mapped after reconciliation, so it carries the order's user. It
                // is built as a new ReceptionBusiness tied to the destination and attached with
                // SetReception.
                if (source.Reception != null)
                    destination.SetReception(await ReceptionMapper.Instance.MapAsync(contextGuid, source.Reception, new ReceptionBusiness(contextGuid, destination), tranName, token));

                line = 35;
                // The payment is mapped into a new PardakhtBusiness tied to the destination, after
                // its user guid has been reconciled.
                if (source.Pardakht != null)
                    destination.SetPardakht(await PardakhtMapper.Instance.MapAsync(contextGuid, source.Pardakht, new PardakhtBusiness(contextGuid, destination), tranName, token));
                destination.MetaData = source.MetaData;
                // Missing flags default to true. For example, null gives true, false stays false
                // and true stays true. The sanad flag uses the same rule.
                destination.KardexAffective = source.KardexAffective.GetValueOrDefault(true);
                destination.SanadAffective = source.SanadAffective.GetValueOrDefault(true);
                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
            }
            catch (Exception ex)
            {
                // Logs the last progress marker with the exception and rethrows it unchanged.
                Log.Error(ex, $"Line:{line}//Map(WebOrder source, OrderBusiness destination = null,string tranName=");
                throw;
            }

            return destination;
        }
        /// <summary>
        /// List form of the web-to-business map, mapping each WebOrder through the method above via
        /// MapperUtilities.
        /// </summary>
        public Task<List<OrderBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrder> source, List<OrderBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        #region OrderReport
        /// <summary>
        /// Report, web to business: a plain field-by-field copy. It is not an async method, so the
        /// result is wrapped in a completed task. Any exception during the copy is logged and
        /// rethrown directly from the call, not through a faulted task.
        /// </summary>
        public Task<OrderReportBusiness> MapAsync(string contextGuid, WebOrderReport source, OrderReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // A null source yields a completed task whose result is null.
                    return Task.FromResult(destination);
                }

                // A new OrderReportBusiness is created for the caller's context when none is
                // supplied.
                if (destination == null)
                    destination = new OrderReportBusiness(contextGuid);

                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.AfterAccount = source.AfterAccount;
                destination.AghsatGuid = source.AghsatGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.AndroidImeLong = source.AndroidImeLong;
                destination.Avarez = source.Avarez;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                destination.BarnameNo = source.BarnameNo;
                destination.TransferDate = source.TransferDate;
                destination.BeforeAccount = source.BeforeAccount;
                destination.CpuSerial = source.CpuSerial;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.Discount = source.Discount;
                destination.DiscountRows = source.DiscountRows;
                destination.FactorType = source.FactorType;
                destination.DailyFactorNo = source.DailyFactorNo;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                destination.HddSerial = source.HddSerial;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Id2 = source.Id2;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                destination.PrintCount = source.PrintCount;
                destination.PrintDate = source.PrintDate;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.UserAccGuid = source.UserAccGuid;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.PriceType = source.PriceType;

                // Report flags and values are copied as given, with no setters and no lookups
                // through the source.
                destination.IsTemp = source.IsTemp;
                destination.HostRefrenced = source.HostRefrenced;

                destination.B1MoeinGuid = source.B1MoeinGuid;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;

                destination.CustName = source.CustName;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                destination.CustAddress = source.CustAddress;
                destination.CustZipCode = source.CustZipCode;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                // The B1 to B4 values, customer name, status and totals such as Sum, SumKala,
                // SumService and TotalSum are copied as provided. Nothing here recomputes them
                // from one another.
                destination.B1 = source.B1;
                destination.B2 = source.B2;
                destination.B3 = source.B3;
                destination.B4 = source.B4;
                destination.CustomerFullName = source.CustomerFullName;
                destination.DateSh = source.DateSh;
                destination.Status = source.Status;
                destination.Sum = source.Sum;
                destination.SumKala = source.SumKala;
                destination.SumService = source.SumService;
                destination.TasvieDay = source.TasvieDay;
                destination.Tax = source.Tax;
                destination.TotalHazine = source.TotalHazine;
                destination.TotalHazine1 = source.TotalHazine1;
                destination.TotalHazine2 = source.TotalHazine2;
                destination.TotalHazine3 = source.TotalHazine3;
                destination.TotalHazine4 = source.TotalHazine4;
                destination.TotalHazine5 = source.TotalHazine5;
                destination.TotalSum = source.TotalSum;
                destination.SellerFactorNo = source.SellerFactorNo;
                destination.ProductMoeinGuid = source.ProductMoeinGuid;
                destination.ProductTafsilGuid = source.ProductTafsilGuid;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                destination.AttachmentNo = source.AttachmentNo;
                destination.StatusId = source.StatusId;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;

                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;

                destination.BazaryabFullName = source.BazaryabFullName;
                destination.IntroductionMethodName = source.IntroductionMethodName;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;

                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                // The tax submission results (result, reference number, error code, message, send
                // date, uid and order id) are carried over unchanged.
                destination.TaxResult = source.TaxResult;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Logs with an empty message and no progress marker, then rethrows.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// List form of the report web-to-business map, delegating each element to the method above
        /// through MapperUtilities.
        /// </summary>
        public Task<List<OrderReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrderReport> source, List<OrderReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Report, business to web: mirrors the previous method field for field in the opposite
        /// direction. It completes synchronously and returns its result in a completed task.
        /// </summary>
        public Task<WebOrderReport> MapAsync(string contextGuid, OrderReportBusiness source, WebOrderReport destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // A null report yields a completed task with a null result.
                    return Task.FromResult(destination);
                }

                // A new WebOrderReport is created only when the caller did not pass one to fill.
                if (destination == null)
                    destination = new WebOrderReport();

                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.AfterAccount = source.AfterAccount;
                destination.AghsatGuid = source.AghsatGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.AndroidImeLong = source.AndroidImeLong;
                destination.Avarez = source.Avarez;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                destination.BarnameNo = source.BarnameNo;
                destination.TransferDate = source.TransferDate;
                destination.BeforeAccount = source.BeforeAccount;
                destination.CpuSerial = source.CpuSerial;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.Discount = source.Discount;
                destination.DiscountRows = source.DiscountRows;
                destination.FactorType = source.FactorType;
                destination.DailyFactorNo = source.DailyFactorNo;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                destination.HddSerial = source.HddSerial;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Id2 = source.Id2;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                destination.PrintCount = source.PrintCount;
                destination.PrintDate = source.PrintDate;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.UserAccGuid = source.UserAccGuid;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.PriceType = source.PriceType;

                // Temporary and host-referenced flags are passed through unchanged.
                destination.IsTemp = source.IsTemp;
                destination.HostRefrenced = source.HostRefrenced;

                destination.B1MoeinGuid = source.B1MoeinGuid;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;

                destination.CustName = source.CustName;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                destination.CustAddress = source.CustAddress;
                destination.CustZipCode = source.CustZipCode;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                // Display values and totals are copied as stored and not recalculated.
                destination.B1 = source.B1;
                destination.B2 = source.B2;
                destination.B3 = source.B3;
                destination.B4 = source.B4;
                destination.CustomerFullName = source.CustomerFullName;
                destination.DateSh = source.DateSh;
                destination.Status = source.Status;
                destination.Sum = source.Sum;
                destination.SumKala = source.SumKala;
                destination.SumService = source.SumService;
                destination.TasvieDay = source.TasvieDay;
                destination.Tax = source.Tax;
                destination.TotalHazine = source.TotalHazine;
                destination.TotalHazine1 = source.TotalHazine1;
                destination.TotalHazine2 = source.TotalHazine2;
                destination.TotalHazine3 = source.TotalHazine3;
                destination.TotalHazine4 = source.TotalHazine4;
                destination.TotalHazine5 = source.TotalHazine5;
                destination.TotalSum = source.TotalSum;
                destination.SellerFactorNo = source.SellerFactorNo;
                destination.ProductMoeinGuid = source.ProductMoeinGuid;
                destination.ProductTafsilGuid = source.ProductTafsilGuid;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                destination.AttachmentNo = source.AttachmentNo;
                destination.StatusId = source.StatusId;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;

                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;

                destination.BazaryabFullName = source.BazaryabFullName;
                destination.IntroductionMethodName = source.IntroductionMethodName;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;

                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                // Tax submission fields are copied back to the web model as stored.
                destination.TaxResult = source.TaxResult;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Same handling as the other report direction: log with an empty message, then
                // rethrow.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// List form of the report business-to-web map, delegating each element to the method above
        /// through MapperUtilities.
        /// </summary>
        public Task<List<WebOrderReport>> MapListAsync(string contextGuid, IEnumerable<OrderReportBusiness> source, List<WebOrderReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
