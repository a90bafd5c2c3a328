/*
 * Turns a stored order entity into an OrderReportBusiness row for reports. It copies the order's
 * own fields directly and resolves a few references into readable data: the customer tafsil
 * object, the marketer names and the introduction method name. It also takes the outcome of the
 * newest tax log entry. The nested mapper is private to the partial repository base and implements
 * three mapping interfaces. MapListAsync hands each item of a sequence back to the single-item
 * MapAsync through a shared list-mapping extension.
 */
using JallaLio.Entities.Details;
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using JallaLio.Persistence.Repositories;
using Newtonsoft.Json;
using EntityCache.Core.Repository;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEditableDelivery
    {
        #region CacheMapper
        private partial class mapper : IItemAsyncMapper<OrderBusiness, JallaLio.Entities.Order>,
            IItemAsyncMapper<JallaLio.Entities.Order, OrderBusiness>,
            IItemAsyncMapper<JallaLio.Entities.Order, OrderReportBusiness>
        {
            //عمليات تبديل فاکتور به اينترفيس و اينترفيس به فاکتور همگي با اين تابع انجام ميشوند
            public async Task<OrderReportBusiness> MapAsync(string contextGuid, Order source, OrderReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using declaration disposes the monitor when the method exits, whether
                // through either return or any throw in the catch blocks.
                using var jaegerMonitor = new JaegerMonitor();
                try
                {
                    // A null source gives null even when the caller passed a destination, and that
                    // passed instance is left as it was.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A caller-supplied destination is filled in place. On a reused instance,
                    // properties that are set only under a condition further down keep their
                    // earlier values when the condition is false. These are IntroductionMethodName
                    // and the tax result fields.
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
                    // The customer is stored as a full tafsil object rather than just its guid. It
                    // comes from an awaited TafsilBusiness lookup under EnSystem.kanoon, passing
                    // through the caller's token and transaction name.
                    destination.Tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.kanoon, source.TafsilGuid, token, tranName).ConfigureAwait(false);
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

                    //قلم ماليات فاکتور
                    destination.AvarezTafsilGuid = source.AvarezTafsilGuid;
                    destination.AvarezMoeinGuid = source.AvarezMoeinGuid;
                    destination.TaxTafsilGuid = source.TaxTafsilGuid;
                    destination.TaxMoeinGuid = source.TaxMoeinGuid;

                    //مشخصات مشتري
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
                    // DateSh is derived from the Gregorian Date by
                    // PacketParser.Calendar.MiladiToCalture, not copied from a stored column.
                    destination.DateSh = PacketParser.Calendar.MiladiToCalture(source.Date);
                    destination.Status = source.Status;
                    destination.Sum = source.Sum;
                    destination.SumKala = source.SumKala;
                    // This difference is replaced further down when source.SumService is copied,
                    // so the returned value is the source's own SumService. For example, Sum 1000
                    // and SumKala 700 give 300 here only until that later assignment.
                    destination.SumService = (source.Sum - source.SumKala);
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
                    destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                    destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                    destination.AttachmentNo = source.AttachmentNo;

                    destination.StatusId = source.StatusId;

                    destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                    // When the TafsilItem navigation is null, for example because it was not
                    // loaded with the order, the group guid falls back to Guid.Empty instead of
                    // throwing.
                    destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;

                    destination.DateUtc = source.DateUtc;

                    //نام بازاريابان
                    var bazaryabName = "";
                    if (destination.B1TafsilGuid is not null && destination.B1TafsilGuid != Guid.Empty)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.kanoon, destination.B1TafsilGuid.Value, token, tranName).ConfigureAwait(false);
                        // When the lookup returns null the name part is empty, but the separator
                        // is still appended.
                        bazaryabName = $"{bazaryabName}{tafsil?.Name} - ";
                    }
                    if (destination.B2TafsilGuid is not null && destination.B2TafsilGuid != Guid.Empty)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.kanoon, destination.B2TafsilGuid.Value, token, tranName).ConfigureAwait(false);
                        bazaryabName = $"{bazaryabName}{tafsil?.Name} - ";
                    }
                    if (destination.B3TafsilGuid is not null && destination.B3TafsilGuid != Guid.Empty)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.kanoon, destination.B3TafsilGuid.Value, token, tranName).ConfigureAwait(false);
                        bazaryabName = $"{bazaryabName}{tafsil?.Name} - ";
                    }
                    if (destination.B4TafsilGuid is not null && destination.B4TafsilGuid != Guid.Empty)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.kanoon, destination.B4TafsilGuid.Value, token, tranName).ConfigureAwait(false);
                        // No separator follows the fourth slot, so a trailing " - " is left only
                        // when B4 is not set.
                        bazaryabName = $"{bazaryabName}{tafsil?.Name}";
                    }
                    destination.BazaryabFullName = bazaryabName;

                    // The name is looked up only for a non-empty guid. A null lookup result stores
                    // an empty string; otherwise IntroductionMethodName is not assigned here.
                    if ((source?.IntroductionMethodGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var introductionMethod = await IntroductionMethodBusiness.GetAsync(contextGuid, source.IntroductionMethodGuid.Value, token).ConfigureAwait(false);
                        destination.IntroductionMethodName = introductionMethod?.Name ?? "";
                    }

                    // These settlement, tax-impact and effect flags are copied as stored, with no
                    // lookup or conversion.
                    destination.KardexAffective = source.KardexAffective;
                    destination.SanadAffective = source.SanadAffective;
                    destination.TasvieDate = source.TasvieDate;
                    destination.TasvieDateMoaser = source.TasvieDateMoaser;
                    destination.TaxImpact = source.TaxImpact;

                    destination.CashBackCouponGuid = source.CashBackCouponGuid;
                    destination.IsCashBackProgressed = source.IsCashBackProgressed;

                    destination.ServiceMoeinGuid = source.ServiceMoeinGuid;
                    // This assignment wins over the difference computed earlier, so the report
                    // shows the stored service sum.
                    destination.SumService = source.SumService;

                    destination.ValidityDate = source.ValidityDate;


                    // Only the newest log entry by InsertDate is used. A null TaxOrderLog
                    // collection or an empty one leaves every tax field unassigned.
                    var res = source?.TaxOrderLog?.OrderByDescending(q => q.InsertDate).FirstOrDefault();
                    if (res is not null)
                    {
                        // NewState is taken unless GetValueOrDefault returns None, in which case
                        // OldState is reported. GetValueOrDefault returns the enum default when
                        // NewState is null, so this also covers the null case whenever that
                        // default is None.
                        destination.TaxResult = res.NewState.GetValueOrDefault() == EnTaxResult.None
                            ? res.OldState
                            : res.NewState.Value;

                        destination.TaxRefrenceNumber = res.TaxRefrenceNumber;
                        destination.TaxResultErrorCode = res.TaxResultErrorCode;
                        destination.TaxResultMessage = res.TaxResultMessage;
                        destination.TaxSendDate = res.TaxSendDate;
                        destination.TaxUid = res.TaxUid;
                        // A missing tax order id becomes an empty string, while the other tax
                        // fields keep any nulls from the log entry.
                        destination.TaxOrderId = res.TaxOrderId ?? "";
                    }

                    return destination;
                }
                catch (OperationCanceledException )
                {
                    // Cancellation passes straight to the caller without being logged, which keeps
                    // it apart from real failures.
                    throw;
                }
                catch (Exception ex)
                {
                    // An error carrying either of these two messages is turned into a plain
                    // OperationCanceledException. Callers then handle a user cancel or a closed
                    // connection the same way as token cancellation, and nothing is logged. The
                    // new exception does not carry the original as its inner exception.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Any other error is written to WebErrorLog first and then rethrown with
                        // throw, which keeps the original stack trace.
                        WebErrorLog.Instance.StartLog(ex, "");
                        throw;
                    }
                }
            }
            /// <summary>
            /// The work is handed to the MapListAsync extension on the source sequence, with this
            /// mapper as the per-item mapper and 20 as its last argument. Each element therefore
            /// goes through MapAsync above, including its tafsil, introduction method and tax log
            /// lookups.
            /// </summary>
            public Task<List<OrderReportBusiness>> MapListAsync(string contextGuid, IEnumerable<Order> source, List<OrderReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion
    }
}
