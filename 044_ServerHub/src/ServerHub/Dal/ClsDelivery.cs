/*
 * Keeps web delivery state: a per-department timestamp table that connections refresh, and an
 * access filter that returns delivery lists only for accounting-family connections. The private
 * constructor leaves the nested holder as the only shown creator of an instance.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.EventArgs.Request.Report;
using PacketParser.LogPacket;
using ServerClientHub.Helper.Account;
using ServerHub.Callback;
using ServerHub.Core;
using ServerHub.Core.Helper;
using ServerHub.Core.Helper.InformationDataCacheHelper;
using ServerHub.Core.Helper.InformationDataCacheHelper.Parameter;
using ServerHub.Dal.DBContext;
using ServerHub.Helper;
using ServerHub.Helper.PacketHandler;
using ServerHub.Helper.PacketHelper;
using ServerHub.Setting;
using Server.Core.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.EventArgs.ChangeRequest.Transfer.Deliviry;
using PacketParser.EventArgs.Request;
using PacketParser.EventArgs.Respond.Transfer;
using WooCommerceNET.WooCommerce.v3;
using WooCommerceNET.WooCommerce.v3.Extension;
using Server.Core.Connection;
using Server.Core;

namespace ServerHub.Dal
{
    public class ClsDelivery : IEntity<WebDelivery>
    {
        #region fields

        /// <summary>
        /// Keyed by department id; each value is the local time of that department's last
        /// UpdateDictionary call, shared by all threads.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        #endregion fields

        #region Constructor

        private ClsDelivery()
        {

        }

        public static void UpdateDictionary(ConnectionData connection)
        {
            // Removing first lets TryAdd store the new time, because TryAdd alone leaves an
            // existing entry unchanged.
            dic_isModifiedDepartmentData.TryRemove(connection.DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(connection.DepId, DateTime.Now);
        }

        #endregion Constructor

        #region member methods

        #region TalvarioDataApply

        public async Task<IEnumerable<WebDelivery>> ApplyAccessAsync(
            IEnumerable<WebDelivery> lst,
            IClsConnectionData connection)
        {
            // A non-accounting connection gets null rather than an empty list, so callers must
            // check for null; any other connection gets the same sequence back unfiltered.
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }

        #endregion TalvarioDataApply


        #endregion member methods

        #region Nested

        private class NestedClsDelivery
        {
            internal static readonly ClsDelivery DeliveriInstance;

            /// <summary>
            /// This static constructor runs on first use of DeliveriInstance, so the single
            /// instance is built only when it is first needed.
            /// </summary>
            static NestedClsDelivery()
            {
                DeliveriInstance = new ClsDelivery();
            }
        }

        #endregion Nested
    }
}
