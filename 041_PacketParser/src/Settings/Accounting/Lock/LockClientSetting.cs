/*
 * Holds a port and IP address that round-trip through JSON via Json, logging any failure through
 * Serilog.
 */
using Serilog;
using System;

namespace PacketParser.Settings.Accounting.Lock
{
    public class LockClientSetting
    {

        public int Port { get; set; }
        public string Ip { get; set; }
        public const string KeyName = "LockSettings";


        public static LockClientSetting FromString(string data)
        {
            try
            {
                // Null or empty input fails before parsing; the catch below logs it and rethrows
                // to the caller.
                if (string.IsNullOrEmpty(data))
                {
                    throw new InvalidOperationException("data is null or empty! we cannot deserialize this data to LockSettings.");
                }
                return Json.FromJson<LockClientSetting>(data, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public override string ToString()
        {
            try
            {
                return Json.ToStringJson(this, false);
            }
            catch (Exception ex)
            {
                // A serialization failure is logged and yields an empty string rather than an
                // exception.
                Log.Error(ex, "");
                return "";
            }
        }

    }
}
