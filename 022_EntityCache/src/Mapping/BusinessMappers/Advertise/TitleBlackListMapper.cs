/*
 * Copies one TitleBlackListBusiness into another of the same type. It carries the base fields Guid
 * and Modified plus Words and Is_Checked, and stamps the caller's contextGuid on the result.
 * MapAsync does the per-item copy. MapListAsync hands a whole sequence to
 * MapperUtilities.MapListAsync with this mapper as the item mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class TitleBlackListMapper : PacketParser.Mapping.IItemAsyncMapper<TitleBlackListBusiness, TitleBlackListBusiness>
    {
        public static TitleBlackListMapper Instance { get; private set; } = new TitleBlackListMapper();
        public System.Threading.Tasks.Task<TitleBlackListBusiness> MapAsync(string contextGuid, TitleBlackListBusiness source, TitleBlackListBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                // A null source yields a null result even when a destination was passed in; that
                // destination object is left untouched.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new TitleBlackListBusiness(contextGuid); }
                #region BaseEntity Map
                // ContextGuid is set even on a caller-supplied destination, so an existing object
                // takes the new context rather than keeping its old one.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                #endregion BaseEntity Map
                destination.Words = source.Words;
                destination.Is_Checked = source.Is_Checked;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<TitleBlackListBusiness>> MapListAsync(string contextGuid, IEnumerable<TitleBlackListBusiness> source, List<TitleBlackListBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
