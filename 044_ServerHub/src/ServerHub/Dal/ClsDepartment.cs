/*
 * Applies the accounting-family access rule to WebDepartment lists and keeps, per department id,
 * the local time that department was last marked as modified.
 */
using Initializer.Dal;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using PacketParser;
using PacketParser.Extentions;
using PacketParser.BusinessLayer;
using ServerHub.Connection;

namespace ServerHub.Dal
{
    public class ClsDepartment : Server.Core.IEntity<WebDepartment>
    {


        /// <summary>
        /// Replaces the department's timestamp with DateTime.Now. It removes the entry first so
        /// that TryAdd stores the new value even when one already exists.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            DateTime val;
            dic_isModifiedDepartmentData.TryRemove(DepId, out val);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);

        }

        public async Task<IEnumerable<WebDepartment>> ApplyAccessAsync(IEnumerable<WebDepartment> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }
        #region static fields
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        #endregion
    }
}
