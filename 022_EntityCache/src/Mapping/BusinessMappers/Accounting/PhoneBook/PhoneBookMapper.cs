/*
 * Copies a phone book contact either onto another PhoneBookBusiness or onto a CusBusiness customer
 * record, using one shared instance. Both item overloads return null for a null source and build a
 * destination from contextGuid when none is passed. They then copy the contact fields and hand
 * each phone number to PhoneBookNumberMapper, attaching the result to the destination. Any
 * exception is written to WebErrorLog and rethrown unchanged. The list overloads pass this mapper
 * to MapperUtilities, and the destination type picks the item overload.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.PhoneBook;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.PhoneBook
{
    public class PhoneBookMapper : IItemAsyncMapper<PhoneBookBusiness, PhoneBookBusiness>, IItemAsyncMapper<PhoneBookBusiness, CusBusiness>
    {
        /// <summary>
        /// The class holds no fields, so one instance serves every caller; the setter is private,
        /// so it can't be replaced from outside.
        /// </summary>
        public static PhoneBookMapper Instance { get; private set; } = new PhoneBookMapper();
        /// <summary>
        /// Copies a contact onto a PhoneBookBusiness, creating one bound to contextGuid when
        /// destination is null; ContextGuid is reset even on a passed destination, so the copy
        /// always carries the caller's context.
        /// </summary>
        public async Task<PhoneBookBusiness> MapAsync(string contextGuid, PhoneBookBusiness source, PhoneBookBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new PhoneBookBusiness(contextGuid);

                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Company = source.Company;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;

                destination.Date = source.Date;
                destination.Zip = source.Zip;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.TitleGuid = source.TitleGuid;
                // A null or empty NumbersList skips the loop. Nothing here removes numbers a
                // reused destination already holds, so mapping twice onto the same object passes
                // every number to AddDetailNumbersListAsync again.
                if (source.NumbersList?.Any() == true)
                {
                    foreach (PhoneBookNumbersBusiness item in source.NumbersList)
                    {
                        // Each number gets a fresh detail from the factory, created with
                        // destination as its parent, because PhoneBookNumberMapper's same-type
                        // overload throws on a null destination.
                        PhoneBookNumbersBusiness phoneBookNumbersBusiness = await PhoneBookNumberMapper.Instance.MapAsync(contextGuid, item
                        , await PhoneBookNumbersBusiness.GetFactoryAsync(contextGuid, destination, token:token).ConfigureAwait(false),
                        tranName,token).ConfigureAwait(false);
                        await destination.AddDetailNumbersListAsync(phoneBookNumbersBusiness).ConfigureAwait(false);
                    }
                }

                return destination;
            }
            catch (Exception ex)
            {
                // `throw;` keeps the original stack trace after logging.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Shares the contact fields with the overload above; an unset TitleGuid becomes
        /// Guid.Empty on the customer record.
        /// </summary>
        public async Task<CusBusiness> MapAsync(string contextGuid, PhoneBookBusiness source, CusBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new CusBusiness(contextGuid);

                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Company = source.Company;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;

                destination.Date = source.Date;
                destination.Zip = source.Zip;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;

                destination.Name = source.Name;
                destination.Family=source.Family;
                destination.TitleGuid=source.TitleGuid ?? Guid.Empty;

                // Numbers become TafsilNumberBusiness entries: only Title and Number (stored as
                // OriginalNumber) survive, via PhoneBookNumberMapper's tafsil overload.
                if (source.NumbersList?.Any() == true)
                {
                    foreach (PhoneBookNumbersBusiness item in source.NumbersList)
                    {
                        TafsilNumberBusiness phoneBookNumbersBusiness = await PhoneBookNumberMapper.Instance.MapAsync(contextGuid, item, new TafsilNumberBusiness(contextGuid),tranName,token)
                            .ConfigureAwait(false);
                        destination.AddTafsilNumbers(phoneBookNumbersBusiness);
                    }
                }
                // Trimming runs last, after the copy, so only the customer copy loses leading and
                // trailing whitespace; a null Description stays null. Example: "  VIP " becomes
                // "VIP".
                destination.Description=destination.Description?.Trim();
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The generic arguments pick the PhoneBookBusiness item overload of this mapper for
        /// MapperUtilities to run.
        /// </summary>
        public Task<List<PhoneBookBusiness>> MapListAsync(string contextGuid, IEnumerable<PhoneBookBusiness> source, List<PhoneBookBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {

            return MapperUtilities.MapListAsync<PhoneBookBusiness, PhoneBookBusiness>
            (source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Same as above, but yields CusBusiness items through the customer overload.
        /// </summary>
        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<PhoneBookBusiness> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {
            return MapperUtilities.MapListAsync<PhoneBookBusiness, CusBusiness>
            (source, contextGuid, this, destination, tranName);
        }
    }
}
