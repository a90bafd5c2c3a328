/*
 * Handles a packet for the shop link by its order action. A SaveOrders packet is parsed as a list
 * of save responses, and the method returns at once when that list is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public class WooOrder
    {

        public static async Task SendPacketAsync(Packet packet, WooInstance wooInstance, CancellationToken token)
        {
            try
            {
                var action = (WebOrder.OrderActions)packet.PacketActions;
                switch (action)
                {
                    case WebOrder.OrderActions.SaveOrders:
                        var result = Json.FromJson<List<SaveResponse>>(packet.PacketContents, true);
                        if (result == null || !result.Any()) return;

                        break;
                    // Any other action throws, and the catch logs it through Serilog, so no
                    // exception reaches the caller.
                    default:
                        throw new NotSupportedException();
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


    }
}
