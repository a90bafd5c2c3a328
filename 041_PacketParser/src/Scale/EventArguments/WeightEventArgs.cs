/*
 * Carries one weight reading and keeps, per scale, the latest reading in a shared static
 * dictionary, so that a tare set on a scale carries into its later readings. When a new reading
 * arrives from a scale that is already known and is not a test scale, its values are copied into
 * the stored entry rather than replacing it. That entry's tare is subtracted to give the new
 * reading's net weight. Tare records the stored entry's gross weight as its tare, but only if a
 * reading arrived within the last 60 seconds.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace PacketParser.Scale.EventArguments
{
    public class WeightEventArgs
    {
        public decimal? NetWeight { get; set; }
        public decimal? GrossWeight { get; set; }
        public decimal? TareWeight { get; set; }
        public decimal? Price { get; set; }
        public decimal? TotalPrice { get; set; }
        public MicroScaleInfo Sender { get; set; }
        public DateTime Date { get; set; }
        [JsonIgnore]
        public CancellationToken Token { get; set; }

        public WeightEventArgs()
        {
        }

        /// <summary>
        /// Gross weight starts as the given weight, and net weight starts equal to gross; the
        /// stored entry for the sender may then supply a tare.
        /// </summary>
        public WeightEventArgs(decimal? weight, decimal? price, decimal? totalPrice, MicroScaleInfo sender, DateTime date)
        {
            GrossWeight = weight;
            TareWeight = default(decimal?);
            NetWeight = GrossWeight;
            Price = price;
            TotalPrice = totalPrice;
            Sender = sender;
            Date = date;
            if (_lastWeight.TryGetValue(sender, out var res))
            {
                if (res?.Sender.Type != PacketParser.Entities.ConnectionType.TEST)
                {
                    if (res == null)
                    {
                        _lastWeight.TryRemove(sender, out _);
                        _lastWeight.TryAdd(sender, this);
                    }
                    else
                    {
                        // A missing or zero tare leaves net equal to gross; for example, gross 3.0
                        // with a stored tare of 0.5 gives a net of 2.5.
                        if (res.TareWeight.GetValueOrDefault() != 0)
                        {
                            TareWeight = res.TareWeight;
                            NetWeight = GrossWeight - TareWeight;
                        }
                    }
                    // The stored instance is updated in place instead of being swapped, so its
                    // TareWeight survives; TareWeight itself is deliberately not copied over.
                    res.Sender = Sender;
                    res.Date = Date;
                    res.Price = Price;
                    res.TotalPrice = TotalPrice;
                    res.NetWeight = NetWeight;
                    res.GrossWeight = GrossWeight;
                    return;
                }
            }
            // This stores the first reading for a scale; for a TEST-type entry the key already
            // exists, so TryAdd does nothing and that entry is left unchanged.
            _lastWeight.TryAdd(sender, this);
        }
        /// <summary>
        /// A weight read from the scale, times the scale's weight factor (MicroScaleInfo.WeightZarib).
        /// </summary>
        public WeightEventArgs(decimal weightZarib, decimal? weight, decimal? price, decimal? totalPrice, MicroScaleInfo scale, DateTime date)
            : this(weight * weightZarib, price, totalPrice, scale, date)
        {
        }

        /// <summary>
        /// Price and total price are null for scales that send only a weight; the weight is still
        /// multiplied by weightZarib, e.g. 1250 × 0.001 = 1.25.
        /// </summary>
        public WeightEventArgs(decimal weightZarib, decimal? weight, MicroScaleInfo scale, DateTime date)
            : this(weightZarib, weight, null, null, scale, date)
        {
        }

        /// <summary>
        /// Holds one entry per scale, shared by all instances and threads.
        /// </summary>
        static ConcurrentDictionary<MicroScaleInfo, WeightEventArgs> _lastWeight = new ConcurrentDictionary<MicroScaleInfo, WeightEventArgs>();
        public static void Tare(MicroScaleInfo scaleInfo)
        {
            try
            {
                _lastWeight.TryGetValue(scaleInfo, out var res);
                if (res == null)
                {
                    throw new NotImplementedException("تا الان از این ترازو وزن ای دریافت نشده است.");
                }
                // A stored reading older than 60 seconds is treated as too old to tare against.
                if (DateTime.Now.AddSeconds(-60) > res.Date)
                {
                    throw new NotImplementedException("در 60 ثانیه گذشته از ترازو وزن دریافت نشده است.");
                }
                res.TareWeight = res.GrossWeight;
                return;
            }
            catch (Exception ex)
            {
                // Both refusals end up here; they are logged and Tare returns normally, so callers
                // get no sign that it failed.
                Log.Error(ex, "");
            }
        }
    }
}
