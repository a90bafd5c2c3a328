/*
 * Maps pending biometric-to-device write records in three directions: business to business, web to
 * business, and business to web. The two directions that produce a business object only fill a
 * destination the caller supplies. They copy the same nine fields and stamp the caller's context.
 * The business-to-web direction also enriches its result with three awaited lookups in a fixed
 * order: the biometric record by BioGuid, the device by DeviceGuid, and the relation by both keys.
 * Each lookup fills its fields only when a record is found. The list overloads apply these
 * mappings element by element through the shared MapListAsync extension.
 */
using EntityCache.Business.Attendance;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BioWriteDeviceMapper : IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDeviceBusiness>, IItemAsyncMapper<WebBioWriteDevice, BioWriteDeviceBusiness>, IItemAsyncMapper<BioWriteDeviceBusiness, WebBioWriteDevice>
    {
        #region Singleton
        public static BioWriteDeviceMapper Instance { get; private set; } = new BioWriteDeviceMapper();
        #endregion Singleton
        /// <summary>
        /// Business-to-business copy onto an existing instance; the contextGuid argument replaces
        /// the source's context.
        /// </summary>
        public Task<BioWriteDeviceBusiness> MapAsync(string contextGuid, BioWriteDeviceBusiness source, BioWriteDeviceBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This check runs before the try block and before the null-source check. A missing
            // destination therefore always throws, even when source is null, and the exception is
            // not logged.
            if (destination == null)
            {
                throw new ArgumentNullException("Please Pass a new Object");
            }

            try
            {
                // With a valid destination and a null source, the caller gets null and the
                // destination keeps its old values.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination.ContextGuid = contextGuid;
                destination.BioGuid = source.BioGuid;
                destination.DeviceGuid = source.DeviceGuid;
                destination.HardwareCode = source.HardwareCode;
                destination.HarwareName = source.HarwareName;
                destination.InsertedDateM = source.InsertedDateM;
                destination.TryCount = source.TryCount;
                destination.NextTry = source.NextTry;
                destination.UserGuid = source.UserGuid;
                destination.MessageType = source.MessageType;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Same nine fields and the same destination requirement as the overload above, but the
        /// data comes from the web entity.
        /// </summary>
        public Task<BioWriteDeviceBusiness> MapAsync(string contextGuid, WebBioWriteDevice source, BioWriteDeviceBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("Please Pass a new Object");
            }

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination.ContextGuid = contextGuid;
                destination.BioGuid = source.BioGuid;
                destination.DeviceGuid = source.DeviceGuid;
                destination.HardwareCode = source.HardwareCode;
                destination.HarwareName = source.HarwareName;
                destination.InsertedDateM = source.InsertedDateM;
                destination.TryCount = source.TryCount;
                destination.NextTry = source.NextTry;
                destination.UserGuid = source.UserGuid;
                destination.MessageType = source.MessageType;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// The only overload that awaits. It has no separate cancellation handler, so a
        /// cancellation raised by a lookup is logged before being rethrown.
        /// </summary>
        public async Task<WebBioWriteDevice> MapAsync(string contextGuid, BioWriteDeviceBusiness source, WebBioWriteDevice destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Unlike the business-bound overloads, this direction creates its own web object
                // when none is passed.
                if (destination == null)
                {
                    destination = new WebBioWriteDevice();
                }

                destination.BioGuid = source.BioGuid;
                destination.DeviceGuid = source.DeviceGuid;
                destination.HardwareCode = source.HardwareCode;
                destination.HarwareName = source.HarwareName;
                destination.InsertedDateM = source.InsertedDateM;
                destination.TryCount = source.TryCount;
                destination.NextTry = source.NextTry;
                destination.UserGuid = source.UserGuid;
                destination.MessageType = source.MessageType;

                // If the lookup returns null, BiometricData keeps whatever value the destination
                // already had.
                BiometricBusiness bio = await BiometricBusiness.GetAsync(contextGuid, source.BioGuid, token, tranName).ConfigureAwait(false);
                if (bio != null)
                {
                    // A fresh WebBiometricData is passed, so the nested mapper never writes into
                    // an object the destination already held.
                    destination.BiometricData = await BiometricMapper.Instance.MapAsync(contextGuid, bio, new WebBiometricData(), tranName, token).ConfigureAwait(false); 
                }

                // The device lookup uses DeviceGuid. When no device is found, the four connection
                // fields keep their earlier values.
                DeviceInfoBusiness device = await DeviceInfoBusiness.GetAsync(contextGuid, source.DeviceGuid, token, tranName).ConfigureAwait(false);
                if (device != null)
                {
                    destination.DeviceIp = device.Ip;
                    destination.DevicePort = device.TcpPort;
                    destination.DeviceNumber = (int)device.DeviceNo;
                    // CommunicationPass is converted with ParseToInt to fill the numeric
                    // DevicePassword.
                    destination.DevicePassword = device.CommunicationPass.ParseToInt();
                }

                // The relation is keyed by the pair of BioGuid and DeviceGuid. It is the only
                // source for Privilage.
                BioDeviceRelationBusiness bdr = await BioDeviceRelationBusiness.GetAsync(contextGuid, source.BioGuid, source.DeviceGuid, token, tranName).ConfigureAwait(false);
                if (bdr != null)
                {
                    destination.Privilage = bdr.Privilage;
                }

                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Because of the null-destination check, each element mapped into a business object needs
        /// an existing destination instance; this holds for this overload and the next one.
        /// </summary>
        public Task<List<BioWriteDeviceBusiness>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceBusiness> source, List<BioWriteDeviceBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        public Task<List<BioWriteDeviceBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBioWriteDevice> source, List<BioWriteDeviceBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Each element goes through the awaited lookups of the business-to-web overload.
        /// </summary>
        public Task<List<WebBioWriteDevice>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceBusiness> source, List<WebBioWriteDevice> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
