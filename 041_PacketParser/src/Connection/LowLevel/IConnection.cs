using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// A low-level server connection. Handlers for the Func-based events return a Task, while
    /// Closed is a plain synchronous Action.
    /// </summary>
    public interface IConnection : IDisposable
    {
        event Func<object, SingleConnectionSystemMessageEventArgs, Task> RecieveSystemMessages;
        event Func<object, SingleConnectionDataEventArgs, Task> Received;

        /// <summary>
        /// برای زمانی استفاده می شود که نیاز باشد ارتباط به طور دستی توسط کاربر قطع شود
        /// </summary>
        event Func<object, string, Task> StopConnection;
        event Func<object, System.EventArgs, Task> Reset;
        event Func<object, StateChange, Task> StateChanged;
        event Action Closed;
        string ConnectionId { get; set; }
        string ServerUniqueId { get; }
        /// <summary>
        /// Exposes the token source so callers can cancel work. ResetToken replaces the token
        /// source, so a reference held from before may be stale.
        /// </summary>
        CancellationTokenSource token { get; }
        /// <summary>
        /// Reason is passed on when stopping by hand, and StopConnection carries a string, likely
        /// this reason.
        /// </summary>
        void Stop(string Reason);
        /// <summary>
        /// جرای زمانی استفاده می شود که نیاز باشد پیامی را به سرور با هدف ارسال دیتا خام ارسال کنیم
        /// </summary>
        Task<ReturnedSaveFuncInfo> Send(byte[] data, short TryCount = 0);
        /// <summary>
        /// این متد برای ارسال درخواست ها به سرور به فرمت های پیامک برای کلاینت های وب پیامک و ... استفاده می گردد
        /// </summary>
        Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short TryCount = 0);

        /// <summary>
        /// Takes a CancellationToken so that starting can be cancelled.
        /// </summary>
        Task Start(CancellationToken cancellationToken);
        Task<EnConnectionState> GetStateAsync();
        void ResetToken();

        EnConnectionType Type { get; }

        /// <summary>
        /// Check IsDisposed before use, since the interface inherits IDisposable.
        /// </summary>
        bool IsDisposed { get; }

    }
}
