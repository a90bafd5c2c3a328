/*
 * Turns one JSON log message from a visible-light LAN attendance device into a single entry-type
 * attendance record and saves it through the injected data-access service. Parse or save failures
 * are logged and added as errors to the returned result instead of being thrown to the caller.
 */
using PacketParser.Attendance.InterFaces;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Attendance
{
    public class NP761VisibleLightPacketParser
    {
        readonly IDalSaveAttLogOnPerson _dal;

        public NP761VisibleLightPacketParser(IDalSaveAttLogOnPerson dal)
        {
            _dal = dal;
        }

        public async Task<ReturnedSaveFuncInfo> ParseAsync(string contextGuid, string jsonMessageTaradodDevice, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                VisibleLightLanSDK.Logdata packetListDevice = VisibleLightLanSDK.ParseLogDataSingle(jsonMessageTaradodDevice);
                // When the SDK yields null, nothing is saved and an empty result is returned.
                if (packetListDevice is not null)
                {
                    // reqSeqNo and passTime go through long.Parse and DateTime.Parse, so missing
                    // or malformed text throws and ends up in the catch below.
                    WebAttLogOnPerson attenTarad = new WebAttLogOnPerson()
                    {
                        DeviceSerial_ = packetListDevice.deviceKey,
                        TrafficId = long.Parse(packetListDevice.reqSeqNo),
                        TypeTaradod = TypeTaradodEnumType.Vorod,
                        PersonNo = packetListDevice.accNo,
                        DateTimeLogM = DateTime.Parse(packetListDevice.passTime),
                        IsVirtual = SavedTaradodEnumType.RealTaradod,
                        TypeTaradodVacationOrMission = TypeTaradodEnumType.Vorod,
                        DeviceId_ = 0
                    };
                    // The save call's own result is merged into res, so its errors reach the
                    // caller too.
                    res.AddReturnedValue((await _dal.SaveAsync(contextGuid, attenTarad, token).ConfigureAwait(false)));
                }
            }
            catch (Exception ext)
            {
                WebErrorLog.Instance.Error(ext);
                res.AddError(ext.Message, "");
            }
            return res;
        }

    }
}
