using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using Serilog.Events;
using System.Threading.Tasks;

namespace PacketParser.Scale
{
    /// <summary>
    /// Receives what the command providers get from the scales: receipts, weights and messages
    /// for the user, and learns when a connection is taken into or dropped from the cache.
    /// </summary>
    public interface IScaleEventReceiver
    {
        /// <summary>
        /// Returns true when the receipt was delivered (stored), so the scale may mark it fetched.
        /// </summary>
        Task<bool> NewFactor(FactorModel factor, MicroScaleInfo info);

        Task<bool> NewWeight(WeightEventArgs e);

        Task ShowMessageForUser(LogEventLevel level, string title, string message);

        Task Handled(CacheEventArgs args);

        Task Unhandled(CacheEventArgs args);
    }
}
