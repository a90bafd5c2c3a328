/*
 * Runs actions on the main window's thread through one shared invoker. Until Initialize is called
 * with a window, the shared invoker has no owner, so actions run right away on the calling thread.
 * After Initialize, RunOnUiThread marshals an action through the owner's Invoke only when the
 * caller is on another thread. It logs any exception together with the caller's member name and
 * file path.
 */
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
        /// Replaced by Initialize. Code that copied this reference earlier keeps the owner-less
        /// instance.
        /// </summary>
        public static IUiInvoker Instance = new UiInvokerInstance();
    }

    public class UiInvokerInstance : IUiInvoker
    {
        private readonly System.ComponentModel.ISynchronizeInvoke? _owner;

        public UiInvokerInstance()
        {
        }

        private UiInvokerInstance(System.ComponentModel.ISynchronizeInvoke owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Makes the shared invoker (UiInvokerHolder.Instance) run its actions on the thread of
        /// owner, the program's main window.
        /// </summary>
        public static void Initialize(System.ComponentModel.ISynchronizeInvoke owner)
        {
            if (owner != null)
                UiInvokerHolder.Instance = new UiInvokerInstance(owner);
        }

        /// <summary>
        /// Invoke blocks until the action finishes on the owner's thread. A null action does
        /// nothing.
        /// </summary>
        public void RunOnUiThread(Action action, [CallerMemberName] string memberName = "",[CallerFilePath] string sourceFilePath = "")
        {
            using (new JaegerMonitor("RunOnUiThread"))
            {
                try
                {
                    if (action != null && _owner?.InvokeRequired == true)
                        _owner.Invoke(action, null);
                    else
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
            // Without a main window nothing requires marshalling.
            return _owner?.InvokeRequired ?? false;
        }
    }
    
}
