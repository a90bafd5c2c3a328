using PacketParser.Scale.EventArguments;
using System;
using System.Collections.Concurrent;

namespace AccountingUi.ScaleUi.Services.WeightService
{
    /// <summary>
    /// Keeps, per session, the last weight a scale sent (through the NotificationManager) and hands
    /// each one on to its listeners.
    /// </summary>
    public class ScaleWeightHolder
    {
        private static readonly ConcurrentDictionary<string, ScaleWeightHolder> instances = new();

        public static ScaleWeightHolder GetInstance(string contextGuid) => instances.GetOrAdd(contextGuid ?? "", _ => new ScaleWeightHolder());

        public WeightEventArgs LastWeight { get; private set; }

        public event EventHandler<WeightEventArgs> WeightRecived;

        public void OnWeightRecived(object sender, WeightEventArgs e)
        {
            LastWeight = e;
            WeightRecived?.Invoke(sender, e);
        }
    }
}
