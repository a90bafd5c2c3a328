/*
 * Holds one biometric detail record: its Guid, the Guid of its master record, enrol type, ordinal
 * and raw byte data, tagged with the context it belongs to.
 */
using System;
using EntityCache.Entities;
using EntityCache.Repository;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace EntityCache.Business.Attendance
{
    public class BiometricDetailBusiness : Serializable<BiometricDetailBusiness>, IBiometricDetail, PacketParser.Entities.Interfaces.IHasContext
    {

        #region properties

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; }
        public EnrolType EnrolType { get; set; }
        public int Ordinal { get; set; }
        public byte[] Data { get; set; }
        /// <summary>
        /// Marked obsolete with the error flag set to true, so any code that reads or writes Status
        /// fails to compile.
        /// </summary>
        [Obsolete("", true)]
        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        #endregion

        #region Constructor


        public BiometricDetailBusiness(string contextGuid)
        {

            ContextGuid =contextGuid;

        }
        #endregion


    }
}
