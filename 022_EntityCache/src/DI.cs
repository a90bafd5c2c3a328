/*
 * Holds one static Ninject logger kernel that other code assigns and reads as a shared dependency
 * container.
 */
using ClientHub;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace EntityCache
{
    public static class DI
    {
        #region Property(s)
        public static NinjectLoggerKernel Kernel { get; set; }
        #endregion

    }
}
