using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using PacketParser.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
    {
        /// <summary>
        /// Writes the tax authority's reply onto an already stored order inside the caller's named
        /// transaction. Nothing is saved here: the entity is only marked Modified on the
        /// transaction's context, so the change reaches the database only when the caller saves or
        /// commits that transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetTaxResultAsync(PacketParser.EventArgs.TaxService.TaxInvoiceResultEventArgs result
            , CancellationToken token, string tranName)
        {
            // A transaction name is required because the context is looked up by it. Both null and
            // empty are rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var monitor3 = new PacketParser.Entities.JaegerMonitor("SetTaxResultAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // FindAsync looks in the context's tracked entities before querying, so an order
                // added or changed earlier in the same transaction is found and updated here.
                var OrderEntity = await dbcontext.Order.FindAsync(result.OrderGuid);
                // A missing order is reported through the returned info rather than thrown, so
                // callers must check the result for errors.
                if (OrderEntity == null)
                {
                    return ret.AddError($"Order with Guid:{result.OrderGuid} and Type:{result.OrderType.GetDisplay()} not found!!");
                }
                OrderEntity.TaxResult = result.TaxResult;
                OrderEntity.TaxRefrenceNumber = result.TaxRefrenceNumber;
                OrderEntity.TaxResultErrorCode = result.TaxResultErrorCode;
                OrderEntity.TaxResultMessage = result.TaxResultMessage;
                OrderEntity.TaxSendDate = result.TaxSendDate;
                // Uses local server time, not UTC, so this timestamp follows the host's clock and
                // time zone.
                OrderEntity.Modified = DateTime.Now;
                OrderEntity.TaxUid = result.Uid;
                OrderEntity.TaxOrderId = result.InternaleSerial;
                // Marking the whole entry Modified makes the next save write every column of the
                // row, not only the tax fields set above. Any other change already tracked on this
                // entity goes out in the same update.
                dbcontext.Entry(OrderEntity).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }
        #region Mappers
        private partial class mapper : IItemAsyncMapper<OrderBusiness, JallaLio.Entities.Order>
            , IItemAsyncMapper<JallaLio.Entities.Order, OrderBusiness>
            , IItemAsyncMapper<JallaLio.Entities.Order, OrderReportBusiness>
        {
            public async Task<JallaLio.Entities.Order> MapAsync(string contextGuid
                  , OrderBusiness source
                  , JallaLio.Entities.Order destination = null
                  , string tranName = "", CancellationToken token = default)
            {
                using var monitor3 = new PacketParser.Entities.JaegerMonitor("MapAsync");
                try
                {
                    // A null source maps to null, and a destination passed in is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // When a destination is supplied it is updated in place. That lets a tracked
                    // entity be refreshed without being reattached.
                    destination ??= new();
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.AndroidIme = source.AndroidIme;
                    destination.AndroidImeLong = source.AndroidImeLong;
                    destination.Avarez = source.Avarez;
                    destination.B1 = source.B1;
                    destination.B1TafsilGuid = source.B1TafsilGuid;
                    destination.B2TafsilGuid = source.B2TafsilGuid;
                    destination.B3TafsilGuid = source.B3TafsilGuid;
                    destination.B4TafsilGuid = source.B4TafsilGuid;
                    destination.B2 = source.B2;
                    destination.B3 = source.B3;
                    destination.B4 = source.B4;
                    destination.BarnameNo = source.BarnameNo;
                    destination.BazaryabFullName = source.BazaryabFullName;
                    // Before and after balances are read only when an accounting system is
                    // configured for this context. Otherwise they are not assigned, so a reused
                    // destination keeps its old values and a new one keeps the entity defaults.
                    if (ClsCache.GetCache(contextGuid).Source !=  PacketParser.Entities.ENSource.NoAccSystem)
                    {
                        destination.AfterAccount = await source.GetAfterAccountAsync(PacketParser.Entities.EnSystem.Acc, token, tranName);
                        destination.BeforeAccount = await source.GetBeforeAccountAsync(PacketParser.Entities.EnSystem.Acc, token, tranName);
                    }

                    // From here the derived values (name, Id2, sums, sanad number) are awaited one
                    // after another on the same transaction name. Each may query the database, so
                    // mapping a single order can cost several round trips.
                    destination.CustomerFullName = await source.GetFullNameAsync(PacketParser.Entities.EnSystem.Acc, token, tranName);
                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.GetDate();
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
                    destination.TafsilGuid = source.GetTafsilGuid();
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Id2 = await source.GetId2Async(PacketParser.Entities.EnSystem.Acc, tranName, token);
                    destination.Ip = source.Ip;
                    destination.Keraye = source.Keraye;
                    destination.FareMoeinGuid = source.FareMoeinGuid;
                    destination.FareTafsilGuid = source.FareTafsilGuid;
                    destination.LkSerial = source.LkSerial;
                    // PardakhtSum and ReceptionSum are stored as computed totals from the business
                    // object. The reverse mapping does not read them back.
                    destination.PardakhtSum = await source.PardakhtSumAsync(PacketParser.Entities.EnSystem.Acc, token, tranName);
                    destination.PrintCount = source.PrintCount;
                    destination.PrintDate = source.PrintDate;
                    destination.TransferDate = source.TransferDate;
                    destination.ReceptionSum = await source.ReceptionSumAsync(PacketParser.Entities.EnSystem.Acc, token, tranName);
                    destination.SanadNo = await source.GetSanadNumberAsync(token, tranName);
                    destination.SanadSt = source.SanadSt;
                    destination.Sum = source.Sum;
                    destination.SumKala = source.SumKala;
                    destination.TasvieDay = source.TasvieDay;
                    destination.Tax = source.Tax;
                    destination.TotalBazaryab = source.TotalBazaryab;
                    destination.TotalDiscount = source.TotalDiscount;
                    destination.TotalHazine = source.TotalHazine;
                    destination.TotalHazine1 = source.TotalHazine1;
                    destination.TotalHazine2 = source.TotalHazine2;
                    destination.TotalHazine3 = source.TotalHazine3;
                    destination.TotalHazine4 = source.TotalHazine4;
                    destination.TotalHazine5 = source.TotalHazine5;
                    destination.TotalSum = source.TotalSum;
                    destination.UserAccGuid = source.UserAccGuid;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.PriceType = source.PriceType;
                    destination.IsTemp = source.GetIsTemp();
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
                    destination.SellerFactorNo = source.SellerFactorNo;
                    destination.ProductMoeinGuid = source.ProductMoeinGuid;
                    destination.ProductTafsilGuid = source.ProductTafsilGuid;
                    destination.DiscountTafsilGuid = source.DiscountTafsilGuid;
                    destination.DiscountMoeinGuid = source.DiscountMoeinGuid;
                    destination.AttachmentNo = source.AttachmentNo;
                    destination.StatusId = source.StatusId;
                    destination.IntroductionMethodGuid = source.IntroductionMethodGuid;
                    // MetaData is stored as a JSON string and parsed back into OrderMetaData when
                    // loading. Both directions must keep using the same Json helper so the format
                    // matches.
                    destination.MetaData = Json.ToStringJson(source.MetaData, false);
                    destination.KardexAffective = source.KardexAffective;
                    destination.SanadAffective = source.SanadAffective;
#if OLD_ORDER_SAVE // Another version's tax columns: OrderBusiness keeps none; the results live in TaxOrderLog (Remove_Tax_Fields_from_Order).
                    destination.TaxResult = source.TaxResult;
                    // Tax text fields are written as empty strings when null. On load only
                    // TaxOrderId is converted back to empty. The others come back exactly as
                    // stored, so an order saved with a null reference number reads back with "".
                    destination.TaxRefrenceNumber = source.TaxRefrenceNumber ?? "";
                    destination.TaxResultErrorCode = source.TaxResultErrorCode ?? "";
                    destination.TaxResultMessage = source.TaxResultMessage ?? "";
                    destination.TaxSendDate = source.TaxSendDate;
                    destination.TaxUid = source.TaxUid ?? "";
                    destination.TaxOrderId = source.TaxOrderId ?? "";
#endif
                    destination.TasvieDate = source.TasvieDate;
                    destination.TasvieDateMoaser = source.TasvieDateMoaser;
                    
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Builds the business model from a stored row. Balances, Id2, date, tafsil and temp
            /// flag go through setters rather than plain assignment, because the business object
            /// handles those values itself. Columns such as the sums, totals, tax, discount rows
            /// and customer full name are not assigned here.
            /// </summary>
            public async Task<OrderBusiness> MapAsync(string contextGuid
                 , JallaLio.Entities.Order source
                 , OrderBusiness destination = null
                 , string tranName = "", CancellationToken token = default)
            {
                using var monitor3 = new PacketParser.Entities.JaegerMonitor("MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A new business object is bound to the same context as the mapping call.
                    destination ??= new OrderBusiness(contextGuid);
                    destination.UserAccGuid = source.UserAccGuid;
                    destination.ReceptionGuid = source.ReceptionGuid  ;
                    destination.PardakhtGuid = source.PardakhtGuid  ;
                    destination.SetAfterAccount(source.AfterAccount)  ;
                    destination.AghsatGuid = source.AghsatGuid  ;
                    destination.AndroidIme = source.AndroidIme  ;
                    destination.AndroidImeLong = source.AndroidImeLong  ;
                    destination.TransferDate = source.TransferDate  ;
                    destination.B1TafsilGuid = source.B1TafsilGuid  ;
                    destination.B2TafsilGuid = source.B2TafsilGuid  ;
                    destination.B3TafsilGuid = source.B3TafsilGuid  ;
                    destination.B4TafsilGuid = source.B4TafsilGuid  ;
                    destination.BarnameNo = source.BarnameNo  ;
                    destination.BazaryabFullName = source.BazaryabFullName  ;
                    destination.SetBeforeAccount(source.BeforeAccount)  ;
                    destination.CpuSerial = source.CpuSerial  ;
                    // The date is set through the business object for the accounting system and
                    // awaited, so it may consult the database under the given transaction.
                    await destination.SetDateAsync(source.Date, PacketParser.Entities.EnSystem.Acc, token, tranName)  ;
                    destination.DateSabt = source.DateSabt  ;
                    destination.Description = source.Description  ;
                    destination.Discount = source.Discount  ;
                    destination.FactorType = source.FactorType  ;
                    destination.DailyFactorNo = source.DailyFactorNo  ;
                    destination.HazineTafsilGuid1 = source.HazineTafsilGuid1  ;
                    destination.HazineTafsilGuid2 = source.HazineTafsilGuid2  ;
                    destination.HazineTafsilGuid3 = source.HazineTafsilGuid3  ;
                    destination.HazineTafsilGuid4 = source.HazineTafsilGuid4  ;
                    destination.HazineTafsilGuid5 = source.HazineTafsilGuid5  ;
                    destination.HazineMoeinGuid1 = source.HazineMoeinGuid1  ;
                    destination.HazineMoeinGuid2 = source.HazineMoeinGuid2  ;
                    destination.HazineMoeinGuid3 = source.HazineMoeinGuid3  ;
                    destination.HazineMoeinGuid4 = source.HazineMoeinGuid4  ;
                    destination.HazineMoeinGuid5 = source.HazineMoeinGuid5  ;
                    destination.HddSerial = source.HddSerial  ;
                    await destination.SetTafsilGuid(source.TafsilGuid, PacketParser.Entities.EnSystem.Acc, false, token, tranName)  ;
                    destination.MoeinGuid = source.MoeinGuid  ;
                    destination.SetId2(source.Id2)  ;
                    destination.Ip = source.Ip  ;
                    destination.Keraye = source.Keraye  ;
                    destination.FareMoeinGuid = source.FareMoeinGuid  ;
                    destination.FareTafsilGuid = source.FareTafsilGuid  ;
                    destination.LkSerial = source.LkSerial  ;
                    destination.PrintCount = source.PrintCount  ;
                    destination.PrintDate = source.PrintDate  ;
                    destination.SanadNo = source.SanadNo  ;
                    destination.SanadSt = source.SanadSt  ;
                    destination.DeliveryId = source.DeliveryId  ;
                    destination.DeliveryMessage = source.DeliveryMessage  ;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage  ;
                    destination.DeliveryDate = source.DeliveryDate  ;
                    destination.Guid = source.Guid  ;
                    destination.Modified = source.Modified  ;
                    destination.PriceType = source.PriceType  ;
                    await destination.SetIsTempAsync(PacketParser.Entities.EnSystem.Acc, source.IsTemp, token, tranName)  ;
                    destination.HostRefrenced = source.HostRefrenced  ;
                    destination.B1MoeinGuid = source.B1MoeinGuid  ;
                    destination.B2MoeinGuid = source.B2MoeinGuid  ;
                    destination.B3MoeinGuid = source.B3MoeinGuid  ;
                    destination.B4MoeinGuid = source.B4MoeinGuid  ;
                    destination.AvarezTafsilGuid = source.AvarezTafsilGuid  ;
                    destination.AvarezMoeinGuid = source.AvarezMoeinGuid  ;
                    destination.TaxTafsilGuid = source.TaxTafsilGuid  ;
                    destination.TaxMoeinGuid = source.TaxMoeinGuid  ;
                    destination.CustName = source.CustName  ;
                    destination.CustFamily = source.CustFamily  ;
                    destination.CustMobile = source.CustMobile  ;
                    destination.CustAddress = source.CustAddress  ;
                    destination.CustZipCode = source.CustZipCode  ;
                    destination.CustTell = source.CustTell  ;
                    destination.PaymentMethod = source.PaymentMethod;
                    destination.ServerStatus = source.ServerStatus  ;
                    destination.DeliveryStatus = source.DeliveryStatus  ;
                    destination.Source = source.Source;
                    destination.SellerFactorNo = source.SellerFactorNo  ;
                    // Every order loaded through this mapper is flagged Modified. Code that relies
                    // on ChangeStatus to tell new orders from loaded ones sees loaded rows as
                    // modified.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.Edited;
                    destination.ProductMoeinGuid = source.ProductMoeinGuid  ;
                    destination.ProductTafsilGuid = source.ProductTafsilGuid  ;
                    destination.DiscountTafsilGuid = source.DiscountTafsilGuid  ;
                    destination.DiscountMoeinGuid = source.DiscountMoeinGuid  ;
                    destination.TasvieDay = source.TasvieDay  ;
                    destination.AttachmentNo = source.AttachmentNo  ;
                    destination.StatusId = source.StatusId  ;
                    destination.IntroductionMethodGuid = source.IntroductionMethodGuid  ;
                    destination.MetaData = Json.FromJson< PacketParser.Entities.MetaData.OrderMetaData>(source.MetaData);
                    destination.KardexAffective = source.KardexAffective;
                    destination.SanadAffective = source.SanadAffective ;
#if OLD_ORDER_SAVE // Another version's tax columns (see above).
                    destination.TaxResult = source.TaxResult ;
                    destination.TaxRefrenceNumber = source.TaxRefrenceNumber ;
                    destination.TaxResultErrorCode = source.TaxResultErrorCode  ;
                    destination.TaxResultMessage = source.TaxResultMessage ;
                    destination.TaxSendDate = source.TaxSendDate;
                    destination.TaxUid = source.TaxUid ;
                    // Only TaxOrderId is normalised to empty here. The other tax strings keep
                    // whatever the column holds, including null.
                    destination.TaxOrderId = source.TaxOrderId ?? "";
#endif
                    destination.TasvieDate = source.TasvieDate;
                    destination.TasvieDateMoaser = source.TasvieDateMoaser;
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return destination;
            }
            /// <summary>
            /// Maps each business order to a row through this mapper. The cancellation token is not
            /// passed on to the list helper.
            /// </summary>
            public Task<List<JallaLio.Entities.Order>> MapListAsync(string contextGuid
                , IEnumerable<OrderBusiness> source
                , List<JallaLio.Entities.Order> destination = null
                , string tranName = ""
                , CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Reverse list mapping, built on the same helper and the same constant as the forward
            /// direction.
            /// </summary>
            public Task<List<OrderBusiness>> MapListAsync(string contextGuid
                , IEnumerable<JallaLio.Entities.Order> source
                , List<OrderBusiness> destination = null
                , string tranName = ""
                , CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion
    }
}
