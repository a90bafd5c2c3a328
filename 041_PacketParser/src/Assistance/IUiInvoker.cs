/*
 * Abstracts running an action on the UI thread; the caller attributes let the compiler fill in the
 * member name and file path.
 */
using System;
using System.Runtime.CompilerServices;

namespace PacketParser.Assistance
{
    public interface IUiInvoker
    {
        void RunOnUiThread(Action action, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "");

        bool InvokeRequired();
    }
}
