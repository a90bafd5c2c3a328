// Stand-in for the SMS_BAN GSM device's vendor ActiveX control (AxMS_SMS.AxMS_SMS_BAN): a device, not rebuilt. It has
// only the members SmsBan (008) calls. No device is reached: with no device file named by the environment variable
// SMS_BAN_DEVICE_FILE, no device is connected (every test of the link fails, every read is empty, nothing is sent);
// with one, that plain text file is the device. One record a line, fields split by ';', '#' starts a comment:
//   smscenter;<number>            the SMS centre the SIM reports (an empty one means the GSM part is off)
//   network;<name>                the selected network (IR-TCI, Irancell, ...)
//   pin;<state>                   the SIM's PIN state (1 ready, 2 PIN, 3 PIN2, 4 PUK, 5 PUK2)
//   at;<command>;<reply>          the reply to an AT command (\n in the reply for a line break)
//   sms;<slot>;<from>;<time stamp>;<reference>;<all parts>;<part no>;<text>   a received message in the SIM memory
//   memory;<total>                the SIM memory's size (else the highest slot)
// What the code writes goes into the file: a sent message as "sent;<address>;<text>;<sender>" (its line breaks as
// \n), and a deleted slot's sms line is removed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AxMS_SMS
{
    public class AxMS_SMS_BAN : Control, ISupportInitialize
    {
        private string _lastAtReply = "";
        private short _device;

        public event EventHandler OnGSMEvent;
        public event EventHandler OnActivate;
        public event EventHandler OnDeactivate;

        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        private static string DeviceFile
        {
            get
            {
                var file = Environment.GetEnvironmentVariable("SMS_BAN_DEVICE_FILE");
                return !string.IsNullOrEmpty(file) && File.Exists(file) ? file : null;
            }
        }

        private static bool Connected => DeviceFile != null;

        private static List<string[]> Records(string kind)
        {
            var file = DeviceFile;
            if (file == null)
                return new List<string[]>();
            return File.ReadAllLines(file)
                .Where(l => !l.TrimStart().StartsWith("#"))
                .Select(l => l.Split(';'))
                .Where(f => f[0].Trim() == kind)
                .ToList();
        }

        private static string Value(string kind) => Records(kind).Select(f => f.Length > 1 ? f[1].Trim() : "").FirstOrDefault() ?? "";

        private static List<string[]> Messages() => Records("sms").Where(f => f.Length >= 8 && int.TryParse(f[1], out _)).ToList();

        public bool GSM_Test_Connect() => Connected;

        public bool GSM_ON() => Connected;

        public short SMS_Device_Count() => (short)(Connected ? 1 : 0);

        public bool SMS_Select_Device(short deviceNumber)
        {
            _device = deviceNumber;
            return Connected && deviceNumber == 1;
        }

        public short GSM_Get_Device_NO() => _device;

        public void Res_AT_Delay(int milliseconds) { }

        public bool SMS_PDU_Mode(bool pduMode) => Connected;

        public bool SMS_Char_Mode(int mode) => Connected;

        public string R_SMS_Center() => Value("smscenter");

        public string Selected_Network() => Value("network");

        public string R_SIM_PIN() => Value("pin");

        public string GSM_Send_AT(string command, ref int responseLength)
        {
            var reply = Records("at").Where(f => f.Length > 2 && f[1].Trim() == command.Trim())
                .Select(f => string.Join(";", f.Skip(2)).Replace("\\n", "\n")).FirstOrDefault() ?? "";
            _lastAtReply = reply;
            responseLength = reply.Length;
            return reply;
        }

        public bool Get_AT_Res(ref string reply)
        {
            reply = _lastAtReply;
            return Connected;
        }

        public string S_SMS3(string number, string text, bool requestStatus, short messageType, short delayBetweenParts,
            short retryCount, short validity, string sender)
        {
            var file = DeviceFile;
            if (file == null)
                return "";
            File.AppendAllText(file, "sent;" + number + ";" + text.Replace("\n", "\\n") + ";" + sender + Environment.NewLine);
            return "OK";
        }

        public int Get_SMS_NO() => Messages().Count;

        public bool Get_SMS_Space(ref int freeSpace, ref int totalSpace)
        {
            if (!Connected)
                return false;
            var messages = Messages();
            int.TryParse(Value("memory"), out totalSpace);
            if (totalSpace == 0)
                totalSpace = messages.Select(f => int.Parse(f[1])).DefaultIfEmpty(0).Max();
            freeSpace = totalSpace - messages.Count;
            return true;
        }

        public bool Active_New_SMS_Event(bool active) => Connected;

        public bool Recieved_New_SMS(ref int fromIndex, ref int toIndex)
        {
            var slots = Messages().Select(f => int.Parse(f[1])).ToList();
            if (slots.Count == 0)
                return false;
            fromIndex = slots.Min();
            toIndex = slots.Max();
            return true;
        }

        public string R_SMS4(bool autoUcs2, int index, ref string smsCenter, ref string smsType, ref string telNumber,
            ref string timeStamp, ref string discharge, ref string text, ref string tpPid, ref string tpDcs, ref string tpVp,
            ref string tpSt, ref string reference, ref string allParts, ref string partNo)
        {
            var f = Messages().FirstOrDefault(m => int.Parse(m[1]) == index);
            if (f == null)
                return "ERROR";
            smsCenter = Value("smscenter");
            telNumber = f[2];
            timeStamp = f[3];
            reference = f[4];
            allParts = f[5];
            partNo = f[6];
            text = string.Join(";", f.Skip(7)).Replace("\\n", "\n");
            return "OK";
        }

        public bool SMS_Delete(int index, int state)
        {
            var file = DeviceFile;
            if (file == null)
                return false;
            var lines = File.ReadAllLines(file);
            File.WriteAllLines(file, lines.Where(l =>
            {
                var f = l.Split(';');
                return !(f.Length >= 8 && f[0].Trim() == "sms" && f[1].Trim() == index.ToString());
            }));
            return true;
        }

        // The control's own store of messages it saved while offline: the stand-in keeps none.
        public void Offline_SMS_Active(bool active) { }

        public int Total_Oflline_SMS_NO() => 0;

        public bool Show_Oflline_SMS(int index, ref string smsCenter, ref string smsType, ref string telNumber,
            ref string timeStamp, ref string discharge, ref string tpPid, ref string tpDcs, ref string tpVp, ref string tpSt,
            ref string reference, ref int allParts, ref int partNo, ref string text) => false;

        public bool Clear_Oflline_SMS_NO() => Connected;

        // No device event or incoming call is reported: the file holds none.
        public int Get_GSM_Message(ref string messageType)
        {
            messageType = "";
            return -1;
        }

        public string CallIn_Number() => "";
    }
}
