/*
 * Four independent boolean switches, all false on construction, with no logic tying them together.
 */
namespace PacketParser.Service
{
    public class AutoUpdateServiceConfig
    {
        public bool HasScaleService { get; set; }
        public bool HasPayamakService { get; set; }
        public bool HasLockService { get; set; }
        public bool HasIssableService { get; set; }
    }
}
