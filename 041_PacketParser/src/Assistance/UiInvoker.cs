#nullable enable
using System;
using System.Runtime.CompilerServices;
using PacketParser.Entities;
using Serilog;

namespace PacketParser.Assistance
{
    public static class UiInvokerHolder
    {
        /// <summary>
        /// A public mutable field, so a host can swap in a UI-aware invoker.
        /// </summary>
        public static IUiInvoker Instance = new UiInvokerInstance();
    }

    internal class UiInvokerInstance : IUiInvoker
    {
        /// <summary>
        /// The default runs the action at once on the calling thread. Exceptions are logged with
        /// the caller name and file, not rethrown.
        /// </summary>
        public void RunOnUiThread(Action action, [CallerMemberName] string memberName = "",[CallerFilePath] string sourceFilePath = "")
        {
            using (new JaegerMonitor("RunOnUiThread"))
            {
                try
                {
                    action?.Invoke();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"{nameof(memberName)}:{memberName}\r\n{nameof(sourceFilePath)}:{sourceFilePath}");
                }
            }
        }

        public bool InvokeRequired()
        {
            // This default never requires marshalling.
            return false;
        }
    }
    
}
