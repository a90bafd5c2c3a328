using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v2;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        public async Task<PacketParser.Entities.WebCus> CreateNewCus(WooCommerceNET.WooCommerce.v3.Customer wooCus, PacketParser.Entities.WebCus cus, short depId,
         CancellationToken token)
        {
            using var jaegerLocal = new JaegerMonitor();
            try
            {
                #region get mob+tel
                var mob_meta = wooCus.meta_data.FirstOrDefault(p => p.key == "billing_phone");
                string mob = mob_meta?.value.ToString() ??"";
                // tel also starts with billing_phone, the same key as mob, and then
                // billing_address_1 is appended with no separator. For example, "0211234" and
                // "Main St" become "0211234Main St". The result goes into Address1.
                string tel = wooCus.meta_data.FirstOrDefault(p => p.key == "billing_phone")?.value.ToString() ?? "";
                tel += wooCus.meta_data.FirstOrDefault(p => p.key == "billing_address_1")?.value.ToString() ?? "";
                // If billing_phone does not start with "09", mob is replaced by phone_number. It
                // falls back to "" when that key is missing, even if billing_phone had a value.
                if (!mob.StartsWith("09"))
                {
                    mob = wooCus.meta_data.FirstOrDefault(p => p.key == "phone_number")?.value.ToString()??"";
                }
                // Avatar URLs containing "gravatar.com" are skipped. In that case PicFace keeps
                // whatever value the caller supplied.
                if (!string.IsNullOrEmpty(wooCus.avatar_url) && !wooCus.avatar_url.Contains("gravatar.com"))
                {
                    cus.PicFace = wooCus.avatar_url;
                }
                #endregion

                var groups = Server.Core.Connection.Dal.Initializer.Dal.CusGroup.GetAll(depId, new DateTime(1970, 1, 1), token);
                var titles = await Server.Core.Connection.Dal.Initializer.Dal.CusTitle.GetAll(depId, new DateTime(1970, 1, 1), token);
                // The first title and the first group returned become the defaults. If either list
                // is empty, the thrown exception is caught below and the method returns null
                // rather than throwing.
                cus.TitleGuid = titles?.FirstOrDefault()?.Guid ?? throw new Exception("هیچ عنوان شخصی تعریف نشده است");
                cus.GroupGuid = groups.FirstOrDefault()?.Guid ?? throw new Exception("هیچ گروهی اشخاصی تعریف نشده است");
                cus.Code = "";
                cus.Name = wooCus.first_name;
                cus.Family = wooCus.last_name;
                cus.User = wooCus.username;
                cus.Mob1 = mob;
                cus.Address1 = tel;
                cus.Email = wooCus.email;
                cus.RSTR9 = wooCus.email;
                // Dates with a year later than the current one are clamped to now. A future date
                // within the current year is kept.
                cus.Date = wooCus.date_created ?? DateTime.Now;
                if (cus.Date.Year > DateTime.Now.Year)
                    cus.Date = DateTime.Now;
                // Family falls back in order to User, Email, then Mob1. If all of these are empty,
                // the ArgumentException is caught and the method returns null.
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.User;
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.Email;
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.Mob1;
                if (string.IsNullOrEmpty(cus.Family))
                    throw new ArgumentException("family is null!!");
                return cus;
            }
            catch (Exception ex)
            {
                // On any failure the customer is logged as JSON and null is returned, so callers
                // must check for null.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "cus:" + wooCus.ToStringJson());
                return null;
            }

        }

        public async Task<ReturnedSaveFuncInfo> CreateNewOrder(WooCommerceNET.WooCommerce.v3.Order wooOrder, WebOrder order,
            WooInstance wooInstance, StringBuilder sb, CancellationToken token, bool ignoreSemaphore = false)
        {
            using var jaegerLocal = new JaegerMonitor();
            try
            {
                var status = ReturnedSaveFuncInfo.GetResult(-1, "");
                order.Comment = wooOrder.customer_note;
                // The shop sends amounts as strings. Each is parsed as double and then converted
                // to long, which rounds away the fraction. For example, "12.6" becomes 13.
                order.Discount = Convert.ToInt64(Convert.ToDouble(wooOrder.discount_total));
                order.Price = Convert.ToInt64(Convert.ToDouble(wooOrder.cart_tax)); //مالیات
                order.Plus = Convert.ToInt64(Convert.ToDouble(wooOrder.shipping_total));
                var firstOrDefault = wooOrder.tax_lines.FirstOrDefault();
                // Extra is set only when the first tax line has that exact key. Otherwise Extra
                // keeps its incoming value.
                if (firstOrDefault?.key == "migs-standard-rand")
                {
                    order.Extra = firstOrDefault.amount;
                }

                var user = await Server.Core.Connection.Dal.Initializer.Dal.Users.ApiGetOneFromRstrCustom(wooInstance.DepGuid.To(0), token);

                // Without a user for this department nothing is mapped or saved, and
                // BadReqDataNames is returned.
                if (user == null)
                {
                    status.Status = ErrStatus.Es.BadReqDataNames;
                    status.Message = "IuserAcc not define!!";
                    return status;
                }

                var orderWebList = new List<WebOrderDetail>();
                var depId = wooInstance.DepGuid.To(0);
                foreach (var item in wooOrder.line_items)
                {
                    var quanity = item.quantity; //required
                    // Quantity times unit price becomes a rounded total. For example, 3 at 12.5
                    // gives 37.5, which is then converted to long. This same value is used as the
                    // mapping lookup key and as the line Price.
                    var itemProduct = (item.price * quanity).To(0L); //required
                    long itemTax = item.total_tax.To(0L);
                    long itemtotal = item.total.To(0L);
                    // itemTaxGuid is never reassigned, so every line's ItemTaxGuidRef is
                    // Guid.Empty.
                    var itemTaxGuid = Guid.Empty;
                    var itemProductGuid = Guid.Empty;

                    try
                    {
                        #region map woo product item to local variation

                        var map = await Server.Core.Connection.Dal.Initializer.Dal.WebWooMapping.GetOne(itemProduct, MapType.ThisIsProduct, wooInstance.DepGuid.To(0), token);

                        // The variation lookup is tried only when the direct lookup finds nothing
                        // and the item has a variation id greater than zero. A product without a
                        // variation id that has no direct map ends the whole order.
                        if (map == null && item.variation_id > 0)
                        {
                            var variationMap = await SharedWpApi.PreAction.WpApi.WebApiServer.GetVariationMap(wooInstance.DepGuid.To(0), token, (int)item.product_id,
                               (int)item.variation_id);
                            if (variationMap != null)
                            {
                                map = await Server.Core.Connection.Dal.Initializer.Dal.WebWooMapping.GetOne(variationMap.productGuidIdFk,
                                    MapType.ThisIsProduct, wooInstance.DepGuid.To(0), token);
                            }
                        }

                        // One item that cannot be mapped rejects the whole order with Invalid.
                        // Lines built before it are discarded and SetFacOrder is never called, so
                        // no partial order gets saved.
                        if (map == null)
                        {
                            status.Status = ErrStatus.Es.Invalid;
                            status.Message = "map is null!!";
                            return (status);
                        }

                        #endregion

                        itemProductGuid = map.Guid; //required
                        var rowOrderDetail = new PacketParser.Entities.WebOrderDetail
                        {
                            Guid = Guid.Empty,
                            OrderGuidRef = order.Guid,
                            IuserAccGuidRef = user.Guid,
                            DestDepGuidRef = order.DestDepGuidRef,
                            FinanOptionGuidRef = order.FinanOptionGuidRef,
                            ItemProductGuidRef = itemProductGuid,
                            ItemTaxGuidRef = itemTaxGuid,
                            Comment = item.name,
                            Count = quanity,
                            PriceWithOutExtra = itemtotal, //Extra money 
                            Tax = itemTax,
                            State = order.State,
                            Type = order.Type,
                            Price = itemProduct,
                            Date = wooOrder.date_created ?? DateTime.Now
                        };

                        orderWebList.Add(rowOrderDetail);
                    }
                    catch (Exception exception)
                    {
                        // Per-item failures log sb, not the order, and return ErrInLocalDataBase
                        // with the exception message.
                        WebErrorLog.ErrorLogInstance.StartLog(exception, sb.ToStringJson());
                        status.Status = ErrStatus.Es.ErrInLocalDataBase;
                        status.Message = exception.Message;
                        return status;
                    }
                }

                // All detail lines are saved together with the order in one call. ignoreSemaphore
                // is passed through unchanged.
                var resSaveOrder =
                    await Server.Core.Connection.Dal.Initializer.Dal.WebOrder.SetFacOrder(user, user, wooInstance.DepGuid.To(0), order,
                        orderWebList, token, ignoreSemaphore);
                return resSaveOrder;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, sb.ToStringJson());
                return ReturnedSaveFuncInfo.GetResult(ErrStatus.Es.Exception, ex.Message);
            }
        }
    }
}
