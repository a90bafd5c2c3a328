// Stand-in for Ninject (not served here): modules and constructor parameters.
using Ninject.Syntax;
using System;

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(IKernel kernel);
    }

    /// <summary>A group of bindings; Load() is called with Kernel set.</summary>
    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        protected IBindingToSyntax<T> Bind<T>() => Kernel.Bind<T>();
        protected IBindingToSyntax<T> Rebind<T>() => Kernel.Rebind<T>();
        protected void Unbind<T>() => Kernel.Unbind<T>();
    }
}

namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }
    }

    public class ConstructorArgument : IParameter
    {
        public ConstructorArgument(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }
}
