/*
 * A Ninject kernel that keeps the standard kernel's constructors and writes an error-log entry
 * when it is disposed.
 */
using Ninject;
using Ninject.Modules;
using PacketParser.Entities;

namespace ClientHub
{
    public class NinjectLoggerKernel : StandardKernel
    {
        public NinjectLoggerKernel(params INinjectModule[] modules) : base(modules)
        {
        }

        public NinjectLoggerKernel(INinjectSettings settings, params INinjectModule[] modules) : base(settings, modules)
        {
        }

        public override void Dispose(bool disposing)
        {
            // This logs only on explicit disposal (disposing is true), not on the finalizer path.
            if (disposing)
                WebErrorLog.Instance.Error("Ninject kernel is disposed");
        }
    }
}
