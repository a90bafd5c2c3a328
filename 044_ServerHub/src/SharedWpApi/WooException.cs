/*
 * Carries an error's code, message and data, and is serializable through its generic base.
 */
using PacketParser.Entities;
using System;

namespace SharedWpApi
{
    public class WooException : Serializable<WooException>
    {
        public string code { get; set; }
        public string message { get; set; }
        public object data { get; set; }
    }
}
