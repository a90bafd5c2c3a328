/*
 * Keeps, per department id, the time its data was last marked modified, and limits web delivery
 * lists to callers in the accounting family.
 */
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsDelivery : IEntity<WebDelivery>
    {
        #region Singleton
        private ClsDelivery() { }
        private class NestedClsDelivery
        {
            internal static readonly ClsDelivery DeliveriInstance = new ClsDelivery();
        }
        #endregion Singleton

        /// <summary>
        /// Shared by all callers; holds the local time of each department's latest UpdateDictionary
        /// call.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        public static void UpdateDictionary(ConnectionData connection)
        {
            // Removing first lets the add below overwrite an existing entry.
            dic_isModifiedDepartmentData.TryRemove(connection.DepId, out var dat);
            dic_isModifiedDepartmentData.TryAdd(connection.DepId, DateTime.Now);
        }

        public async Task<List<WebDelivery>> ApplyAccessAsync(IEnumerable<WebDelivery> lst, IClsConnectionData connection)
        {
            // Callers outside the accounting family get null, not an empty list.
            if (!connection.IsAccountingFamily)
                return null;
            // A null input stays null.
            return lst?.ToList();
        }
    }
}
