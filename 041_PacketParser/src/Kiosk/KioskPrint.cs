/*
 * Carries one order Guid, plus a constant Key equal to the class name.
 */
using System;

namespace PacketParser.Kiosk
{
    public class KioskPrint
    {
        public Guid OrderGuid { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public const string Key = nameof(KioskPrint);
    }
}
