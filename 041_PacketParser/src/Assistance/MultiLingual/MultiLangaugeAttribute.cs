/*
 * Attribute whose constructor turns the given key into a value by calling
 * LanguageAndCalendar.Instance.GetValueAsync and blocking on it with AsyncContext.Run. Text stays
 * null when no instance exists or the lookup throws, and the error is logged.
 */
using Nito.AsyncEx;
using PacketParser.Entities;
using System;

namespace PacketParser.Assistance.MultiLingual
{
    public static class MultiLangaugeAttribute
    {
        public class KeyName : System.Attribute
        {
            public readonly string Text;
            public KeyName(string text)
            {
                try
                {
                    if (LanguageAndCalendar.Instance == null) return;
                    Text = AsyncContext.Run(() => LanguageAndCalendar.Instance.GetValueAsync(text));
                }
                catch (Exception exc)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
            }
        }
    }
}
