/*
 * Attendance settings for reaching a device hub service: an on/off switch, the hub host and port,
 * a setup address, and a base URL derived from host and port, with JSON conversion through the
 * shared helper. Unlike most sibling settings, FromString rejects null or empty input with an
 * error instead of handing it to the parser.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Attendance
    {
        public class DeviceServiceSettings
        {
            public bool HandleService { get; set; }

            /// <summary>
            /// Rebuilt from the current host and port on every read, and left out of JSON by
            /// JsonIgnore. With the defaults it yields an http base URL on the loopback host at
            /// port 7594, ending in a slash.
            /// </summary>
            [JsonIgnore]
            public string Url => $"http://{BaseHubIp}:{BaseHubPort}/";

            [DefaultValue("127.0.0.1")]
            public string BaseHubIp { get; set; } = "127.0.0.1";

            [DefaultValue("0.0.0.0")]
            public string SetupIp { get; set; } = "0.0.0.0";

            [DefaultValue(7594)]
            public int BaseHubPort { get; set; } = 7594;

            #region Methods

            public static DeviceServiceSettings FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // This exception is raised inside the try, so the catch below logs it
                        // before it reaches the caller.
                        if (string.IsNullOrEmpty(data))
                            throw new InvalidOperationException("data is null or empty! we cannot deserialize this data to ScaleSettings.");
                        return Json.FromJson<DeviceServiceSettings>(data, true);
                    }
                    catch (System.Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public override string ToString()
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.ToStringJson(this, false);
                    }
                    catch (System.Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        return "";
                    }
                }
            }

            #endregion Methods

            #region const

            public const string KeyName = "Att_DeviceServiceSettings";

            #endregion const
        }
    }
}
