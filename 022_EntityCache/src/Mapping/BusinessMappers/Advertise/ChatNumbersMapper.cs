/*
 * Copies a ChatNumberBusiness onto a supplied or new ChatNumberBusiness under the given context
 * guid and returns it as a completed task. MapListAsync runs a sequence through MapperUtilities
 * using this same mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class ChatNumbersMapper : IItemAsyncMapper<ChatNumberBusiness, ChatNumberBusiness>
    {
        /// <summary>
        /// Static and initialized once for the type, so every call shares this instance.
        /// </summary>
        public static ChatNumbersMapper Instance { get; private set; } = new ChatNumbersMapper();

        public Task<ChatNumberBusiness> MapAsync(string contextGuid, ChatNumberBusiness source, ChatNumberBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    // Only the local parameter becomes null; a destination the caller passed keeps
                    // its old values.
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // A new object already receives contextGuid from its constructor, and ContextGuid
                // is set again at the end so that a reused object is rebound too.
                destination = destination ?? new ChatNumberBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Number = source.Number;
                destination.DateM = source.DateM;
                destination.City = source.City;
                destination.Category = source.Category;
                destination.IsUsed = source.IsUsed;
                // Here ContextGuid is written last, after the copied fields, rather than first as
                // in most sibling mappers.
                destination.ContextGuid = contextGuid;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }

        public Task<List<ChatNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<ChatNumberBusiness> source, List<ChatNumberBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<ChatNumberBusiness, ChatNumberBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
