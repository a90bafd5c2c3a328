/*
 * Converts a SarNakhBusiness either into another SarNakhBusiness or into a CusBusiness customer
 * record. The first MapAsync copies header fields, then maps each location and number child
 * through SarNakhLocationMapper and SarNakhNumbersMapper into objects from each child type's
 * GetFactoryAsync, and attaches them to the new parent. The second flattens the same data into
 * customer fields: locations are picked by Ordinal into addresses, fax and mobile entries, while
 * leftovers, web sites, extra emails and the introduction method are appended as lines to
 * Description. Both overloads log failures through Serilog and rethrow.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Business.Global.Tasks;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhMapper : IItemAsyncMapper<SarNakhBusiness, SarNakhBusiness>, IItemAsyncMapper<SarNakhBusiness, CusBusiness>
    {
        public async Task<SarNakhBusiness> MapAsync(string contextGuid, SarNakhBusiness source,
            SarNakhBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new SarNakhBusiness(contextGuid);

                // Context comes from the argument, while Guid and the other header fields come
                // from source, so the copy keeps the source identity.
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


                // Each location is mapped into an object obtained from
                // SarNakhLocationBusiness.GetFactoryAsync with the new parent passed in. Each one
                // is added only after the previous one has been awaited, so children are attached
                // one at a time in source order.
                if (source?.LocationList?.Any() ?? false)
                    foreach (var sarNakhLocationBusiness in source.LocationList)
                    {
                        await destination.AddDetailLocationListAsync(await SarNakhLocationMapper.Instance.MapAsync(contextGuid, sarNakhLocationBusiness,
                             await SarNakhLocationBusiness.GetFactoryAsync(contextGuid, destination, token), tranName, token));
                    }


                // Numbers follow the same pattern through SarNakhNumbersMapper, and this factory
                // also receives tranName. The factory-made destination matters here because that
                // mapper's SarNakh overload throws when no destination is passed.
                if (source?.NumbersList?.Any() ?? false)
                    foreach (var sarNakhLocationBusiness in source.NumbersList)
                    {
                        await destination.AddDetailNumbersListAsync(await SarNakhNumbersMapper.Instance.MapAsync(contextGuid, sarNakhLocationBusiness,
                             await SarNakhNumbersBusiness.GetFactoryAsync(contextGuid, destination, token, tranName), tranName, token));
                    }



                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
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
                    return destination;
                }

                if (destination == null)
                    destination = new CusBusiness(contextGuid);

                // FullName becomes the customer's Family field. Description starts from the source
                // text and is extended below.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Company = source.Company;
                destination.Family = source.FullName;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;

                // The nullable introduction Guid is looked up only when it is set and not
                // Guid.Empty. If the lookup returns null, nothing is appended.
                if(source?.IntroductionGuid != null && source.IntroductionGuid != Guid.Empty)
                {
                    var introductionMethodBusiness = await IntroductionMethodBusiness.GetAsync(contextGuid, source.IntroductionGuid.Value, token, tranName);
                    if(introductionMethodBusiness != null)
                    {
                        destination.Description += "\r\n" + $" نحوه آشنایی: " + introductionMethodBusiness.Name;
                    }
                }


                if (source.LocationList?.Any() ?? false)
                {
                    // SingleOrDefault lets each of Ordinal 1 to 4 be absent but not repeated: two
                    // locations with Ordinal 1 raise InvalidOperationException, which is logged
                    // and rethrown. Example: ordinals 1, 3 and 6 fill Address1, a fax entry and
                    // one Description line for address 6, leaving Address2 and mobile unset.
                    var headfice = source.LocationList.SingleOrDefault(q => q.Ordinal == 1);
                    var branch = source.LocationList.SingleOrDefault(q => q.Ordinal == 2);
                    var locationFax = source.LocationList.SingleOrDefault(q => q.Ordinal == 3);
                    var locationMobile = source.LocationList.SingleOrDefault(q => q.Ordinal == 4);
                    var others = source.LocationList.Where(q => q.Ordinal >= 5);
                    // The web site and email lists ignore the Ordinal roles above, so a
                    // head-office location that has an email also lands in emailList.
                    var webSiteslist = source.LocationList.Where(q => !string.IsNullOrEmpty(q.WebSite))?.OrderBy(q => q.Ordinal)?.ToList();
                    var emailList = source.LocationList.Where(q => !string.IsNullOrEmpty(q.Email))?.OrderBy(q => q.Ordinal)?.ToList();

                    if (headfice != null)
                    {
                        destination.Address1 = headfice.FullAddress;
                    }

                    if (branch != null)
                    {
                        destination.Address2 = branch.FullAddress;
                    }

                    if (locationFax != null)
                    {
                        // Fax and mobile values are taken from the FullAddress of the location in
                        // that slot and stored on the customer through AddDet.
                        destination.AddDet(PacketParser.Entities.CustomerMetaKey.Fax, locationFax.FullAddress);
                    }

                    if (locationMobile != null)
                    {
                        destination.AddDet(PacketParser.Entities.CustomerMetaKey.Mobile, locationMobile.FullAddress);
                    }


                    if (others != null && others.Any())
                    {
                        foreach (var sarNakhLocationBusiness in others)
                        {
                            destination.Description += $"\r\n" + $" آدرس {sarNakhLocationBusiness.Ordinal}: {sarNakhLocationBusiness.FullAddress}";
                        }
                    }


                    if (webSiteslist != null && webSiteslist.Any())
                    {
                        foreach (var sarNakhLocationBusiness in webSiteslist)
                        {
                            destination.Description += $"\r\n" + $" وب سایت {sarNakhLocationBusiness.Ordinal}: {sarNakhLocationBusiness.WebSite}";
                        }
                    }




                    // The lowest-Ordinal email becomes the main Email, and the rest go to
                    // Description. Example: emails at Ordinal 2 and 5 give Email from Ordinal 2
                    // and one line for 5; a second email that shares Ordinal 2 is excluded by the
                    // filter and is not written anywhere.
                    if (emailList != null && emailList.Any())
                    {
                        destination.Email = emailList.First().Email;

                        var others1 = emailList.Where(q => q.Ordinal != emailList.First().Ordinal);
                        if (others1 != null && others1.Any())
                        {
                            foreach (var sarNakhLocationBusiness in others1)
                            {
                                destination.Description += $"\r\n" + $" پست الکترونیک {sarNakhLocationBusiness.Ordinal}: {sarNakhLocationBusiness.Email}";
                            }
                        }
                    }
                }

                // Each number is mapped into a newly constructed TafsilNumberBusiness and attached
                // through AddTafsilNumbers.
                if (source.NumbersList?.Any() ?? false)
                    foreach (var sarNakhLocationBusiness in source.NumbersList)
                    {
                        destination.AddTafsilNumbers(await SarNakhNumbersMapper.Instance.MapAsync(contextGuid, sarNakhLocationBusiness,
                 new TafsilNumberBusiness(contextGuid), tranName, token));
                    }



                // Appended lines start with \r\n, so a null or empty source Description would
                // leave a leading line break. Trim removes it, and a Description that is still
                // null stays null.
                destination.Description = destination.Description?.Trim();

                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<List<SarNakhBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source,
            List<SarNakhBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The List&lt;CusBusiness&gt; destination type ties this call to the customer conversion,
        /// since the class implements both mapper interfaces.
        /// </summary>
        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhBusiness> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        static public SarNakhMapper Instance { get; private set; } = new SarNakhMapper();
    }
}
