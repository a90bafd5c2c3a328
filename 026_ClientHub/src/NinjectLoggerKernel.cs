/*
 * A Ninject StandardKernel whose constructors just pass their arguments through. When it is
 * disposed through the disposing path, it writes an entry to WebErrorLog before the base kernel
 * releases its bindings.
 */
using Ninject;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Bindings.Resolvers;
using Ninject.Syntax;
using PacketParser.Entities;
using System.Collections.Concurrent;
using static PacketParser.Utilities;

namespace ClientHub
{
    public class NinjectLoggerKernel : StandardKernel
    {
        public NinjectLoggerKernel(params INinjectModule[] modules)
            : base(modules)
        {
        }

        public NinjectLoggerKernel(INinjectSettings settings, params INinjectModule[] modules)
            : base(settings, modules)
        {
        }

        public override void Dispose(bool disposing)
        {
            // The entry is written only on explicit disposal, not on the finalizer path. It is
            // logged before base disposal runs, so the entry is still recorded if that disposal
            // throws.
            if (disposing)
                WebErrorLog.Instance.Error("Ninject kernel is disposed");

            base.Dispose(disposing);
        }

    }


}
