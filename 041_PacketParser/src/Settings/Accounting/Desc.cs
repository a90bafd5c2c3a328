/*
 * Gathers messages by DescSection: Add creates the dictionary on first use and appends each
 * message, after Text.FixString, to its section's list, which Get returns. Both run inside a
 * JaegerMonitor scope, log exceptions through StartLog and don't rethrow. Data is XmlIgnore, so
 * XmlSerializer skips the messages.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PacketParser.Entities;

namespace PacketParser.Settings.Accounting
{
    public class Desc
    {
        [XmlIgnore]
        public Dictionary<DescSection, List<string>> Data { get; set; }
        public void Add(DescSection section, string Message)
        {
            using (new JaegerMonitor("Add"))
            {
                try
                {
                    if (Data == null)
                        Data = new Dictionary<DescSection, List<string>>();

                    if (Data.ContainsKey(section))
                        Get(section).Add(Text.FixString(Message));
                    else
                        Data.Add(section, new List<string>() { Text.FixString(Message) });
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
            }
        }
        public List<string> Get(DescSection section)
        {
            using (new JaegerMonitor("Get"))
            {
                try
                {
                    if (Data == null)
                        return null;

                    // An absent section leaves result null, so Get returns null both before the
                    // first Add and for a section that was never added.
                    Data.TryGetValue(section, out var result);
                    return result;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return null;
                }
            }
        }
    }
}
