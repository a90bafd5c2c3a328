using System;
using System.Collections.Concurrent;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
    /// <summary>
    /// The hardware lock as the desktop reads it: the serial the dongle gave for each package in this run
    /// (Demo compares it with the serial kept in the licence record) and the check that the dongle's
    /// component can be loaded. Written from its users (Demo, LockServiceManager).
    /// </summary>
    public static class LK
    {
        private static readonly ConcurrentDictionary<Package, long> _serials = new ConcurrentDictionary<Package, long>();

        /// <summary>The serial the dongle gave for the package in this run; 0 when none was read.</summary>
        public static long GetSerialNumber(Package package)
            => _serials.TryGetValue(package, out var serial) ? serial : 0;

        /// <summary>The same serial, read for the window that asks (the attendance program's licence window).</summary>
        public static long GetSerialNumber(ILkUiFactory form, Package package) => GetSerialNumber(package);

        /// <summary>Keeps the serial the dongle gave for the package (0 or less: no dongle).</summary>
        public static ReturnedSaveFuncInfo SetSerialNumber(long value, Package package)
        {
            var ret = new ReturnedSaveFuncInfo();
            _serials[package] = value > 0 ? value : 0;
            if (value <= 0)
                ret.AddWarning("قفل سخت افزاری پیدا نشد");
            return ret;
        }

        /// <summary>
        /// Checks that the dongle's component (TINYLib) loads, for the package whose program lives in
        /// directoryPath; form is the window that asked. A failure is returned and logged.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckOCX(ILkUiFactory form, Package package = Package.None, string directoryPath = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _ = new TINYLib.TinyClass();
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"CheckOCX {package} {directoryPath}");
                ret.AddError(EnSystem.Lock, "خطا در خواندن ActiveX");
            }
            return ret;
        }
    }
}
