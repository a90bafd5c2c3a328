/*
 * Converts key/value settings between LocalSettingBusiness and WebLocalSetting and copies one
 * LocalSettingBusiness onto another. Each MapAsync copies only Key and Value into a passed-in or
 * new destination and returns an already-completed task. Business destinations are also stamped
 * with contextGuid. The three MapListAsync overloads at the end give the same conversions for
 * sequences through MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Global.LocalSetting;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class LocalSettingMapper :
        IItemAsyncMapper<LocalSettingBusiness, LocalSettingBusiness>,
        IItemAsyncMapper<LocalSettingBusiness, WebLocalSetting>, IItemAsyncMapper<WebLocalSetting, LocalSettingBusiness>
    {
        /// <summary>
        /// One shared instance; the class keeps no other state.
        /// </summary>
        public static LocalSettingMapper Instance { get; private set; } = new LocalSettingMapper();

        /// <summary>
        /// A null source returns null and leaves a passed-in destination unchanged. Otherwise the
        /// destination gets Key, Value and contextGuid, replacing whatever context it had.
        /// </summary>
        public Task<LocalSettingBusiness> MapAsync(string contextGuid, LocalSettingBusiness source, LocalSettingBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new LocalSettingBusiness(contextGuid);
                destination.Key = source.Key;
                destination.Value = source.Value;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                // Logs and rethrows the original exception, which the caller meets at call time
                // because the method is not async.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// Web to business: the context comes from the contextGuid argument, not from the source.
        /// </summary>
        public Task<LocalSettingBusiness> MapAsync(string contextGuid, WebLocalSetting source, LocalSettingBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new LocalSettingBusiness(contextGuid);
                destination.Key = source.Key;
                destination.Value = source.Value;

                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// Business to web: only Key and Value travel, and the business object's ContextGuid is not
        /// copied.
        /// </summary>
        public Task<WebLocalSetting> MapAsync(string contextGuid, LocalSettingBusiness source, WebLocalSetting destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebLocalSetting();
                destination.Key = source.Key;
                destination.Value = source.Value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// This and the WebLocalSetting list overload take the same source type, so calling either
        /// without a destination is ambiguous in C#. Pass a typed destination, for example
        /// (List&lt;LocalSettingBusiness&gt;)null, to choose.
        /// </summary>
        public Task<List<LocalSettingBusiness>> MapListAsync(string contextGuid, IEnumerable<LocalSettingBusiness> source,
            List<LocalSettingBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Turns web settings into business settings, all under the one contextGuid.
        /// </summary>
        public Task<List<LocalSettingBusiness>> MapListAsync(string contextGuid, IEnumerable<WebLocalSetting> source,
            List<LocalSettingBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business settings to web settings; contextGuid is passed to MapperUtilities but the web
        /// items do not receive it.
        /// </summary>
        public Task<List<WebLocalSetting>> MapListAsync(string contextGuid, IEnumerable<LocalSettingBusiness> source,
            List<WebLocalSetting> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
