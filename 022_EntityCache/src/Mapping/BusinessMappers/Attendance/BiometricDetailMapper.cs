/*
 * Converts biometric detail entries in three directions: business to business, web to business and
 * business to web. Each MapAsync overload copies the same identity, master link, enrolment type,
 * ordinal and data fields synchronously and returns them in a completed task. The business targets
 * also receive the context argument, while the web target has none. The three MapListAsync
 * overloads send a whole sequence to MapperUtilities.MapListAsync with this mapper. The compiler
 * picks an overload from the source and destination types, so a call must supply types that match
 * exactly one of the three.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BiometricDetailMapper : IItemAsyncMapper<BiometricDetailBusiness, BiometricDetailBusiness>
    , IItemAsyncMapper<WebBiometricDetail, BiometricDetailBusiness>
    , IItemAsyncMapper<BiometricDetailBusiness, WebBiometricDetail>
    {
        #region Constructor
        public BiometricDetailMapper()
        {
        }

        /// <summary>
        /// Shared instance, also used by BiometricMapper to map detail lists; it holds no per-call
        /// state.
        /// </summary>
        public static BiometricDetailMapper Instance { get; private set; } = new BiometricDetailMapper();
        #endregion

        #region Business Mapping

        public Task<BiometricDetailBusiness> MapAsync(string contextGuid, BiometricDetailBusiness source, BiometricDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
             {
         
                // A null source returns null and ignores any destination passed in, so a caller
                // cannot rely on getting its own object back.
                if (source is null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new BiometricDetailBusiness(contextGuid);

                // Overwrites whatever context a supplied destination already carried, so the
                // mapped detail belongs to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;

                destination.Modified = source.Modified;

                destination.EnrolType = source.EnrolType;
                destination.Ordinal = source.Ordinal;
                // Data is assigned by reference, so source and destination refer to the same
                // object unless its type is a value type or is immutable.
                destination.Data = source.Data;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs and rethrows; since the method is not async, the exception is thrown from
                // the call itself rather than stored in a task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
 
        #endregion

        #region Web To Business

        /// <summary>
        /// Fills a business detail from a web detail; apart from the source type it follows the
        /// same null rule and copies the same fields as the business-to-business overload.
        /// </summary>
        public Task<BiometricDetailBusiness> MapAsync(string contextGuid,WebBiometricDetail source, BiometricDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
         
            try
            {
                if (source is null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new BiometricDetailBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.EnrolType = source.EnrolType;
                destination.Ordinal = source.Ordinal;
                destination.Data = source.Data;

                return Task.FromResult(destination);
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
        /// Builds the web form of a detail; the new WebBiometricDetail is created without a
        /// context, and no context is copied because the target has none.
        /// </summary>
        public Task<WebBiometricDetail> MapAsync(string contextGuid, BiometricDetailBusiness source, WebBiometricDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new WebBiometricDetail();

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;

                destination.Modified = source.Modified;

                destination.EnrolType = source.EnrolType;
                destination.Ordinal = source.Ordinal;
                destination.Data = source.Data;

                return Task.FromResult(destination);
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
        /// Maps business details to business details.
        /// </summary>
        public Task<List<BiometricDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<BiometricDetailBusiness> source, List<BiometricDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BiometricDetailBusiness, BiometricDetailBusiness>(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps web details to business details; BiometricMapper uses this overload for detail
        /// lists coming from a WebBiometricData.
        /// </summary>
        public Task<List<BiometricDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBiometricDetail> source, List<BiometricDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebBiometricDetail, BiometricDetailBusiness>(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps business details to web details, as BiometricMapper does when it builds a
        /// WebBiometricData.
        /// </summary>
        public Task<List<WebBiometricDetail>> MapListAsync(string contextGuid, IEnumerable<BiometricDetailBusiness> source, List<WebBiometricDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BiometricDetailBusiness, WebBiometricDetail>(source, contextGuid, this, destination, tranName);
        }
        #endregion


    }
}
