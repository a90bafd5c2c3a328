// Stand-in for the mCore GSM modem library: only the members the SMS desktop's settings window calls (the port set-up,
// Connect/Disconnect and the modem's model). No modem is reached: with no device file named by the environment
// variable MCORE_DEVICE_FILE, Connect fails as it does when no modem answers on the port; with one, Connect succeeds
// and the model is that file's first line, and Disconnect writes the port it was connected on into the file.
using System;
using System.IO;
using System.Linq;

namespace mCore
{
    public enum Parity { None, Odd, Even, Mark, Space }

    public enum DataBits { Seven = 7, Eight = 8 }

    public enum FlowControl { None, RTS_CTS, XON_XOFF }

    public enum BaudRate
    {
        BaudRate9600 = 9600,
        BaudRate19200 = 19200,
        BaudRate38400 = 38400,
        BaudRate57600 = 57600,
        BaudRate115200 = 115200
    }

    public class SMS
    {
        private static string DeviceFile => Environment.GetEnvironmentVariable("MCORE_DEVICE_FILE");

        public string Port { get; set; } = "";
        public Parity Parity { get; set; }
        public bool DisableCheckPIN { get; set; }
        public DataBits DataBits { get; set; } = DataBits.Eight;
        public FlowControl FlowControl { get; set; }
        public BaudRate BaudRate { get; set; } = BaudRate.BaudRate9600;
        public long Timeout { get; set; }
        public bool IsConnected { get; private set; }
        public string Model { get; private set; } = "";

        public bool Connect()
        {
            var file = DeviceFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                throw new InvalidOperationException("No GSM modem is connected on port " + Port + ".");
            Model = File.ReadLines(file).FirstOrDefault() ?? "";
            IsConnected = true;
            return true;
        }

        public void Disconnect()
        {
            if (IsConnected)
                File.AppendAllText(DeviceFile, "DISCONNECT " + Port + Environment.NewLine);
            IsConnected = false;
        }
    }
}
