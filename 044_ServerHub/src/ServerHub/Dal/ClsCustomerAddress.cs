/*
 * Handles a customer address save request by marking the web buyer address transfer packet as
 * processed, then giving the caller a task to await.
 */
using PacketParser.Entities;
using PacketParser.EventArgs.Customer;
using PacketParser.LogPacket;
using ServerClientHub.Helper.Account;
using ServerHub.Helper;
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Threading.Tasks;
using Server.Core;
using Server.Core.Connection;
using Serilog;
using ServerHub.Core.Helper;
using ServerHub.Core.Helper.InformationDataCacheHelper;
using ServerHub.Dal.DBContext;
using ServerHub.Helper.DataBaseHelper;
using ServerHub.Helper.Event.Product.Notification;

namespace ServerHub.Dal
{
    public class ClsCustomerAddress
    {
        //Events
        #region event

        public static Task CustomerAddressInstance_OnSaveRequest(object sender, CustomerAddressSaveRequestEventArgs e)
        {
            try
            {
                // Marking happens first, so if it throws, Task.Run is never reached and control
                // goes straight to the catch.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebBuyerAddressTransferReq, 0, true);

                return Task.Run(() =>
                {
                });

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                // A bare throw keeps the original stack trace after the console write, so the
                // caller still sees the failure.
                throw;
            }
        }

        #endregion
    }
}
