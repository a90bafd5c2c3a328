using System;
using System.Threading;
using System.Windows.Forms;
using PacketParser.Entities;

namespace FormCustom
{
    /// <summary>
    /// The program's error log for what no handler catches: the time-attendance start (046 FrmStart) calls Init once
    /// with its source and first window.
    /// </summary>
    public static class ErrorManager
    {
        public static ENSource Source { get; private set; }
        public static Form Owner { get; private set; }

        public static void Init(ENSource source, Form owner)
        {
            Source = source;
            Owner = owner;
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e) =>
            e.Exception.StartLog($"{Source}");

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) =>
            (e.ExceptionObject as Exception)?.StartLog($"{Source}");
    }
}
