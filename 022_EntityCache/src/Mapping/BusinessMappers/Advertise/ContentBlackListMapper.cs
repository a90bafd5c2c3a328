/*
 * Copies a ContentBlackListBusiness, its words and its checked flag, onto a destination under the
 * given context guid and returns it as a completed task. MapListAsync sends sequences through
 * MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class ContentBlackListMapper : IItemAsyncMapper<ContentBlackListBusiness, ContentBlackListBusiness>
    {
        public static ContentBlackListMapper Instance { get; private set; } = new ContentBlackListMapper();

        /// <summary>
        /// Returns null for a null source; otherwise it returns the destination, reused or new,
        /// filled from the source.
        /// </summary>
        public Task<ContentBlackListBusiness> MapAsync(string contextGuid, ContentBlackListBusiness source, ContentBlackListBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // A new object gets contextGuid from its constructor, and ContextGuid is set again
                // below so that a reused object is rebound too.
                destination = destination ?? new ContentBlackListBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Words = source.Words;
                destination.Is_Checked = source.Is_Checked;
                destination.ContextGuid = contextGuid;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // throw; keeps the original stack trace. Because the method is not async, the
                // caller sees the exception at call time.
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }

        public Task<List<ContentBlackListBusiness>> MapListAsync(string contextGuid, IEnumerable<ContentBlackListBusiness> source, List<ContentBlackListBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // source comes first here, although it is the second parameter of this method.
            return MapperUtilities.MapListAsync<ContentBlackListBusiness, ContentBlackListBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
