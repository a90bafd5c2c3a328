/*
 * Keeps a per-package cache of RegistryObject values and persists them through RegistryObject's
 * registry read and write helpers. GetRegObject returns the cached object when there is one,
 * otherwise it parses the stored JSON. SetRegObject replaces the cache entry and then calls
 * SaveObject, which serialises that entry and writes it. WriteLKForErrorHandler writes one string
 * value under a fixed HKEY_LOCAL_MACHINE key and logs any failure instead of throwing.
 */
using Microsoft.Win32;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;

namespace JALLEDEX
{
    public class CLSRegistry
    {
        /// <summary>
        /// Shared by every caller without locking; it holds at most one object per package because
        /// SetRegObject removes the old entry before adding.
        /// </summary>
        private static Dictionary<Package, RegistryObject> _buffer = new();

        public static ReturnedSaveFuncInfoWithValue<RegistryObject> GetRegObject(Package package)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<RegistryObject>();
            try
            {
                _buffer.TryGetValue(package, out var _outRes);
                if (_outRes != null)
                {
                    ret.value = _outRes;
                    return ret;
                }

                // A null parse result becomes an empty RegistryObject. The parsed object is
                // returned without being stored in _buffer, so each miss reads the registry again.
                _outRes = RegistryObject.FromJson(RegistryObject.ReadRegistryKey(package).value) ?? new RegistryObject();
                ret.value = _outRes;
            }
            catch (Exception ex)
            {
                // Callers get a non-null value even on failure; the exception travels in ret.
                ret.value = new RegistryObject();
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        public static void SetRegObject(RegistryObject value, Package package)
        {
            // Removing first avoids the duplicate-key exception Dictionary.Add throws when the
            // package is already cached.
            _buffer.Remove(package);
            _buffer.Add(package, value);
            SaveObject(package);
        }

        public static ReturnedSaveFuncInfo SaveObject(Package package)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _buffer.TryGetValue(package, out var _outres);
                // When nothing is cached for the package, nothing is written.
                if (_outres != null)
                {
                    string value = _outres.ToString(false);
                    ret.AddReturnedValue(RegistryObject.WriteRegistryKey(value, package));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        internal static void WriteLKForErrorHandler(string key, string value)
        {
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Telvebex", key, value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
