/*
 * Converts a SarNakh record in one of two ways. It can copy the record into another
 * SarNakhBusiness, rebuilding its location and number children through the two child mappers, or
 * flatten it into a CusBusiness customer. For the customer, location entries are routed by Ordinal
 * into address fields, meta details or appended Description lines, the first email becomes the
 * customer's Email, and each number becomes a TafsilNumberBusiness. Both conversions create a
 * destination when none is given, return null for a null source, and log any exception through
 * WebErrorLog before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.BIL;
using EntityCache.Business.Enum;
using EntityCache.Business.Global;
using EntityCache.Business.Global.BIL;
using EntityCache.Business.Global.Tasks;
using EntityCache.Business.Global.Tasks.BIL;
using EntityCache.Business.Trade;
using EntityCache.Business.Trade.BIL;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhMapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Global.Tasks.SarNakhBusiness,
            SarNakhBusiness>,
        PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Global.Tasks.SarNakhBusiness,
            CusBusiness>
    {
        #region Singleton
        /// <summary>
        /// This is a single shared instance with no instance fields, so each MapAsync call works
        /// only on its arguments.
        /// </summary>
        public static SarNakhMapper Instance { get; private set; } = new SarNakhMapper();
        #endregion

        public async Task<SarNakhBusiness> MapAsync(string contextGuid, SarNakhBusiness source, SarNakhBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                // Without a destination, a fresh SarNakhBusiness bound to contextGuid is created,
                // so the result is either the caller's instance or a new one.
                if (destination == null)
                    destination = new EntityCache.Business.Global.Tasks.SarNakhBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Company = source.Company;
                destination.FullName = source.FullName;
                destination.CashierGuid = source.CashierGuid;
                destination.StatusId = source.StatusId;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.MetaData = source.MetaData;
                destination.Description = source.Description;
                destination.IntroductionGuid = source.IntroductionGuid;
                destination.CreationDate = source.CreationDate;


                // Scalar fields are copied first, so destination already carries source.Guid when
                // it is handed to the child factories. Each location is mapped into a new child
                // from GetFactoryAsync, which meets the location mapper's rule that the
                // destination must not be null, and is then appended. The mapper replaces the
                // child's SarNakhGuid with the source item's value.
                if (source.LocationList?.Any() == true)
                {
                    foreach (var item in source.LocationList)
                    {
                        var mapItem = await SarNakhLocationMapper.Instance.MapAsync(contextGuid, item, await SarNakhLocationBusiness.GetFactoryAsync(contextGuid, destination, token).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                        await destination.AddDetailLocationListAsync(mapItem).ConfigureAwait(false);
                    }
                }
                // Numbers follow the same pattern: the factory makes the child,
                // SarNakhNumbersMapper copies into it, and AddDetailNumbersListAsync appends it.
                if (source.NumbersList?.Any() == true)
                {
                    foreach (var item in source.NumbersList)
                    {
                        var mapItem = await SarNakhNumbersMapper.Instance.MapAsync(contextGuid, item, await SarNakhNumbersBusiness.GetFactoryAsync(contextGuid, destination, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                        await destination.AddDetailNumbersListAsync(mapItem);
                    }
                }
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public async Task<CusBusiness> MapAsync(string contextGuid, SarNakhBusiness source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }

                if (destination == null)
                    destination = new EntityCache.Business.CusBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Company = source.Company;
                // FullName is stored in Family. CashierGuid, StatusId, MetaData, IntroductionGuid
                // and CreationDate are not copied to the customer.
                destination.Family = source.FullName;

                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                
                // A set, non-empty IntroductionGuid triggers a lookup. When the introduction
                // method is found, a new line with a translated label and its Name is appended to
                // Description; when it is not found, nothing is added.
                if (source?.IntroductionGuid != null && source.IntroductionGuid != Guid.Empty)
                {
                    var intro = await IntroductionMethodBusiness.GetAsync(contextGuid, source.IntroductionGuid.Value, token, tranName).ConfigureAwait(false);
                    if (intro!=null)
                        destination.Description += "\r\n" + PacketParser.Utilities.GetTranslate(" نحوه آشنایی") + ": " + intro.Name;
                }

                if (source.LocationList?.Any() == true)
                {
                    // Ordinals pick the slot: 1 goes to Address1, 2 to Address2, 3 and 4 to the
                    // Meta_5 and Meta_6 details, and 5 or more to Description lines. Entries with
                    // ordinal 0 or below get no address slot. SingleOrDefault throws if two
                    // entries share one of ordinals 1 to 4, and that exception is logged and
                    // rethrown.
                    var add1Item = source.LocationList.SingleOrDefault(q => q.Ordinal == 1);
                    var add2Item = source.LocationList.SingleOrDefault(q => q.Ordinal == 2);
                    var addHomeItem = source.LocationList.SingleOrDefault(q => q.Ordinal == 3);
                    var addOfficeItem = source.LocationList.SingleOrDefault(q => q.Ordinal == 4);
                    var descAddItems = source.LocationList.Where(q => q.Ordinal >= 5);
                    // The website and email lists ignore the address ordinals. Any entry with a
                    // non-empty value counts, and entries are sorted by Ordinal so the output
                    // lines follow that order.
                    var webListItems = source.LocationList.Where(q => !string.IsNullOrEmpty(q.WebSite)).OrderBy(q => q.Ordinal)?.ToList();
                    var emailList = source.LocationList.Where(q => !string.IsNullOrEmpty(q.Email)).OrderBy(q => q.Ordinal)?.ToList();
                    if (add1Item != null)
                    {
                        destination.Address1 = add1Item.FullAddress;
                    }
                    if (add2Item != null)
                    {
                        destination.Address2 = add2Item.FullAddress;
                    }

                    if (addHomeItem != null)
                        destination.AddDet(CustomerMetaKey.Meta_5, addHomeItem.FullAddress);
                    if (addOfficeItem != null)
                        destination.AddDet(CustomerMetaKey.Meta_6, addOfficeItem.FullAddress);

                    // Example: entries with ordinals 1, 3 and 6 fill Address1, the Meta_5 detail
                    // and one Description line for ordinal 6.
                    if (descAddItems?.Any() == true)
                    {
                        foreach (var item in descAddItems)
                        {
                            destination.Description += "\r\n" + PacketParser.Utilities.GetTranslate(" آدرس") + $" {item.Ordinal}: {item.FullAddress}";
                        }
                    }
                    if (webListItems?.Any() == true)
                    {
                        foreach (var item in webListItems)
                        {
                            destination.Description += "\r\n " + PacketParser.Utilities.GetTranslate("وب سایت ") + $"{item.Ordinal}: {item.WebSite}";
                        }
                    }
                    if (emailList?.Any() == true)
                    {
                        // The lowest-ordinal email becomes the customer's Email and the rest go to
                        // Description. Because the filter compares Ordinal rather than the item,
                        // it also drops any other email that shares the first one's ordinal.
                        // Example: emails at ordinals 2 and 5 take Email from ordinal 2 and add
                        // one line for ordinal 5.
                        var firstItem = emailList.First();
                        destination.Email = firstItem.Email;
                        var otherItems = emailList.Where(q => q.Ordinal != firstItem.Ordinal);
                        if (otherItems?.Any() == true)
                        {
                            foreach (var item in otherItems)
                            {
                                destination.Description += "\r\n" + PacketParser.Utilities.GetTranslate(" پست الکترونیک") + $" {item.Ordinal}: {item.Email}";
                            }
                        }
                    }

                }

                if (source.NumbersList?.Any() == true)
                {
                    foreach (var item in source.NumbersList)
                    {
                        // Each number is converted into a fresh TafsilNumberBusiness rather than a
                        // factory-made SarNakh child, then attached through AddTafsilNumbers.
                        var tafsil = await SarNakhNumbersMapper.Instance.MapAsync(contextGuid, item, new TafsilNumberBusiness(contextGuid), tranName, token).ConfigureAwait(false);
                        destination.AddTafsilNumbers(tafsil);
                    }
                }
                // Trim removes the leading line break left when the base description was empty,
                // e.g. "" + "\r\nAddress 5: …" becomes "Address 5: …". A null Description stays
                // null at this point.
                destination.Description = destination.Description?.Trim();
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }



        public Task<List<SarNakhBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source,
            List<SarNakhBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Both list methods pass this to the shared helper, and the element type of the
            // destination list fixes which of the two mapper interfaces applies.
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
