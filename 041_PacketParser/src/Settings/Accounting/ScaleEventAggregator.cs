/*
 * Keeps one ScaleEventAggregator per context key in a static dictionary and lets any code raise
 * that instance's Changed event by key.
 */
using Serilog;
using System;
using System.Collections.Generic;

namespace PacketParser.Settings.Accounting
{
    public class ScaleEventAggregator
    {
        static Dictionary<string, ScaleEventAggregator> _instances = new Dictionary<string, ScaleEventAggregator>();
        public event EventHandler Changed;
        public static ScaleEventAggregator GetInstance(string contextGuid)
        {
            try
            {
                _instances.TryGetValue(contextGuid, out var res);
                if (res != null)
                {
                    return res;
                }
                // A key mapped to null passes TryGetValue but yields null; removing it first stops
                // Add from throwing on a duplicate key.
                _instances.Remove(contextGuid);
                res = new ScaleEventAggregator();
                _instances.Add(contextGuid, res);
                return res;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Any failure, such as a null key, is logged and returns null.
                return null;
            }
        }
        public static void RaiseChanged(string contextGuid, object sender, System.EventArgs e)
        {
            // Raising for a key not seen before creates its aggregator first; that aggregator has
            // no handlers yet, so nothing fires.
            GetInstance(contextGuid)?.RaiseChanged_(sender, e);
        }
        private void RaiseChanged_(object sender, System.EventArgs e)
        {
            Changed?.Invoke(sender, e);
        }
    }
}
