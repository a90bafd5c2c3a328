// Stand-in for Ninject (not served here): binding records and the fluent syntax that builds them.
using System;

namespace Ninject.Planning.Bindings
{
    public interface IBinding
    {
        Type Service { get; }
    }

    /// <summary>One binding: the service type and how its instance is made.</summary>
    public class Binding : IBinding
    {
        public Binding(Type service) { Service = service; }
        public Type Service { get; }
        public Type Implementation { get; set; }
        public Func<IKernel, object> Factory { get; set; }
        public bool Singleton { get; set; }
        public string Name { get; set; }
        internal object Instance { get; set; }
        internal bool HasInstance { get; set; }
    }
}

namespace Ninject.Planning.Bindings.Resolvers
{
    public interface IBindingResolver { }
}

namespace Ninject.Syntax
{
    using Ninject.Parameters;
    using Ninject.Planning.Bindings;

    public interface IResolutionRoot
    {
        T Get<T>(params IParameter[] parameters);
        object Get(Type service, params IParameter[] parameters);
    }

    public interface IBindingRoot
    {
        IBindingToSyntax<T> Bind<T>();
        IBindingToSyntax<T> Rebind<T>();
        void Unbind<T>();
    }

    public interface IBindingNamedSyntax<T>
    {
        IBindingNamedSyntax<T> Named(string name);
    }

    public interface IBindingInSyntax<T> : IBindingNamedSyntax<T>
    {
        IBindingNamedSyntax<T> InSingletonScope();
        IBindingNamedSyntax<T> InTransientScope();
    }

    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax<T> To<TImplementation>() where TImplementation : T;
        IBindingInSyntax<T> To(Type implementation);
        IBindingInSyntax<T> ToSelf();
        IBindingInSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T;
        IBindingInSyntax<T> ToMethod(Func<IKernel, T> method);
    }

    internal sealed class BindingBuilder<T> : IBindingToSyntax<T>, IBindingInSyntax<T>
    {
        private readonly Binding binding;

        public BindingBuilder(Binding binding) { this.binding = binding; }

        public IBindingInSyntax<T> To<TImplementation>() where TImplementation : T => To(typeof(TImplementation));

        public IBindingInSyntax<T> To(Type implementation)
        {
            binding.Implementation = implementation;
            return this;
        }

        public IBindingInSyntax<T> ToSelf() => To(binding.Service);

        public IBindingInSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T
        {
            binding.Factory = _ => value;
            binding.Singleton = true;
            return this;
        }

        public IBindingInSyntax<T> ToMethod(Func<IKernel, T> method)
        {
            binding.Factory = k => method(k);
            return this;
        }

        public IBindingNamedSyntax<T> InSingletonScope()
        {
            binding.Singleton = true;
            return this;
        }

        public IBindingNamedSyntax<T> InTransientScope()
        {
            binding.Singleton = false;
            return this;
        }

        public IBindingNamedSyntax<T> Named(string name)
        {
            binding.Name = name;
            return this;
        }
    }
}
