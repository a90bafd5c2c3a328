/*
 * Reads weight and price readings from a scale over a serial port. One static SerialPort is shared
 * by every instance. The constructor opens it, and ReadPort_DataAsync sends the instance's request
 * code, waits, reads whatever has arrived and parses one of two reply formats. A reply wrapped in
 * "w…$" yields a weight only; any other reply is cut into fixed fields for total price, weight and
 * unit price. Caught errors and unusable replies give the caller a package of zeros instead of an
 * exception.
 */
using AccountingUi;
using PacketParser;
using Serilog;
using System;
using System.IO.Ports;
using System.Threading.Tasks;

namespace AccountingUi.Scale
{
    /// <summary>
    /// One reading from the scale; a package with all three values at zero is how the reader
    /// reports that no reading was obtained.
    /// </summary>
    public class ScalePackage
    {
        public decimal Weight { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalPrice { get; set; }

        public ScalePackage(decimal w, decimal up, decimal tp)
        {
            Weight = w;
            UnitPrice = up;
            TotalPrice = tp;
        }
    }

    public class SadrGroup
    {
        public static SerialPort _port;
        string _requestCode = "*";
        private int tryCount;
        public SadrGroup(string port, string baudRate, string requestCode)
        {
            try
            {
                // The port is static and shared, so only the first instance sets the name and baud
                // rate; later instances reuse them and only reopen the port if it is closed. Each
                // instance keeps its own request code.
                _requestCode = requestCode;
                if (_port == null)
                {
                    _port = new SerialPort();

                    _port.PortName = port;
                    _port.BaudRate = Utilities.ParseToInt(baudRate, 0);
                }

                if (!_port.IsOpen)
                {
                    _port.Open();
                }

            }
            catch (Exception ex)
            {
                // Open failures are only logged, so an instance can exist with a closed port;
                // reads then return zeros.
                Log.Error(ex, "");
            }
        }

        public async Task<ScalePackage> ReadPort_DataAsync()
        {
            try
            {
                if (_port == null)
                {
                    return new ScalePackage(0, 0, 0);
                }

                if (!_port.IsOpen)
                {
                    return new ScalePackage(0, 0, 0);
                }

                // The fixed 500 ms wait gives the scale time to answer; ReadExisting only returns
                // what has arrived by then, so a slower reply is read partly or not at all.
                _port.Write(_requestCode);
                await Task.Delay(500);
                tryCount++;
                var rStr = _port.ReadExisting();

                // Lower-casing and removing spaces lets a reply such as "W 1.25 $" match the "w"
                // and "$" checks below.
                rStr = rStr.ToLower().TrimEnd().Replace(" ", "");

                if (string.IsNullOrEmpty(rStr))
                {
                    // The shared port is released so a later constructor creates and opens a fresh
                    // one; execution continues and the empty string ends in a zero package.
                    _port.Close();
                    _port.Dispose();
                    _port = null;
                }

                if (rStr.StartsWith("w") && rStr.EndsWith("$"))
                {

                    rStr = rStr.Replace("w", "").Replace("$", "").Replace(" ", "");
                    rStr = PacketParser.Text.RemoveNoNumbers(rStr, ".");
                    return new ScalePackage(Utilities.ParseToDecimal(rStr, 0, 3), 0, 0);
                }

                // Any other length becomes sixteen zeros, so the Substring calls below cannot run
                // past the end and the weight comes out as zero.
                if (rStr.Length != 16)
                {
                    rStr = "0000000000000000";
                }

                // Example: "0012500150000250" gives total "001250" = 1250, weight "01500" = 1500 /
                // 1000 = 1.5, and unit price "00250" = 250, if each field parses as a plain
                // number.
                var weight = Utilities.ParseToDecimal(rStr.Substring(6, 5), 0, 3) / 1000;
                var unitPrice = Utilities.ParseToDecimal(rStr.Substring(11, 5), 0, 0);
                var totalPrice = Utilities.ParseToDecimal(rStr.Substring(0, 6), 0, 0);

                if (weight > 0)
                {
                    return new ScalePackage(weight, unitPrice, totalPrice);
                }
                else if (tryCount < 5 && weight <= 0)
                {
                    return new ScalePackage(0, 0, 0);
                }
                return new ScalePackage(0, 0, 0);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Closing without disposing keeps the shared port object, so the next constructor
                // call reopens it.
                if (_port.IsOpen)
                {
                    _port.Close();
                }
                return new ScalePackage(0, 0, 0);
            }
        }
    }
}
