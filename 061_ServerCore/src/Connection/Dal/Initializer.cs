/*
 * Wires up the shared data-access aggregate and the hub connection, and exposes that aggregate to
 * this namespace by forwarding to the assistance-layer initializer.
 */
using System.Collections.Generic;
using PacketParser.Entities;
using Server.Core.Assistance;
using PacketParser.TaxService;

namespace Server.Core.Connection.Dal
{
    public class Initializer
    {
        /// <summary>The data-access aggregate, as the data classes of this namespace read it.</summary>
        public static AggregateDal Dal => Assistance.Initializer.Dal;

        /// <summary>
        /// Call before any data class here reads Dal. The Dal parameter is passed on to the
        /// assistance-layer initializer, and the static Dal property then returns whatever that
        /// initializer holds.
        /// </summary>
        public static void Init(AggregateDal Dal, IEnumerable<WebContextHolder> cotexts, short countOfReceiveDataFromWp,ITaxConnectionManager taxManager)
        {
            // The aggregate is registered before the hub is set up, so hub setup that touches Dal
            // finds it already in place.
            Assistance.Initializer.Init(Dal);
            HubConnection.Init(cotexts, countOfReceiveDataFromWp,taxManager);
        }
    }
}
