using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser.Attendance.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDevices;
using TimeAttendanceDevices.IxvaTec;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The real-time server of the Sybenix dynamic terminals, one a port (FrmMain opens one for each real-time port of
    /// its DynamicSybenix devices): the terminal posts each punch over HTTP as JSON (DynamicSybenixInfo.MonitoringLogs);
    /// the punch is read as RecordAllDevice reads it, stored through the repository under the serial of the device
    /// that posted it (the device of this port at the sender's address), told by RealTimeLogEvent, and answered as
    /// Listener761 answers its terminals ({"result":1}, or 0 when it was not stored).
    /// </summary>
    public class HttpServerDynamicSybenix
    {
        private readonly string _contextGuid;
        private HttpListener _listener;
        private int _port;
        private List<Person> _persons;
        private List<HardwareCodeCus> _hardwareCodes;
        private IDeviceLogOnPersonRepository _repository;

        public event Action<string> RealTimeLogEvent;

        public HttpServerDynamicSybenix(string contextGuid) => _contextGuid = contextGuid;

        /// <summary>Starts listening on the port; false (msg says why) when the port cannot be opened.</summary>
        public bool Setup(int port, List<Person> persons, List<HardwareCodeCus> hardwareCodes, ref string msg,
            IDeviceLogOnPersonRepository repository)
        {
            _port = port;
            _persons = persons ?? new List<Person>();
            _hardwareCodes = hardwareCodes ?? new List<HardwareCodeCus>();
            _repository = repository;
            try
            {
                _listener = new HttpListener();
                _listener.Prefixes.Add($"http://+:{port}/");
                _listener.Start();
            }
            catch (Exception ex)
            {
                _listener = null;
                msg = $"سرور تردد آنی روی پورت {port} راه اندازی نشد: {ex.Message}";
                return false;
            }
            _ = Task.Run(ListenAsync);
            msg = $"سرور تردد آنی روی پورت {port} راه اندازی شد";
            return true;
        }

        public void Disconnect()
        {
            try
            {
                _listener?.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            _listener = null;
        }

        private async Task ListenAsync()
        {
            while (_listener?.IsListening == true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var saved = false;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                        body = await reader.ReadToEndAsync();
                    saved = await SaveAsync(body, context.Request.RemoteEndPoint?.Address.ToString());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                var buffer = Encoding.UTF8.GetBytes(saved ? "{\"result\":1}" : "{\"result\":0}");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = buffer.Length;
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                context.Response.OutputStream.Close();
            }
        }

        private async Task<bool> SaveAsync(string body, string senderIp)
        {
            var log = JsonConvert.DeserializeObject<DynamicSybenixInfo.MonitoringLogs>(body);
            var punch = log == null ? null : RecordAllDevice.GetFromDynamicSybenixRealTime(_contextGuid, log);
            if (punch == null)
                return false;
            var device = (await DeviceInfo.GetAllAsync(_contextGuid)).FirstOrDefault(d =>
                d.TypeDeviceManufacture == PacketParser.Entities.Attendance.DeviceManufacture.DynamicSybenix &&
                d.PortRealtime == _port && d.Ip == senderIp);
            punch.DeviceSerial = device?.SerialNumberStr;
            punch.DeviceNo = device?.DeviceNo ?? 0;
            var ret = await _repository.SaveAsync(punch);
            var code = _hardwareCodes.FirstOrDefault(h => h.HardwareCode == punch.PersonNo.ToString() && h.DeviceId == (device?.Id ?? 0));
            var person = _persons.FirstOrDefault(p => p.Id == code?.PersonId);
            RealTimeLogEvent?.Invoke(ret.HasError
                ? ret.ErrorMessage
                : $"{person?.FullName ?? punch.PersonNo.ToString()} {punch.DateTimeLogM:HH:mm}");
            return !ret.HasError;
        }
    }
}
