/*
 * Attribute that stores its constructor string unchanged in Text; unlike the KeyName in
 * MultiLangaugeAttribute, it does no lookup.
 */
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System;

namespace PacketParser
{
    public static class MultiLangaugeNameAttribute
    {
        public class KeyName : System.Attribute
        {
            public readonly string Text;
            public KeyName(string text)
            {
                Text = text;
            }
        }
    }
}
