/*
 * Maps a single phone number either onto another PhoneBookNumbersBusiness or onto a
 * TafsilNumberBusiness, the two shapes PhoneBookMapper asks for. The work is synchronous and
 * returned through Task.FromResult; exceptions inside the try are logged to WebErrorLog and
 * rethrown. The two overloads differ on a missing destination: the same-type one refuses it, the
 * tafsil one builds its own.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.PhoneBook;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.PhoneBook
{
    public class PhoneBookNumberMapper : IItemAsyncMapper<PhoneBookNumbersBusiness, PhoneBookNumbersBusiness>, IItemAsyncMapper<PhoneBookNumbersBusiness, TafsilNumberBusiness>
    {
        public static PhoneBookNumberMapper Instance { get; private set; } = new PhoneBookNumberMapper();
        public Task<PhoneBookNumbersBusiness> MapAsync
        (string contextGuid, PhoneBookNumbersBusiness source, PhoneBookNumbersBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            // This check sits before the try and before the source test, so a null destination
            // throws even when source is null, and that throw is not logged.
            if (destination == null)
            {
                throw new ArgumentNullException("Please Pass New Destination");
            }
            try
            {
                // With a passed destination and a null source, the result is still null, not the
                // untouched destination.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // MasterGuid comes from source, overwriting whatever the passed destination held.
                destination.ContextGuid = contextGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Number = source.Number;
                destination.Title = source.Title;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Only ContextGuid and Title are set directly, and Number lands in OriginalNumber; the
        /// source's MasterGuid is not carried over.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, PhoneBookNumbersBusiness source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TafsilNumberBusiness(contextGuid);

                }

                destination.ContextGuid = contextGuid;
                destination.Title = source.Title;
                destination.OriginalNumber = source.Number;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// List mapping is left to MapperUtilities with this mapper as the item mapper; the generic
        /// pair decides which overload runs.
        /// </summary>
        public Task<List<PhoneBookNumbersBusiness>> MapListAsync(string contextGuid, IEnumerable<PhoneBookNumbersBusiness> source, List<PhoneBookNumbersBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {

            return MapperUtilities.MapListAsync<PhoneBookNumbersBusiness, PhoneBookNumbersBusiness>
            (source, contextGuid, this, destination, tranName);

        }

        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<PhoneBookNumbersBusiness> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {
            return MapperUtilities.MapListAsync<PhoneBookNumbersBusiness, TafsilNumberBusiness>
            (source, contextGuid, this, destination, tranName);
        }

    }
}
