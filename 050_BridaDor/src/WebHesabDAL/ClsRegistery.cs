/*
 * Reads and writes named values under one fixed HKEY_CURRENT_USER key, logging and rethrowing any
 * registry error.
 */
using Microsoft.Win32;
using PacketParser.Entities;
using System;

namespace WebHesabDAL
{
    public class ClsRegistery
    {
        public static string  Read(string key)
        {
            using (var monitor = new JaegerMonitor())
            try
            {
                // GetValue returns null when the key is missing and the "" default when only the
                // value is missing; both end as "" here.
                var r = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Telvebex", key, "");
                if (r != null)
                    return r.ToString();
                return "";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        public static int ReadInt(string key)
        {
            using (var monitor = new JaegerMonitor())
            try
            {
                // A failure in Read is logged there and again by this catch before being rethrown;
                // text that isn't an integer, including "", gives 0.
                var r = Read(key);
                int i;
                int.TryParse(r, out i);
                return i;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        public static bool Write(string  Key,object  value)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                    // SetValue creates the key if it is absent; the method returns true or throws,
                    // never false.
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\Telvebex", Key, value);
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
    }
}
