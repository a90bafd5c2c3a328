/*
 * Decides whether the client behind a connection may save a list of orders, and throws an
 * Exception to reject it. The connection is looked up by its unique id through the shared
 * ConnectionManager, and its Source picks the rule. Three in-house sources pass unchecked, the two
 * customer apps may only save orders for their own account, and every other source is refused.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace Server.Core.Connection.Dal
{
    public class CheckDataValidation
    {
        /// <summary>
        /// Checks the orders in turn and stops at the first failing one by throwing. An empty list
        /// passes without any check.
        /// </summary>
        public static void SaveOrder(string ConnectionUniqueId, List<WebOrder> orderList)
        {
            ClsConnectionData cn = ConnectionManager.Instance.GetConnection(ConnectionUniqueId);

            foreach (WebOrder order in orderList)
            {
                //checks
                //App is InHouseAccount
                if (cn.Source == ENSource.Omdeh || cn.Source == ENSource.WebAledDarbari || cn.Source == ENSource.SabteSefareshForushAniLaptop)
                {
                    ;
                }
                //App is Customer
                else if (cn.Source == ENSource.SabteSefareshForushAppForMobile || cn.Source == ENSource.SabteSefareshForushAppForPc)
                {
                    // This blocks on the async account lookup. Because it sits inside the loop,
                    // the lookup runs again for every order.
                    IHesabTree hesabInfo = cn.GetHesabInfoAsync().GetAwaiter().GetResult();

                    // A null account and an empty Guid both count as not logged in.
                    if (hesabInfo == null || hesabInfo.Guid == Guid.Empty)
                        throw new Exception("Customer not logged in");
                    
                    // An order whose TafsilGuid differs from the account's TafsilGuid is rejected,
                    // even when earlier orders in the list passed.
                    if (hesabInfo.TafsilGuid != order.TafsilGuid)
                        throw new Exception("Customer could not Save order for another Customer");
                }
                //this soft cant save orders
                else
                {
                    // Any Source not named in the branches above ends up here, so a new source
                    // value is refused until it is added to one of them.
                    throw new Exception($"Source of {cn.Source} cannot save Order type {order.FactorType}");
                }
            }
        }

        public static void SaveReception(string ConnectionUniqueId)
        {
            ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
        }

        public static void SavePardakht(string ConnectionUniqueId)
        {
            ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
        }

        public static void SaveProducts(string ConnectionUniqueId)
        {
            ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
        }

        public static void SaveCustomers(string ConnectionUniqueId)
        {
            ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
        }

        public static void SaveHesabTree(string ConnectionUniqueId)
        {
            ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
        }
    }
}
