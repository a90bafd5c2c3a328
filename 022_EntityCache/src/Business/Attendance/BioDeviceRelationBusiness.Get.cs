/*
 * Static lookups for biometric-device relations: each one takes the per-context cache for
 * contextGuid and hands the call to that cache's BioDeviceRelation repository. The cancellation
 * token and transaction name are forwarded unchanged, so a caller inside a named transaction can
 * read within it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using EntityCache.Repository;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.Filters.Attendance;

namespace EntityCache.Business.Attendance
{
    public partial class BioDeviceRelationBusiness : IBioDeviceRelation
    {

        #region Get
        /// <summary>
        /// Finds the single relation for one biometric record and one device pair.
        /// </summary>
        public static Task<BioDeviceRelationBusiness> GetAsync(string contextGuid,Guid bioGuid, Guid deviceGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRelation.GetAsync(bioGuid, deviceGuid, token, tranName);
        }

        /// <summary>
        /// Finds a device's relation through a person Guid instead of a biometric Guid.
        /// </summary>
        public static Task<BioDeviceRelationBusiness> GetByPersonAsync(string contextGuid, Guid deviceGuid, Guid personGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRelation.GetByPersonAsync(deviceGuid, personGuid, token, tranName);
        }

        /// <summary>
        /// Finds the relation holding a given hardware code on a device; SaveRangeAsync uses this
        /// to detect a code already bound to a different biometric record.
        /// </summary>
        public static Task<BioDeviceRelationBusiness> GetAsync(string contextGuid, Guid deviceGuid, int hardwareCode, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRelation.GetAsync(deviceGuid, hardwareCode, token, tranName);
        }

        public static Task<IEnumerable<BioDeviceRelationBusiness>> GetAllAsync(string contextGuid, BioDeviceRelationFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRelation.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// برای ارتباط با خودتان دستگاه به همراه اشخاص
        /// </summary>
        /// <param name="deviceGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.Attendance.BioDeviceRelationModel>> GetAllAsync(string contextGuid, Guid deviceGuid, CancellationToken token = default, string tranName = "")
        {
            // Returns all of a device's relations as BioDeviceRelationModel objects rather than
            // business instances.
            return ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRelation.GetAllAsync(deviceGuid, token, tranName);
        }

        #endregion




    }
}
