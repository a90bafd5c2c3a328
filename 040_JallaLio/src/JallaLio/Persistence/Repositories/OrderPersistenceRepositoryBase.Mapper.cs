/*
 * Turns a stored order entity into a report object by copying its fields one by one and then
 * filling in display names from awaited lookups. MapAsync either fills a destination the caller
 * passes in or creates a new one bound to the context guid. It copies the stored values, derives
 * DateSh from Date, and calls TafsilBusiness and IntroductionMethodBusiness to build the bazaryab
 * and introduction-method names. MapListAsync passes a sequence and this mapper to the library's
 * list-mapping extension. Any exception thrown while mapping a single order is logged through
 * Serilog and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEntityRepository<OrderBusiness, OrderReportBusiness>, IEditableDelivery, IDisposable
    {
        #region Private Mapper

        private partial class mapper : PacketParser.Mapping.IItemAsyncMapper<OrderBusiness, Entities.Order>, PacketParser.Mapping.IItemAsyncMapper<Entities.Order, OrderBusiness>, PacketParser.Mapping.IItemAsyncMapper<Entities.Order, OrderReportBusiness>
        {
            #region Other

            /// <summary>
            /// Changes a caller-supplied destination in place and returns that same instance, so a
            /// reused object has most of its fields overwritten. A null source returns null.
            /// tranName and token are used only by the awaited lookups further down.
            /// </summary>
            public async Task<OrderReportBusiness> MapAsync(string contextGuid, Entities.Order source, OrderReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using block covers the whole mapping, including the awaited lookups, so the
                // monitor is disposed whether the method returns or throws.
                using (var monitor = new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        // A null source returns null even when the caller passed a destination,
                        // and that destination is left untouched.
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }


                        // Only a newly created destination gets contextGuid. A reused one keeps
                        // whatever context it was built with.
                        if (destination == null)
                            destination = new OrderReportBusiness(contextGuid);

                        // These are plain copies. B1TafsilGuid to B4TafsilGuid must be assigned
                        // before the lookups below, because those lookups read the ids back from
                        // destination, not from source.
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
                        // DateSh is computed from source.Date on every call rather than copied, so
                        // it always matches the Date assigned above.
                        destination.DateSh = PacketParser.Calendar.MiladiToShamsi(source.Date);
                        destination.PardakhtSum = source.PardakhtSum;
                        destination.ReceptionSum = source.ReceptionSum;
                        destination.Status = source.Status;
                        destination.Sum = source.Sum;
                        destination.SumKala = source.SumKala;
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
                        // The group guid comes from the TafsilItem navigation. When that is null,
                        // for example because it was not loaded, the report gets Guid.Empty
                        // instead of throwing.
                        destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;
                        // A null TaxOrderId becomes an empty string, so report consumers never see
                        // null here.
                        destination.TaxOrderId = source.TaxOrderId ?? "";
                        // The name is built by appending each present bazaryab, with " - " after
                        // the first three and no separator after B4. Example: with only B1 and B3
                        // set and their names "A" and "C", the result is "A - C - ". With only B4
                        // set to "D", the result is "D".
                        string bazaryabFullName = "";
                        // A slot is skipped when its guid is null or Guid.Empty. The lookups are
                        // awaited one after another, so one order can cost up to four sequential
                        // calls.
                        if (destination.B1TafsilGuid != null && destination.B1TafsilGuid != Guid.Empty)
                        {
                            // TafsilBusiness.GetAsync takes tranName before token, the reverse of
                            // the IntroductionMethodBusiness call below. If the lookup returns
                            // null, bazaryab?.Name is null and the concatenation adds only " - ".
                            var bazaryab = await TafsilBusiness.GetAsync(contextGuid, PacketParser.Entities.EnSystem.MyERP, destination.B1TafsilGuid.Value, tranName, token);
                            bazaryabFullName += bazaryab?.Name + " - ";
                        }
                        if (destination.B2TafsilGuid != null && destination.B2TafsilGuid != Guid.Empty)
                        {
                            // Same lookup as for B1, keyed by the B2 guid. A missing tafsil still
                            // appends the separator.
                            var bazaryab = await TafsilBusiness.GetAsync(contextGuid, PacketParser.Entities.EnSystem.MyERP, destination.B2TafsilGuid.Value, tranName, token);
                            bazaryabFullName += bazaryab?.Name + " - ";
                        }
                        if (destination.B3TafsilGuid != null && destination.B3TafsilGuid != Guid.Empty)
                        {
                            // Same lookup, keyed by the B3 guid.
                            var bazaryab = await TafsilBusiness.GetAsync(contextGuid, PacketParser.Entities.EnSystem.MyERP, destination.B3TafsilGuid.Value, tranName, token);
                            bazaryabFullName += bazaryab?.Name + " - ";
                        }
                        if (destination.B4TafsilGuid != null && destination.B4TafsilGuid != Guid.Empty)
                        {
                            var bazaryab = await TafsilBusiness.GetAsync(contextGuid, PacketParser.Entities.EnSystem.MyERP, destination.B4TafsilGuid.Value, tranName, token);
                            // The last slot appends only the name, with no trailing separator.
                            bazaryabFullName += bazaryab?.Name;
                        }
                        // This is assigned even when every slot was skipped, so a reused
                        // destination ends up with an empty string rather than a stale name.
                        destination.BazaryabFullName = bazaryabFullName;
                        // source is already known to be non-null at this point. When the guid is
                        // null or empty, IntroductionMethodName is not assigned at all: a reused
                        // destination keeps its previous value and a new one keeps its default.
                        if ((source?.IntroductionMethodGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            // Reading .Value is guarded by the check above. This call takes token
                            // before tranName. A null result produces an empty name.
                            var introductionMethod = await IntroductionMethodBusiness.GetAsync(contextGuid, source.IntroductionMethodGuid.Value, token, tranName);
                            destination.IntroductionMethodName = introductionMethod?.Name ?? "";
                        }
                        // These copies run after the awaited lookups. If a lookup throws, these
                        // fields and the tax and tasvie fields below are never assigned on a
                        // caller-supplied destination.
                        destination.KardexAffective = source.KardexAffective;
                        destination.SanadAffective = source.SanadAffective;

                        destination.TaxResult = source.TaxResult;
                        destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                        destination.TaxResultErrorCode = source.TaxResultErrorCode;
                        destination.TaxResultMessage = source.TaxResultMessage;
                        destination.TaxSendDate = source.TaxSendDate;
                        destination.TaxUid = source.TaxUid;
                        destination.TasvieDate = source.TasvieDate;
                        destination.TasvieDateMoaser = source.TasvieDateMoaser;
                    }
                    catch (Exception ex)
                    {
                        // The log call uses an empty message template and relies on the attached
                        // exception. The bare throw rethrows the original exception with its stack
                        // intact. A caller-supplied destination may already be partly filled at
                        // this point.
                        Serilog.Log.Error(ex, "");
                        throw;
                    }

                    // Returning inside the using block means the monitor is disposed after the
                    // fully mapped destination is returned.
                    return destination;
                }
            }

            /// <summary>
            /// All the list work is delegated to the PacketParser.Mapping extension, with this
            /// instance passed as the per-item mapper. The literal 20 is passed as the extension's
            /// final argument. The method itself does no awaiting, checking or logging of its own.
            /// </summary>
            public Task<List<OrderReportBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Order> source, List<OrderReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => source.MapListAsync(contextGuid, this, destination, tranName, 20);
            #endregion
        }
        #endregion
    }
}
