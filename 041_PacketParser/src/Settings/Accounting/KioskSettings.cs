/*
 * Kiosk display and sign-in options, with a KeyName constant and a JSON round-trip through
 * FromString and ToString. Each of the four sign-in methods starts enabled, and the menu title
 * falls back to a fixed label.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using Serilog;
using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class KioskSettings 
    {
        public const string KeyName = "Acc_KioskSettings";

        /// <summary>
        /// The property initializer, not the DefaultValue attribute, is what gives the starting
        /// value of true; the attribute only repeats it.
        /// </summary>
        [DefaultValue(true)]
        public bool AuthorizeByCode { get; set; } = true;

        [DefaultValue(true)]
        public bool AuthorizeByUserName { get; set; } = true;

        [DefaultValue(true)]
        public bool AuthorizeByMobile { get; set; } = true;

        [DefaultValue(true)]
        public bool AuthorizeByCard { get; set;} = true;
        
        public EnTheme Theme { get; set; }
        public Guid ProductGroupSelectedGuid { get; set; }
        private string _title = "";
        /// <summary>
        /// A null or empty title is replaced on read by a fixed default label, which is then
        /// stored, so setting "" lasts only until the next read.
        /// </summary>
        public string MenuTitle { get {
                if (string.IsNullOrEmpty(_title))
                {
                    _title = "منو";
                }
                return _title;
            }
            set
            {
                _title = value;
            }
        }
        public bool ShowPopularProducts { get; set; }
        public bool ShowServeType { get; set; }
        public EnCurreny CurrenyType { get; set; }

        public static KioskSettings FromString(string data)
        {
            // Parsing runs inside a JaegerMonitor scope that has a 60000 ms timeout.
            using (var m = new JaegerMonitor(timeout: 60000))
            {
                try
                {
                    return Json.FromJson<KioskSettings>(data);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Parse failures are logged and rethrown, so the caller still sees them.
                    throw;
                }
            }
        }

        public override string ToString()
        {
            using (var m = new JaegerMonitor(timeout: 60000))
            {

                try
                {
                    return Json.ToStringJson(this);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // ToString never throws; a serialization failure produces an empty string
                    // instead.
                    return "";
                }
            }
        }
    }
}
