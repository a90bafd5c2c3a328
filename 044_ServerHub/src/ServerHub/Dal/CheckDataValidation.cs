/*
 * Checks whether the connection a request came in on may save the given data, before anything is
 * saved. SaveOrder looks the connection up by its unique id and tests every order against the
 * connection's Source. It throws on the first order that is refused, so later orders are never
 * checked. The other Save methods only look the connection up and return.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using ServerHub.Connection;

namespace ServerHub.Dal
{
    public class CheckDataValidation
    {
        /// <summary>
        /// An empty orderList passes without any check. A passing order leaves no trace, so callers
        /// learn of a refusal only through the thrown Exception.
        /// </summary>
        public static void SaveOrder(string ConnectionUniqueId , List<WebOrder> orderList)
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);

            foreach (var info in orderList)
            {
                
                
                // Console, Computer and Server connections may save orders for any customer.
                if (con.Source == ENSource.Console || con.Source == ENSource.Computer || con.Source == ENSource.Server)
                {
                    //everything is OK
                }
                else if (con.Source == ENSource.MobileAppOrder || con.Source == ENSource.MainWebConnection2)
                {
                    //خرید از طریق وبسایت
                    if (con.HesabInfo?.Guid == null || con.HesabInfo.Guid == Guid.Empty) 
                        throw new Exception("Customer not logged in");
                    // HesabInfo is non-null here, since a null one already failed the login check
                    // above. Example: a connection logged in as customer A that sends an order
                    // whose TafsilGuid is B is refused.
                    if (con.HesabInfo?.TafsilGuid != info.TafsilGuid)
                        throw new Exception("Customer could not Save order for another Customer");
                }
                else
                {
                    throw new Exception($"Source of {con.Source} cannot save Order type {info.FactorType}");
                }
                
                
                
                
            }

            
        }
        public static void SaveReception(string ConnectionUniqueId )
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);
            
            
        }
        public static void SavePardakht(string ConnectionUniqueId )
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);
            
            
        }
        public static void SaveProducts(string ConnectionUniqueId )
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);
            
            
        }
        public static void SaveCustomers(string ConnectionUniqueId )
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);
            
            
        }

        public static void SaveHesabTree(string ConnectionUniqueId)
        {
            var con = ConnectionManager.GetConnection(ConnectionUniqueId);
            
        }
    }
}
