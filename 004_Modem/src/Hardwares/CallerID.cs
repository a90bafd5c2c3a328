using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Modem.Dal;
using Modem.Settings;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.CRM;
using Serilog;

namespace Modem.Hardwares
{
    /// <summary>
    /// The caller-ID device on the serial port named in the settings (COM + SerialPortName, PortSpeed). Every text
    /// the device sends (and every text a TCP caller-ID device sends, which Dal posts here too) is queued in
    /// DataRecives; BeginDataRecive logs each one, reads its events by the patterns of RegexInfo and hands each
    /// event kind on as one Modem packet: raised on the program's WebModem and sent to the TCP server's clients.
    /// </summary>
    public class CallerID
    {
        private SerialPort _port;

        public BufferBlock<Tuple<DateTime, string>> DataRecives { get; } = new BufferBlock<Tuple<DateTime, string>>();

        /// <summary>
        /// Opens the serial port and sends the initializer commands; false when no port is set or it cannot open.
        /// </summary>
        public Task<bool> Init()
        {
            try
            {
                if (ClsSettings.SerialPortName <= 0)
                    return Task.FromResult(false);

                _port?.Close();
                _port = new SerialPort("COM" + ClsSettings.SerialPortName, ClsSettings.PortSpeed);
                _port.DataReceived += (s, e) =>
                {
                    try
                    {
                        DataRecives.Post(new Tuple<DateTime, string>(DateTime.Now, ((SerialPort)s).ReadExisting()));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                };
                _port.Open();
                foreach (var command in RegexInfo.Initializer ?? new List<string>())
                    _port.Write(command + "\r");
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult(false);
            }
        }

        private bool _isReceiving;

        /// <summary>
        /// Single consumer loop, like ModemLog.BeginPrinting: Dal.Init starts it on each call and the flag makes the
        /// repeats return at once.
        /// </summary>
        public async Task BeginDataRecive()
        {
            if (_isReceiving)
                return;
            _isReceiving = true;
            while (true)
            {
                try
                {
                    var data = await DataRecives.ReceiveAsync();
                    ModemLog.AddLogData(data);
                    await RaiseEventsAsync(data.Item1, data.Item2);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private async Task RaiseEventsAsync(DateTime date, string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // RegexInfo's readers give 4 entries a match (device, line, action, message) or 3 (device, line, number).
            var other = new Func<List<string>, List<string[]>>(l => Split(l, 4));
            await HandOnAsync(ModemActions.HookOn, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexHookOn))
                .Select(p => new HookOnEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]) }));
            await HandOnAsync(ModemActions.HookOff, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexHookOff))
                .Select(p => new HookOffEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]) }));
            await HandOnAsync(ModemActions.Ring, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexRing))
                .Select(p => new RingEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]), RingNo = Short(p[3]) }));
            await HandOnAsync(ModemActions.Dialed, Split(RegexInfo.CalcNumber(text, RegexInfo.RegexDialed), 3)
                .Concat(Split(RegexInfo.CalcDialFromServer(text), 4).Select(p => new[] { p[0], p[1], p[3] }))
                .Select(p => new DialedEventArgumen { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]), Number = p[2] }));
            await HandOnAsync(ModemActions.Number, Split(RegexInfo.CalcNumber(text, RegexInfo.RegexCallerIdNumber), 3)
                .Select(p => new NumberEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]), CallerIdNumber = p[2], Number = p[2], Prefix = "", Mobile = p[2].StartsWith("09") }));
            await HandOnAsync(ModemActions.Missed, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexMissCall))
                .Select(p => new MissedCallEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]), Action = p[3] }));
            await HandOnAsync(ModemActions.Answer, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexAnswer))
                .Select(p => new AnswerEventArgument { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]) }));
            await HandOnAsync(ModemActions.DeviceConnect, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexDeviceConnect))
                .Select(p => new OtherEventArgumant { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), Action = p[2], Msg = p[3], DeviceSerial = Field(p[3], "SERIAL"), LineCount = Short(Field(p[3], "COUNTLINE")) }));
            await HandOnAsync(ModemActions.DeviceDisconnect, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexDeviceDisconnect))
                .Select(p => new OtherEventArgumant { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), Action = p[2], Msg = p[3] }));
            await HandOnAsync(ModemActions.LineDisconnect, other(RegexInfo.CalcOtherEvent(text, RegexInfo.RegexLineDisconnect))
                .Select(p => new LineDisconnectEventArgs { Guid = Guid.NewGuid(), DateM = date, DeviceNumber = Short(p[0]), LineNumber = Short(p[1]) }));
        }

        /// <summary>
        /// One Modem packet per event kind: raised on the program's WebModem and sent on to the TCP server's clients.
        /// </summary>
        private static async Task HandOnAsync<T>(ModemActions action, IEnumerable<T> events)
        {
            var list = events.ToList();
            if (list.Count == 0)
                return;
            var packet = new Packet(PacketType.Modem, (short)action, list.ToBytesJson(), new string[0], 0, 1, Guid.NewGuid());
            var context = Dal.Dal.Instance.Context;
            if (context != null)
                await context.WebModem.DataReceived(packet, "", null, false);
            Dal.Dal.Instance.Send(packet);
        }

        private static List<string[]> Split(List<string> values, int size)
        {
            var result = new List<string[]>();
            for (int i = 0; values != null && i + size <= values.Count; i += size)
                result.Add(values.Skip(i).Take(size).ToArray());
            return result;
        }

        private static short Short(string value) => short.TryParse(value, out var s) ? s : (short)0;

        /// <summary>
        /// A NAME=value item of a comma list such as "SERIAL=123,COUNTLINE=4".
        /// </summary>
        private static string Field(string msg, string name) =>
            (msg ?? "").Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2 && p[0].Trim() == name).Select(p => p[1].Trim()).FirstOrDefault() ?? "";
    }
}
