/*
 * Converts sales orders between the accounting-side business objects (OrderBusiness,
 * OrderReportBusiness) and the web transfer objects (WebOrder, WebOrderReport), and also copies
 * one OrderBusiness into another. The three order mappings are async: they read values through
 * getter and setter methods that take EnSystem.SabteAsnad, a transaction name and a token, and
 * they hand detail rows, sanad rows, receptions, pardakhts and linked records to other mappers.
 * The two report mappings copy properties one for one and wrap the result in a completed task.
 * Each MapListAsync overload sends a whole sequence through the shared MapListAsync extension with
 * this mapper. The class keeps no state of its own, so the shared Instance can serve concurrent
 * calls; all context comes from the contextGuid argument.
 */
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Mapping.BusinessMappers.Sanad;
using EntityCache.Utilities;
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
    /// برای تبدیل آیتم سفارش فروش به فرمت وب
    /// </summary>
    public class OrderMapper :
        IItemAsyncMapper<OrderBusiness, WebOrder>,
        IItemAsyncMapper<OrderBusiness, OrderBusiness>,
        IItemAsyncMapper<WebOrder, OrderBusiness>,
        IItemAsyncMapper<WebOrderReport, OrderReportBusiness>,
        IItemAsyncMapper<OrderReportBusiness, WebOrderReport>
    {
        /// <summary>
        /// نمونه مورد استفاده برای تبدیل سفارش فروش به فرمت وب
        /// </summary>
        public static OrderMapper Instance { get; private set; } = new OrderMapper();

        /// <summary>
        /// Builds the web form of an order. It copies the header fields, then maps the detail rows,
        /// the connected sanad rows, the reception, the pardakht and the linked sanad tree through
        /// their own mappers, and finally fills the tax-invoice fields from the customer record and
        /// the local settings. A null source gives null. When a destination is passed in, it is
        /// filled in place and returned, so any property this method does not set keeps its earlier
        /// value.
        /// </summary>
        public async Task<WebOrder> MapAsync(string contextGuid, OrderBusiness source, WebOrder destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Progress marker. It is raised as each group of assignments is reached and written
            // into the error log by the catch block, so a logged value shows which group threw.
            // The values are labels, not positions, so a new group needs a value that is not
            // already in use.
            int defaultLine = 0;
            try
            {
                // A null order maps to null and no other object is touched. List mapping therefore
                // yields a null entry for each null input item.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A caller-supplied WebOrder is reused and overwritten. Only a missing one is
                // created here.
                if (destination == null)
                    destination =
                        new WebOrder();


                #region Factor Headers

                // Header block: most fields copy across unchanged. The exceptions are values read
                // through getter methods, which may compute or load them instead of returning a
                // stored field.
                defaultLine = 3;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                defaultLine = 4;
                destination.UserAccGuid = source.UserAccGuid;
                destination.B1TafsilGuid = source.B1TafsilGuid;
                destination.B2TafsilGuid = source.B2TafsilGuid;
                destination.B3TafsilGuid = source.B3TafsilGuid;
                destination.B4TafsilGuid = source.B4TafsilGuid;
                defaultLine = 5;
                destination.MoeinGuid = source.MoeinGuid;
                // Id2 is read asynchronously for the SabteAsnad system and within the given
                // transaction name, so this step can wait on a lookup or fail with a data error.
                destination.Id2 = await source.GetId2Async(EnSystem.SabteAsnad, tranName, token);
                destination.B1MoeinGuid = source.B1MoeinGuid;
                defaultLine = 6;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                defaultLine = 7;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                defaultLine = 8;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                defaultLine = 9;
                destination.AghsatGuid = source.AghsatGuid;
                destination.AndroidIme = source.AndroidIme;
                defaultLine = 10;
                destination.AndroidImeLong = source.AndroidImeLong;
                destination.Avarez = source.Avarez;
                destination.BarnameNo = source.BarnameNo;
                defaultLine = 11;
                destination.BazaryabFullName = source.BazaryabFullName;
                destination.CpuSerial = source.CpuSerial;
                defaultLine = 12;

                // Date comes from GetDate(), and DateUtc is first derived from it with
                // ToUniversalTime. For example, a local 12:00 on a machine at UTC+3:30 gives 08:30
                // UTC. This value is replaced at the end of the method by source.DateUtc.
                destination.Date = source.GetDate();
                destination.DateSabt = source.DateSabt;
                destination.DateUtc = destination.Date.ToUniversalTime();

                destination.Description = source.Description;
                defaultLine = 13;
                destination.Discount = source.Discount;
                destination.FactorType = source.FactorType;

                destination.DailyFactorNo = source.DailyFactorNo;

                defaultLine = 14;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                defaultLine = 15;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                defaultLine = 16;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                defaultLine = 17;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                destination.HddSerial = source.HddSerial;
                // TafsilGuid is read through GetTafsilGuid() and not as a stored property, so the
                // web order receives whatever that method works out.
                destination.TafsilGuid = source.GetTafsilGuid();
                defaultLine = 18;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                defaultLine = 19;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                defaultLine = 20;
                destination.PriceTypeGuid = source.PriceTypeGuid;

                destination.PrintCount = source.PrintCount;
                destination.PrintDate = source.PrintDate;
                defaultLine = 21;
                destination.ReceptionId = source.ReceptionId;
                destination.HostRefrenced = source.HostRefrenced;
                defaultLine = 22;
                // The sanad number is fetched asynchronously here. The copy of an OrderBusiness to
                // an OrderBusiness reads SanadNo directly instead.
                destination.SanadNo = await source.GetSanadNumberAsync(token, tranName);

                destination.SanadSt = source.SanadSt;

                destination.TasvieDay = source.TasvieDay;
                defaultLine = 23;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                defaultLine = 24;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
               
                // IsTemp is read through GetIsTemp(). The reverse mappings write it back through
                // SetIsTempAsync.
                destination.IsTemp = source.GetIsTemp();
                destination.CustName = source.CustName;
                defaultLine = 25;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                destination.CustAddress = source.CustAddress;
                defaultLine = 26;
                destination.CustZipCode = source.CustZipCode;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                defaultLine = 27;
                destination.TotalDiscount = source.TotalDiscount;
                destination.TotalHazine = source.TotalHazine;
                destination.TotalHazine1 = source.TotalHazine1;
                defaultLine = 28;
                destination.TotalHazine2 = source.TotalHazine2;
                destination.TotalHazine3 = source.TotalHazine3;
                destination.TotalHazine4 = source.TotalHazine4;
                defaultLine = 29;
                destination.TotalHazine5 = source.TotalHazine5;
                // AghlamSum is the sum of the goods total and the goods-and-services total. For
                // example, SumKala 1000 and SumKalaKhadamat 250 give AghlamSum 1250. The reverse
                // mapping does not read AghlamSum back.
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
                defaultLine = 30;
                // The linked-file list is loaded for the SabteAsnad system and assigned as
                // returned.
                destination.LinkedFiles = await source.GetLinkedFilesAsync(EnSystem.SabteAsnad, token);

                #endregion

                defaultLine = 31;
                // Detail rows are mapped only when the order has a ListKala. Otherwise
                // destination.ListKala stays as it was: null on a new WebOrder, or the old list on
                // a reused one.
                if (source.ListKala != null)
                {
                    // The tax units from local settings are loaded per call and given to
                    // OrderDetMapper.GetInstance. Each detail mapping therefore works with the tax
                    // units of this context.
                    var taxUnit = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    destination.ListKala = await OrderDetMapper.GetInstance(taxUnit)
                        .MapListAsync(contextGuid, source.ListKala, new List<WebOrderDetail>(), tranName, token);
                }

                defaultLine = 33;

                // The sanad connected to the order for SabteAsnad is mapped only when it has at
                // least one detail row. A missing sanad, a null row list and an empty row list all
                // leave ListSanad untouched.
                var connectedSanad = source.GetConnectedSanad(EnSystem.SabteAsnad);
                if (connectedSanad?.ListSanad_Det?.Any() == true)
                {
                    destination.ListSanad = await SanadDetMapper.Instance.MapListAsync(
                    contextGuid, connectedSanad.ListSanad_Det,
                    new List<WebSanad_Det>(), tranName, token);
                }

                defaultLine = 34;
                // The reception is fetched once to test for null and again as the argument for the
                // mapping call. It is mapped into a fresh WebReception, so no earlier reception
                // object is reused.
                if (await source.GetReceptionAsync(EnSystem.SabteAsnad, tranName, token: token) != null)
                {
                    destination.Reception = await ReceptionMapper.Instance
                        .MapAsync(contextGuid, await source.GetReceptionAsync(EnSystem.SabteAsnad, tranName, token: token), new WebReception(), tranName, token);
                }

                defaultLine = 35;
                // The same pattern applies to the pardakht: it is mapped into a new WebPardakht
                // only when GetPardakhtAsync returns an object.
                if (await source.GetPardakhtAsync(EnSystem.SabteAsnad, token: token, tranName) != null)
                {
                    destination.Pardakht = await PardakhtMapper.Instance
                        .MapAsync(contextGuid, await source.GetPardakhtAsync(EnSystem.SabteAsnad, token, tranName), new WebPardakht(), tranName, token);
                }

                defaultLine = 36;
                // The linked sanad tree is read once. Its root goes to LinkedSanads, and each
                // direct child becomes one entry in LinkedSanad. Children of children are not
                // walked here, unless TableRelationShipMapper does so itself.
                var linkedSanad = await source.GetLinkedSanadAsync(EnSystem.SabteAsnad, token, tranName);
                if (linkedSanad != null)
                {
                    destination.LinkedSanads = await TableRelationShipMapper.Instance.MapAsync(contextGuid, linkedSanad, new WebTableRelationShip(), tranName, token);
                    // The child list is created only when there is at least one child, so an order
                    // without children keeps LinkedSanad null on a new WebOrder.
                    if (linkedSanad.ChildList?.Any() == true)
                    {
                        destination.LinkedSanad = new List<WebTableRelationShip>();
                        foreach (var sanad in linkedSanad.ChildList)
                        {
                            // Children are mapped one at a time in their list order, each awaited
                            // before the next, so LinkedSanad keeps the order of ChildList.
                            destination.LinkedSanad.Add(await TableRelationShipMapper.Instance.MapAsync(contextGuid, sanad, new WebTableRelationShip(), tranName, token));
                        }
                    }
                }

                // MetaData is assigned by reference, so the web order and the business order share
                // the same metadata object after mapping.
                destination.MetaData = source.MetaData;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;
                // Customer info for the order is loaded for SabteAsnad. When it is present, it
                // supplies the buyer's tax identity fields.
                var cus = await source.GetCusInfoAsync(EnSystem.SabteAsnad, token, tranName);
                var connection = cus;
                // The local settings are loaded whether or not a customer was found, because the
                // TaxBillType choice below reads localSetting.TaxService in either case.
                var localSetting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);
                // With customer info present, the national code, economic number, customer type
                // and tax zip code come from cus.FullCustomer, and the seller's economic number
                // and branch number come from the company settings. FullCustomer is dereferenced
                // without a null check, so a null FullCustomer throws here and is logged with
                // marker 36.
                if (connection != null)
                {
                    destination.CustomerNationalCode = cus.FullCustomer.CodeMeli;
                    destination.CustomerEconomicNumber = cus.FullCustomer.EghtesadiNo;
                    destination.SellerEconomicNumber = localSetting.CompanyInfo.CompanyMeli;
                    destination.CustomerType = cus.FullCustomer.CustType;
                    destination.TaxCustZipCode = cus.FullCustomer.Zip;
                    // The source recorded in this context's cache decides whether the customer
                    // branch code is read. For ENSource.Pardakht the branch code is not looked up
                    // and CustomerBrachCode keeps its previous value.
                    switch (ClsCache.GetCache(contextGuid).Source)
                    {
                        case ENSource.Pardakht:
                            break;

                        default:
                            // The customer metadata list is loaded and searched for the
                            // Tax_CustomerBrachCode key. A missing list or a missing entry gives
                            // null. SingleOrDefault throws InvalidOperationException if two
                            // entries share that key.
                            destination.CustomerBrachCode = (await cus.FullCustomer.GetMetaDataListAsync(true, token))
                                ?.SingleOrDefault(q => q.MetaKey == CustomerMetaKey.Tax_CustomerBrachCode)?.Value;
                            break;
                    }

                    destination.SellerBrachCode = localSetting.TaxService.SellerBranchNumber;
                }

                // The tax bill type falls back to the company setting when the order has no tax
                // metadata, no bill type, or the bill type Auto. Only an explicit non-Auto value
                // on the order is used as is. For example, an order with TaxBillType Auto and a
                // company setting of type X yields X.
                if (source?.MetaData?.Tax?.TaxBillType == null || source?.MetaData?.Tax?.TaxBillType == EnTaxBillType.Auto)
                    destination.TaxBillType = localSetting.TaxService.TaxBillType;
                else destination.TaxBillType = source.MetaData.Tax.TaxBillType;
                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                // Template defaults to EnTaxInvoiceTemplate.TaxForm when the order carries no tax
                // metadata or no template value.
                destination.Template = source?.MetaData?.Tax?.Template ?? EnTaxInvoiceTemplate.TaxForm;
                // These customs and contract fields are copied from the tax metadata when it
                // exists. Otherwise they become null, even on a reused destination.
                destination.ContractUniqueId = source?.MetaData?.Tax?.ContractUniqueId;
                destination.CustomsLicenseNumber = source?.MetaData?.Tax?.CustomsLicenseNumber;
                destination.CustomsCode = source?.MetaData?.Tax?.CustomsCode;
                destination.CottageDate = source?.MetaData?.Tax?.CottageDate;
                destination.CottageNumber = source?.MetaData?.Tax?.CottageNumber;
                destination.TaxTasvieMethod = source?.MetaData?.Tax?.TaxTasvieMethod;
                // DateUtc is assigned again from the source's own DateUtc, replacing the value
                // derived from Date above, so the web order ends with whatever the business order
                // holds.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // The marker shows how far mapping got before the failure. The bare throw rethrows
                // with the original stack trace, so callers still see the exception after it is
                // logged.
                Log.Error(ex, $"Line:{defaultLine}//Map(OrderBusiness source, WebOrder destination,string tranName)");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// List form of the OrderBusiness-to-WebOrder mapping. The shared extension calls back into
        /// this mapper for each item, and the constant 20 is passed through to it unchanged.
        /// </summary>
        public Task<List<WebOrder>> MapListAsync(string contextGuid, IEnumerable<OrderBusiness> source, List<WebOrder> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Copies one OrderBusiness into another, which is a new instance bound to contextGuid
        /// unless one is given. Fields that have side-effecting setters go through their
        /// Set...Async methods for SabteAsnad, and not through plain assignment. Detail rows are
        /// rebuilt as new children of the destination, and sanad rows are rebuilt with fresh
        /// ordinals. Null input gives null.
        /// </summary>
        public async Task<OrderBusiness> MapAsync(string contextGuid, OrderBusiness source, OrderBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            int defaultLine = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A new business order is created in the caller's context. This matters because
                // the detail and sanad rows created below are bound to the same contextGuid.
                if (destination == null)
                    destination =
                        new OrderBusiness(contextGuid);

                #region Factor Headers
                defaultLine = 3;
                // FactorType is set before the date and the tafsil setters. Those setters receive
                // the destination in its current state, so keep this assignment ahead of them.
                destination.FactorType = source.FactorType;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                // The date is set through SetDateAsync instead of being assigned, so the
                // destination can apply its own date handling for SabteAsnad. This setter is
                // awaited before the later header fields are copied.
                await destination.SetDateAsync(source.GetDate(), EnSystem.SabteAsnad, token, tranName);
                defaultLine = 4;
                destination.Source = source.Source;
                defaultLine = 5;
                // WooOrder is not copied from the source. The destination always receives a new,
                // empty WooOrder.
                destination.WooOrder = new WooOrder();
                defaultLine = 6;
                destination.UserAccGuid = source.UserAccGuid;
                defaultLine = 7;
                // Each of the four B-level tafsil guids is applied through its own async setter,
                // and each is awaited in turn. Their order follows the source's B1 to B4
                // numbering.
                await destination.SetB1TafsilGuidAsync(source.B1TafsilGuid, EnSystem.SabteAsnad);
                defaultLine = 8;
                await destination.SetB2TafsilGuidAsync(source.B2TafsilGuid, EnSystem.SabteAsnad);
                defaultLine = 9;
                await destination.SetB3TafsilGuidAsync(source.B3TafsilGuid, EnSystem.SabteAsnad);
                defaultLine = 10;
                await destination.SetB4TafsilGuidAsync(source.B4TafsilGuid, EnSystem.SabteAsnad);
                defaultLine = 11;
                destination.MoeinGuid = source.MoeinGuid;
                defaultLine = 12;
                // Id2 is read from the source through its async getter and stored with SetId2, so
                // the copy holds the value that GetId2Async works out.
                destination.SetId2(await source.GetId2Async(EnSystem.SabteAsnad, tranName, token));
                defaultLine = 13;
                destination.B1MoeinGuid = source.B1MoeinGuid;
                defaultLine = 14;
                destination.B2MoeinGuid = source.B2MoeinGuid;
                defaultLine = 15;
                destination.B3MoeinGuid = source.B3MoeinGuid;
                defaultLine = 16;
                destination.B4MoeinGuid = source.B4MoeinGuid;
                defaultLine = 17;
                destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                defaultLine = 18;
                destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                defaultLine = 19;
                destination.TaxTafsilGuid = source.TaxTafsilGuid;
                defaultLine = 20;
                destination.TaxMoeinGuid = source.TaxMoeinGuid;
                defaultLine = 21;
                destination.Guid = source.Guid;
                defaultLine = 22;
                destination.Modified = source.Modified;
                defaultLine = 23;
                // The after-account value is read asynchronously from the source and stored with
                // SetAfterAccount. BeforeAccount follows the same path further down.
                destination.SetAfterAccount(await source.GetAfterAccountAsync(EnSystem.SabteAsnad, token, tranName));
                defaultLine = 24;
                destination.AghsatGuid = source.AghsatGuid;
                defaultLine = 25;
                destination.AndroidIme = source.AndroidIme;
                defaultLine = 26;
                destination.AndroidImeLong = source.AndroidImeLong;
                defaultLine = 27;
                destination.TransferDate = source.TransferDate;
                defaultLine = 28;
                destination.BarnameNo = source.BarnameNo;
                defaultLine = 29;
                destination.BazaryabFullName = source.BazaryabFullName;
                defaultLine = 30;
                destination.SetBeforeAccount(await source.GetBeforeAccountAsync(EnSystem.SabteAsnad, token, tranName));
                defaultLine = 31;
                destination.CpuSerial = source.CpuSerial;
                defaultLine = 33;
                destination.DateSabt = source.DateSabt;
                defaultLine = 34;
                destination.Description = source.Description;
                defaultLine = 35;
                destination.Discount = source.Discount;
                defaultLine = 37;

                destination.DailyFactorNo = source.DailyFactorNo;

                defaultLine = 38;
                destination.HazineTafsilGuid1 = source.HazineTafsilGuid1;
                defaultLine = 39;
                destination.HazineTafsilGuid2 = source.HazineTafsilGuid2;
                defaultLine = 40;
                destination.HazineTafsilGuid3 = source.HazineTafsilGuid3;
                defaultLine = 41;
                destination.HazineTafsilGuid4 = source.HazineTafsilGuid4;
                defaultLine = 42;
                destination.HazineTafsilGuid5 = source.HazineTafsilGuid5;
                defaultLine = 43;
                destination.HazineMoeinGuid1 = source.HazineMoeinGuid1;
                defaultLine = 44;
                destination.HazineMoeinGuid2 = source.HazineMoeinGuid2;
                defaultLine = 45;
                destination.HazineMoeinGuid3 = source.HazineMoeinGuid3;
                defaultLine = 46;
                destination.HazineMoeinGuid4 = source.HazineMoeinGuid4;
                defaultLine = 47;
                destination.HazineMoeinGuid5 = source.HazineMoeinGuid5;
                // Markers 480 and 481 label the HddSerial and TafsilGuid steps. They are still
                // unique labels, not part of the running count.
                defaultLine = 480;
                destination.HddSerial = source.HddSerial;
                defaultLine = 481;
                // The tafsil guid is set through the async setter. Unlike the call from a
                // WebOrder, no token is passed to it here.
                await destination.SetTafsilGuid(source.GetTafsilGuid(), EnSystem.SabteAsnad, tranName: tranName);
                defaultLine = 50;
                destination.Ip = source.Ip;
                defaultLine = 51;
                destination.Keraye = source.Keraye;
                defaultLine = 52;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                defaultLine = 53;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                defaultLine = 55;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                defaultLine = 57;
                destination.PrintCount = source.PrintCount;
                defaultLine = 58;
                destination.PrintDate = source.PrintDate;
                destination.SellerFactorNo = source.SellerFactorNo;
                defaultLine = 60;
                destination.ReceptionId = source.ReceptionId;
                defaultLine = 61;
                destination.HostRefrenced = source.HostRefrenced;
                defaultLine = 62;
                // SanadNo is copied directly here, while the web mapping reads it through
                // GetSanadNumberAsync. The copy therefore keeps the source's stored number
                // unchanged.
                destination.SanadNo = source.SanadNo;
                defaultLine = 63;
                destination.SanadSt = source.SanadSt;
                destination.TasvieDay = source.TasvieDay;
                defaultLine = 65;
                destination.DeliveryDate = source.DeliveryDate;
                defaultLine = 66;
                destination.DeliveryId = source.DeliveryId;
                defaultLine = 67;
                destination.DeliveryMessage = source.DeliveryMessage;
                defaultLine = 68;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                defaultLine = 70;
                // IsTemp is copied through SetIsTempAsync, so the destination's setter runs for
                // the SabteAsnad system instead of a plain field write.
                await destination.SetIsTempAsync(EnSystem.SabteAsnad, source.GetIsTemp(), token, tranName);
                defaultLine = 71;
                destination.CustName = source.CustName;
                defaultLine = 72;
                destination.CustFamily = source.CustFamily;
                destination.CustMobile = source.CustMobile;
                defaultLine = 74;
                destination.CustAddress = source.CustAddress;
                defaultLine = 75;
                destination.CustZipCode = source.CustZipCode;
                defaultLine = 76;
                destination.CustTell = source.CustTell;
                destination.PaymentMethod = source.PaymentMethod;
                defaultLine = 78;
                destination.ChangeStatus = source.ChangeStatus;
                defaultLine = 82;
                destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                defaultLine = 84;
                // The link count and linked files are each read from the source and set on the
                // destination through their setters. The linked-file setter is awaited before
                // SendToServerStatus and the later fields are copied.
                destination.SetLinkCount(await source.GetLinkCountAsync(EnSystem.SabteAsnad, token));
                destination.AttachmentNo = source.AttachmentNo;
                await destination.SetLinkedFilesAsync(await source.GetLinkedFilesAsync(EnSystem.SabteAsnad, token), EnSystem.SabteAsnad, token);
                destination.SendToServerStatus = source.SendToServerStatus;
                destination.StatusId = source.StatusId;
                destination.IntroductionMethodGuid = source.IntroductionMethodGuid;

                #endregion
                defaultLine = 90;
                // ContextGuid is assigned again after the header block, so a reused destination
                // from another context is moved to this context before its rows are rebuilt.
                destination.ContextGuid = contextGuid;
                // Both row lists are emptied before rows are added. Mapping into a reused
                // destination therefore replaces its goods and services rows instead of appending
                // duplicates.
                destination.ClearListKala();
                destination.ClearListService();
                defaultLine = 92;
                // Tax units are loaded even when the source has no detail rows, because the loop
                // below can run zero times.
                var taxUnit = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                // A null ListKala is treated as an empty list, so an order without rows simply
                // yields an empty detail list.
                foreach (var item in source.ListKala ?? new List<OrderDetailBusiness>())
                {
                    // For each source row, a new OrderDetailBusiness is made by the factory with
                    // the destination as its parent, filled by OrderDetMapper, and then attached
                    // with AddDetAsync. The parent has to exist before the factory runs, which is
                    // why ContextGuid and the cleared lists are set first.
                    await destination.AddDetAsync(
                      await OrderDetMapper.GetInstance(taxUnit).MapAsync(
                         contextGuid: contextGuid,
                         source: item,
                         destination: await OrderDetailBusiness.OrderDetailFactoryAsync(
                             dataGuid: contextGuid,
                             parent: destination,
                             token: token,
                             tranName: tranName), tranName, token), EnSystem.SabteAsnad, true, token);
                }

                // Sanad rows are rebuilt one by one. A null ListSanad_Det counts as empty. The
                // sanad list is not cleared first, unlike the goods and services lists.
                foreach (var item in source.ListSanad_Det ?? new List<Sanad_DetBusiness>())
                {
                    // Each copy keeps the source row's AsGuid and AsType, is created with
                    // EnSystem.Undefined, and takes its ordinal from destination.NextOrdinal() at
                    // the moment it is built.
                    var mappedSanad =
                        new Sanad_DetBusiness(
                            contextGuid: contextGuid,
                            system: EnSystem.Undefined,
                            asGuid: item.AsGuid,
                            asType: item.AsType,
                            ordinal: destination.NextOrdinal());

                    // The row is filled in place by SanadDetMapper. The returned value is not
                    // used, because mappedSanad is the same object being filled.
                    await SanadDetMapper.Instance.MapAsync(contextGuid, item, mappedSanad,
                        tranName, token);
                    // The filled row is attached for SabteAsnad only after mapping, so the list
                    // never holds a half-filled row.
                    await destination.AddToListSanadAsync(mappedSanad, EnSystem.SabteAsnad);
                }

                // These fields are copied after the rows are rebuilt. MetaData is assigned by
                // reference, so the two orders share one metadata object.
                destination.MetaData = source.MetaData;
                destination.KardexAffective = source.KardexAffective;
                destination.SanadAffective = source.SanadAffective;
                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
                // DateUtc is copied last and directly, after SetDateAsync ran with the local date
                // at the start.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Logs the progress marker and rethrows the original exception.
                Log.Error(ex, $"Line:{defaultLine}//Map(OrderBusiness source, OrderBusiness destination = null,string tranName=");
                throw;
            }
            return destination;


        }


        /// <summary>
        /// List form of the OrderBusiness copy. Each item is copied by the method above.
        /// </summary>
        public Task<List<OrderBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderBusiness> source, List<OrderBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Rebuilds an OrderBusiness from a web order. Headers are copied with setters where the
        /// business object has them, the date is taken from DateUtc when present, and detail,
        /// sanad, reception and pardakht objects are recreated as children of the new order. When
        /// the reception or pardakht belongs to a different user than the order, the order's user
        /// wins: the mismatch is logged and the source object is changed before it is mapped.
        /// </summary>
        public async Task<OrderBusiness> MapAsync(string contextGuid, WebOrder source, OrderBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Progress marker for the catch log, used the same way as defaultLine in the other
            // methods.
            int line = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination =
                        new OrderBusiness(contextGuid);

                #region Factor Headers
                // FactorType is set first, before any of the async setters, so those setters see
                // the order type.
                destination.FactorType = source.FactorType;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.Source = source.Source;
                line = 4;
                destination.TransferDate = source.TransferDate;
                destination.UserAccGuid = source.UserAccGuid;
                await destination.SetB1TafsilGuidAsync(source.B1TafsilGuid, EnSystem.SabteAsnad);
                await destination.SetB2TafsilGuidAsync(source.B2TafsilGuid, EnSystem.SabteAsnad);
                await destination.SetB3TafsilGuidAsync(source.B3TafsilGuid, EnSystem.SabteAsnad);
                await destination.SetB4TafsilGuidAsync(source.B4TafsilGuid, EnSystem.SabteAsnad);
                destination.MoeinGuid = source.MoeinGuid;
                // Here Id2, AfterAccount and BeforeAccount come straight from plain WebOrder
                // properties, while the OrderBusiness copy reads them through async getters.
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
                // DateUtc is stored as sent. The local date below is derived from it when present.
                // For example, DateUtc 08:00 UTC on a machine at UTC+3:30 sets the order date to
                // 11:30 local. When DateUtc is null, source.Date is used as sent.
                destination.DateUtc = source.DateUtc;

                if (source.DateUtc.HasValue)
                    await destination.SetDateAsync(source.DateUtc.Value.ToLocalTime(), EnSystem.SabteAsnad, token, tranName);
                else
                    await destination.SetDateAsync(source.Date, EnSystem.SabteAsnad, token, tranName);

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
                // The tafsil guid goes through the async setter with both token and transaction
                // name.
                await destination.SetTafsilGuid(source.TafsilGuid, EnSystem.SabteAsnad, token: token, tranName: tranName);
                line = 18;
                destination.Ip = source.Ip;
                destination.Keraye = source.Keraye;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                line = 19;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.LkSerial = source.LkSerial;
                destination.SellerFactorNo = source.SellerFactorNo;
                line = 20;
                destination.PriceTypeGuid = source.PriceTypeGuid;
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
                // IsTemp from the web order is applied through SetIsTempAsync for SabteAsnad.
                await destination.SetIsTempAsync(EnSystem.SabteAsnad, source.IsTemp, token, tranName);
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
                // The web order's linked files are handed to the setter as they are. A null list
                // is passed on to SetLinkedFilesAsync unchanged.
                await destination.SetLinkedFilesAsync(source.LinkedFiles, EnSystem.SabteAsnad, token);


                #endregion
                line = 31;
                // The context is assigned and both row lists are cleared before any row is added,
                // so a reused destination does not keep its old rows.
                destination.ContextGuid = contextGuid;
                destination?.ClearListKala();
                destination?.ClearListService();
                // Tax units are loaded only when there are detail rows. Each row is created by the
                // factory as a child of the destination, filled by OrderDetMapper, and attached
                // with AddDetAsync.
                if (source.ListKala != null)
                {
                    var taxUnit = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    foreach (var item in source.ListKala)
                        await destination.AddDetAsync(await OrderDetMapper.GetInstance(taxUnit)
                            .MapAsync(
                            contextGuid: contextGuid,
                            source: item,
                            destination:
                            await OrderDetailBusiness.OrderDetailFactoryAsync(
                                dataGuid: contextGuid,
                                parent: destination,
                                token: token,
                                tranName: tranName),
                            tranName, token), EnSystem.SabteAsnad, true, token);

                }

                line = 33;
                // Sanad rows are mapped as a batch into new Sanad_DetBusiness objects and added
                // together with EnSystem.Undefined. A null ListSanad leaves the sanad list as it
                // was.
                if (source.ListSanad != null)
                    await destination.AddRangeToListSanadAsync(
                        await SanadDetMapper.Instance.MapListAsync(
                          contextGuid: contextGuid,
                          source: source.ListSanad,
                          destination: new List<Sanad_DetBusiness>(),
                          tranName: tranName,
                          token: token),
                        EnSystem.Undefined,
                        token: token);
                line = 34;
                // A non-empty order UserAccGuid takes priority over the user on the attached
                // reception. An empty order user never overrides the reception. For example, an
                // order user A with a reception user B logs the conflict and sets the reception
                // user to A.
                if (source.UserAccGuid != Guid.Empty && source.Reception != null && source.Reception.UserGuid != source.UserAccGuid)
                {
                    Log.Error($"Order.UserAccGuid({source.UserAccGuid}) has confilict with Order.ReceptionUserAccGuid({source.Reception.UserGuid})\r\n" +
                        "این یک خطای ارسال داده نامعتبر از سمت کلاینت است ولیک سمت حسابداری رفع شده است.");
                    // This changes the caller's WebOrder.Reception itself, not a copy, so the
                    // corrected user stays visible to the caller after mapping.
                    source.Reception.UserGuid = source.UserAccGuid;
                }

                // The same rule is applied to the attached pardakht: a non-empty order user
                // replaces a different pardakht user, after the mismatch is logged.
                if (source.UserAccGuid != Guid.Empty && source.Pardakht != null && source.Pardakht.UserGuid != source.UserAccGuid)
                {
                    Log.Error($"Order.UserAccGuid({source.UserAccGuid}) has confilict with Order.Pardakht.UserAccGuid({source.Pardakht.UserGuid})\r\n" +
                        "این یک خطای ارسال داده نامعتبر از سمت کلاینت است ولیک سمت حسابداری رفع شده است.");
                    source.Pardakht.UserGuid = source.UserAccGuid;
                }

                // The reception is mapped into a new ReceptionBusiness created with the
                // destination as its owner, and then attached with SetReception. This runs after
                // the user correction above, so the corrected user is what gets mapped.
                if (source.Reception != null)
                    destination.SetReception(await ReceptionMapper.Instance
                        .MapAsync(contextGuid, source.Reception, new ReceptionBusiness(contextGuid, destination), tranName, token));
                line = 35;
                // The pardakht is mapped into a new PardakhtBusiness owned by the destination and
                // attached with SetPardakht. When it is null, nothing is attached.
                if (source.Pardakht != null)
                    destination.SetPardakht(await PardakhtMapper.Instance
                        .MapAsync(contextGuid, source.Pardakht, new PardakhtBusiness(contextGuid, destination), tranName, token));

                destination.MetaData = source.MetaData;
                // Both affect flags are nullable on the web order and default to true when absent.
                // For example, a client that omits SanadAffective gets an order that still affects
                // sanad.
                destination.KardexAffective = source.KardexAffective.GetValueOrDefault(true);
                destination.SanadAffective = source.SanadAffective.GetValueOrDefault(true);
                destination.TasvieDate = source.TasvieDate;
                destination.TasvieDateMoaser = source.TasvieDateMoaser;
            }
            catch (Exception ex)
            {
                // Logs the progress marker and rethrows, so a caller such as the list mapper still
                // sees the failure.
                Log.Error(ex, $"Line:{line}//Map(WebOrder source, OrderBusiness destination = null,string tranName=");
                throw;
            }

            return destination;
        }


        /// <summary>
        /// List form of the WebOrder-to-OrderBusiness mapping, sent through the shared extension
        /// with this mapper.
        /// </summary>
        public Task<List<OrderBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrder> source, List<OrderBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Copies a web report row into an OrderReportBusiness one property at a time. There are no
        /// lookups, setters or child mappers here. The method is not async: it returns a completed
        /// task, so an exception is thrown to the caller at call time and not stored in the
        /// returned task.
        /// </summary>
        public Task<OrderReportBusiness> MapAsync(string contextGuid, WebOrderReport source, OrderReportBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null report row maps to a completed task whose result is null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new report object is created in the caller's context only when none is
                // supplied. Otherwise the given one is overwritten field by field.
                if (destination == null)
                    destination =
                        new OrderReportBusiness(contextGuid);

                // Every field is copied straight across, including the totals (Sum, SumKala,
                // TotalSum and the TotalHazine values), which are taken as sent and not
                // recomputed.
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
                destination.PriceTypeGuid = source.PriceTypeGuid;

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
                // The four B-level tafsil guids were already copied at the top. Assigning them
                // again writes the same values.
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
                // date, uid and order id) come from the report row as they are.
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
                // The failure is logged without a message and rethrown. Since nothing is awaited,
                // the rethrown exception reaches the caller before a task exists.
                Log.Error(ex, "");
                throw;
            }

            // The filled report object is wrapped in an already completed task.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List form of the WebOrderReport-to-OrderReportBusiness mapping.
        /// </summary>
        public Task<List<OrderReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrderReport> source, List<OrderReportBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Mirror of the report mapping above. It copies the same set of properties from an
        /// OrderReportBusiness into a WebOrderReport, which is new unless one is given. A null
        /// source gives a completed task with a null result. A field added to one direction needs
        /// adding to the other as well for the two to stay symmetric.
        /// </summary>
        public Task<WebOrderReport> MapAsync(string contextGuid, OrderReportBusiness source, WebOrderReport destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination =
                        new WebOrderReport();

                // Straight copies, with no lookups and no derived values. Totals, tax results and
                // the affect flags are taken as they are.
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
                destination.PriceTypeGuid = source.PriceTypeGuid;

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
                // As in the other report direction, the B-level tafsil guids are copied a second
                // time with the same values.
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
                destination.TaxResult = source.TaxResult;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                // DateUtc is copied as is. No conversion from Date is done in the report mappings.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Logs the exception without a message and rethrows it synchronously.
                Log.Error(ex, "");
                throw;
            }

            // Returns the filled web report row as a completed task.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List form of the OrderReportBusiness-to-WebOrderReport mapping, sent through the shared
        /// extension with this mapper.
        /// </summary>
        public Task<List<WebOrderReport>> MapListAsync(string contextGuid, IEnumerable<OrderReportBusiness> source, List<WebOrderReport> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
