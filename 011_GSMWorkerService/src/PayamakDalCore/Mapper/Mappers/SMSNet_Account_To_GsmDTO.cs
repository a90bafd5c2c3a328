/*
 * Fills the GSM modem record the desktops show from a sender account. The list form runs each
 * account through MapAsync via MapperUtilities.
 */
using GSMWorkerService.DTO;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;

namespace PayamakDalCore.Mapper.Mappers;

/// <summary>Maps a GSM sender account onto the modem record the desktops show (the other way of GsmDTO_To_SMSNet_Account).</summary>
internal class SMSNet_Account_To_GsmDTO : IItemAsyncMapper<BaseSmsNetAccount, GSM>
{
    public Task<GSM> MapAsync(string contextGuid, BaseSmsNetAccount source, GSM destination = null, string tranName = "", CancellationToken token = default)
    {
        destination ??= new GSM();
        // A null account gives back the destination unchanged (a blank GSM when none was passed)
        // rather than throwing.
        if (source == null) return Task.FromResult(destination);
        destination.Id = source.Id;
        destination.IMEI = source.Username;
        destination.SenderNumber = source.SenderNumber;
        // Only St equal to 2 marks the SIM inactive; every other value, 0 and 1 included, leaves
        // it false.
        destination.SimNotActive = source.St == 2;
        destination.GsmCrecit = source.GsmCrecit;
        destination.GsmUpdate = source.GsmUpdate;
        destination.GsmMaxSent = source.GsmMaxSent;
        return Task.FromResult(destination);
    }

    public Task<List<GSM>> MapListAsync(string contextGuid, IEnumerable<BaseSmsNetAccount> source, List<GSM> destination = null, string tranName = "", CancellationToken token = default)
    {
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
