/*
 * Hands out modem settings by type, but every branch (Serial, Lan or anything else) returns a
 * freshly constructed T with default property values. If construction throws, the exception is
 * logged through Utility.LogPcPos and a second new T() is returned instead.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PacketParser.PosToPc.Belrotor.Classes;
using System.Xml.Serialization;
using Serilog;
namespace PacketParser.PosToPc.Belrotor.Classes
{
    public static class Config
    {
        private static readonly string ConfigFileName;

        private static byte[] ConfigFileHash;
        private static Dictionary<string, Dictionary<string, object>> _transactionDictionary;

        public static T GetModemConfig<T>(string pId) where T : new()
        {
            try
            {
                if (typeof(T) == typeof(Serial))
                {

                    return new T();
                }
                else if (typeof(T) == typeof(Lan))
                {

                    return new T();
                }
                else
                {
                    return new T();
                }
            }
            catch (Exception ex)
            {
                Utility.LogPcPos(ex);
                return new T();
            }
        }
    }
}
