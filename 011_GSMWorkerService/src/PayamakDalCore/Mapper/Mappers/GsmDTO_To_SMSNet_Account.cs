/*
 * Copies a GSM status record onto an SMSNet_Account, filling the given destination or a new one,
 * and maps lists by handing this mapper to MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GSMWorkerService.DTO;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;

namespace PayamakDalCore.Mapper.Mappers;

internal class GsmDTO_To_SMSNet_Account : IItemAsyncMapper<GSM, SMSNet_Account>
{
    public Task<SMSNet_Account> MapAsync(string contextGuid, GSM source, SMSNet_Account destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if(destination == null)
            {
                destination = new SMSNet_Account();
            }

            destination.Id = source.Id;
            // The IMEI serves as both username and password for the account.
            destination.Username = source.IMEI;
            destination.Password = source.IMEI;
            destination.Domain = "";
            destination.SenderNumber = source.SenderNumber;
            // A SIM marked inactive maps to status 2; any other state maps to 0.
            destination.St = source.SimNotActive ? (short)2 : (short)0;
            destination.Description = "";
            destination.Title = "";
            destination.Type = PacketParser.Entities.EnSmsSenderType.Gsm;
            destination.GsmCrecit = source.GsmCrecit;
            destination.GsmUpdate = source.GsmUpdate;
            destination.GsmMaxSent = source.GsmMaxSent;
            
            return Task.FromResult(destination);
        }
        catch(Exception ex)
        {
            global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            // The exception is logged and rethrown, so callers still see the failure.
            throw;
        }
    }

    public Task<List<SMSNet_Account>> MapListAsync(string contextGuid, IEnumerable<GSM> source,
        List<SMSNet_Account> destination = null, string tranName = "", CancellationToken token = default)
    {
        // The list call forwards this mapper, the context and the transaction name, plus the fixed
        // argument 20.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
            tranName,
            (short)20);
    }
}
