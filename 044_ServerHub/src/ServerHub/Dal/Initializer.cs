/*
 * Keeps the process-wide AggregateDal that other classes, ClsVisit among them, reach through
 * Initializer.Dal, so Init must run first because Dal is null until then. Init also passes the
 * contexts, the WordPress sync settings and the pending Woo requests on to HubConnection.Init.
 */
using PacketParser.Entities;
using Server.Core;
using ServerHub.Connection;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SharedWpApi;

namespace ServerHub.Dal
{
    public class Initializer
    {
        private static AggregateDal _Dal;
        public static void Init(AggregateDal Dal, IEnumerable<WebContextHolder> cotexts,
            bool startWordPressSync, WooPendingRequests wooPendingRequests, short countOfReceiveDataFromWp)
        {
            _Dal = Dal;
            HubConnection.Init(cotexts, startWordPressSync, wooPendingRequests, countOfReceiveDataFromWp);
        }

        /// <summary>
        /// ماژول اصلی براي ارتباط به دیتابیس
        /// </summary>
        public static AggregateDal Dal => _Dal;
    }
}
