/*
 * Wraps an IConnection with events for an arriving public key, for becoming secured and for reset,
 * and sends instruction messages.
 */
using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace PacketParser.Connection.LowLevel
{
    public interface IHasEncryption
    {
        event Func<object, PublicKeyEventArgs, Task> PublicKeyReceived;
        event Func<object, System.EventArgs, Task> Secured;
        event Func<object, System.EventArgs, Task> Reset;
        IConnection Connection { get; }

        /// <summary>
        /// TryCount defaults to 2 here, while the matching IConnection overload defaults to 0.
        /// </summary>
        Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short TryCount = 2);
    }
}
