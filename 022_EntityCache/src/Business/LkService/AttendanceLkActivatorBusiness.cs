/*
 * Attendance activator that hands its context, source and client manager to the base activator and
 * holds two static fields shared across all its instances.
 */
using EntityCache.Business.LkService.Interfaces;
using EntityCache.DataStateStruct.Entities;
using PacketParser.Entities;
using PacketParser.LkService;
using PacketParser.LkService.Enums;
using PacketParser.LkService.Interfaces;
using Serilog;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace EntityCache.Business.LkService
{
    public class AttendanceLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// Passes all three arguments unchanged to the base constructor.
        /// </summary>
        public AttendanceLkActivatorBusiness(string contextGuid,
           ENSource source, 
           ILkClientManager instance)
           : base(contextGuid, source,instance) { }

        /// <summary>
        /// Static, so one map serves every instance.
        /// </summary>
        private static Dictionary<string, AttendancePackageClass> _dic = new Dictionary<string, AttendancePackageClass>();

        private static bool _flag = false;
    }
}
