/*
 * Contract that loads a WebUserInformation from credentials plus a license serial, CPU serial,
 * device number, cashier Guid and client context id.
 */
using PacketParser.Entities;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Server.Core
{
    public interface IDalUserInFormation
    {
        Task<WebUserInformation> LoadDataAsync(string Username, string Password, Guid DbGuid, long LkSerial, string CpuSerial, long ime, Guid cashierGuid,string clientContextGuid, CancellationToken token);
        /// <summary>
        /// The two overloads differ at the third argument: a Guid picks the first, and a string
        /// customer user name picks this one.
        /// </summary>
        Task<WebUserInformation> LoadDataAsync(string UserName
            , string Password
            , string CustomerUserName
            , string CustomerPassword
            , long LkSerial, string CpuSerial
            , long ime
            , Guid cashierGuid
            , string clientContextGuid
            , CancellationToken token);
    }
}
