/*
 * Registers the SignalR connection and hub client bindings with Ninject, guarded by a static flag
 * that stops repeated loads. Instance returns one shared module held by a nested class.
 */
using ClientHub;
using Ninject.Modules;
using PacketParser.Connection.LowLevel;
using Serilog;
using SignalRCoreConnectionCore;

namespace EntityCache
{
    public class SignalrNinjectModule : NinjectModule
    {
        static bool _injected = false;

        public static SignalrNinjectModule Instance { get { return NestedSignalRNinjectModule.Instance; } }

        public override void Load()
        {
            try
            {
                // When the kernel is missing or disposed after an earlier load, the flag is
                // cleared and an error is logged, so the bindings can be loaded again into a new
                // kernel.
                if (DI.Kernel == null || DI.Kernel.IsDisposed)
                {
                    if (_injected)
                    {
                        _injected = false;
                        Log.Error("عمو کرنل دیسپوز شده!");

                    }
                }

                if (_injected)
                    return;

                // The flag is set before binding, so a repeated Load returns early instead of
                // adding duplicate bindings.
                _injected = true;

                // Transient scope gives a new instance each time one of these interfaces is
                // resolved.
                Bind<IConnection>().To<SignalRCoreConnection>().InTransientScope();

                Bind<IIssabelSignalRClient>().To<IssabelClient>().InTransientScope();

                Bind<ITafsilSignalRClient>().To<TafsilClientHub>().InTransientScope();

                Bind<IUserInfoSignalRClient>().To<UserInformationClientHub>().InTransientScope();

                Bind<ITicketPartSignalRClient>().To<TicketPartClientHub>().InTransientScope();

            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private class NestedSignalRNinjectModule
        {
            internal static readonly SignalrNinjectModule Instance = new SignalrNinjectModule();
        }
    }
}
