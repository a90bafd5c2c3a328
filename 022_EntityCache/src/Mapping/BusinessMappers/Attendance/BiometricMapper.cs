/*
 * Maps a person's biometric record, together with its list of detail entries, between the business
 * type and the web type in three directions. Each MapAsync overload copies the scalar fields
 * first. When the source has detail entries, it then awaits BiometricDetailMapper.Instance to
 * convert them into a fresh list of the target detail type and attaches the result to the
 * destination. Because of that awaited child mapping, these overloads are async methods, unlike
 * the synchronous single-item mappers. Whole sequences go through MapperUtilities.MapListAsync
 * with this mapper supplied as the per-item mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using EntityCache.Business.Attendance;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BiometricMapper : IItemAsyncMapper<BiometricBusiness, BiometricBusiness>
    , IItemAsyncMapper<WebBiometricData, BiometricBusiness>, IItemAsyncMapper<BiometricBusiness, WebBiometricData>
    {
        #region Constructor
        public BiometricMapper()
        {
        }

        /// <summary>
        /// Shared instance holding no per-call data; it is safe to reuse for each mapping call.
        /// </summary>
        public static BiometricMapper Instance { get; private set; } = new BiometricMapper();
        #endregion

        #region Business To Business
        /// <summary>
        /// The returned task completes only after any detail list has been mapped and attached to
        /// the destination.
        /// </summary>
        public async Task<BiometricBusiness> MapAsync(string contextGuid, BiometricBusiness source, BiometricBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
         
                // A null source yields null, and a supplied destination is not changed; the detail
                // mapper is not called.
                if (source is null)
                {
                    destination = null;

                    return destination;
                }

                if (destination is null)
                    destination = new BiometricBusiness(contextGuid);

                // Replaces any context a supplied destination carried, so the record and the
                // details mapped below share the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid= source.Guid;

                destination.Modified = source.Modified;

                destination.DeviceGroup = source.DeviceGroup;

                destination.PersonGuid = source.PersonGuid;

                destination.ServerStatus = source.ServerStatus;

                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;


                // The null-conditional operator makes a null DetailList evaluate to null, which ??
                // turns into false, and an empty list makes Any return false. In both cases the
                // destination's details are left untouched.
                if (source.DetailList?.Any()??false)
                {
                    // Details are mapped into a new list rather than into the source's list, so
                    // the source keeps its own detail objects.
                    var childList = await BiometricDetailMapper.Instance
                            .MapListAsync(contextGuid, source.DetailList, new List<BiometricDetailBusiness>(), tranName, token)
                            .ConfigureAwait(false);

                  
                    // The destination's detail collection is only changed through
                    // AddDetailListAsync, never through direct assignment.
                    await destination.AddDetailListAsync(childList)
                            .ConfigureAwait(false);
                }

                return destination;
            }
            catch (Exception ex)
            {
                // In this async method a rethrown exception is stored in the returned task, so the
                // caller sees it when awaiting, after it has been logged here.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Web To Business

        /// <summary>
        /// Builds a business record from web data, with the same null rule and the same scalar
        /// fields as the business-to-business overload.
        /// </summary>
        public async Task<BiometricBusiness> MapAsync(string contextGuid, WebBiometricData source, BiometricBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
             
                if (source is null)
                {
                    destination = null;

                    return destination;
                }

                if (destination is null)
                    destination = new BiometricBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DeviceGroup = source.DeviceGroup;
                destination.PersonGuid = source.PersonGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;


                // Web details are converted through the WebBiometricDetail-to-business overload of
                // BiometricDetailMapper; a null or empty list skips this step.
                if (source.DetailList?.Any()??false)
                {
                    var childList = await BiometricDetailMapper.Instance
                            .MapListAsync(contextGuid, source.DetailList, new List<BiometricDetailBusiness>(), tranName, token)
                            .ConfigureAwait(false);

                    await destination.AddDetailListAsync(childList)
                            .ConfigureAwait(false);
                }

                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Business To Web Mapping

        /// <summary>
        /// Builds the web form of a record. The new WebBiometricData gets no context, and the
        /// summary fields below are copied only in this direction.
        /// </summary>
        public async Task<WebBiometricData> MapAsync(string contextGuid, BiometricBusiness source, WebBiometricData destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;

                    return destination;
                }

                if (destination is null)
                    destination = new WebBiometricData();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DeviceGroup = source.DeviceGroup;
                destination.PersonGuid = source.PersonGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // FingerPrintCount and the Has flags are assigned only in this overload; the two
                // mappings into BiometricBusiness do not set them.
                destination.FingerPrintCount = source.FingerPrintCount;
                destination.HasPalm = source.HasPalm;
                destination.HasFace = source.HasFace;
                destination.HasCard = source.HasCard;
                destination.HasPassword = source.HasPassword;

                // DetailList is replaced only when the source has entries, so with no source
                // details a supplied destination keeps whatever list it already had.
                if (source.DetailList?.Any()??false)
                    destination.DetailList = await BiometricDetailMapper.Instance
                        .MapListAsync(contextGuid, source.DetailList, new List<WebBiometricDetail>(), tranName, token)
                        .ConfigureAwait(false);
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region List Mapping

        /// <summary>
        /// List overloads differ only in element types; each forwards tranName but not the
        /// cancellation token.
        /// </summary>
        public Task<List<BiometricBusiness>> MapListAsync(string contextGuid, IEnumerable<BiometricBusiness> source, List<BiometricBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BiometricBusiness, BiometricBusiness>(source, contextGuid, this, destination, tranName);
        }
        public Task<List<BiometricBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBiometricData> source, List<BiometricBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebBiometricData, BiometricBusiness>(source, contextGuid, this, destination, tranName);
        }
        public Task<List<WebBiometricData>> MapListAsync(string contextGuid, IEnumerable<BiometricBusiness> source, List<WebBiometricData> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BiometricBusiness, WebBiometricData>(source, contextGuid, this, destination, tranName);
        }
        #endregion

    }
}
