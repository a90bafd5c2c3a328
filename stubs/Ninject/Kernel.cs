// Stand-in for Ninject (not served here): a small working container with the members the suite
// calls (Bind/To/ToSelf/ToConstant/ToMethod, singleton scope, Get, modules, Dispose).
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Syntax;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ninject
{
    public interface INinjectSettings { }

    public class NinjectSettings : INinjectSettings
    {
        /// <summary>Whether the kernel looks for extension assemblies; the stand-in has none to load.</summary>
        public bool LoadExtensions { get; set; } = true;
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }

    public interface IKernel : IBindingRoot, IResolutionRoot, IDisposable
    {
        void Load(IEnumerable<INinjectModule> modules);
    }

    /// <summary>Container: holds bindings by service type and builds what is asked for.</summary>
    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        private readonly object sync = new object();
        private bool disposed;

        public INinjectSettings Settings { get; }

        public StandardKernel(params INinjectModule[] modules) : this(new NinjectSettings(), modules) { }

        public StandardKernel(INinjectSettings settings, params INinjectModule[] modules)
        {
            Settings = settings;
            Load(modules ?? new INinjectModule[0]);
        }

        public void Load(IEnumerable<INinjectModule> modules)
        {
            foreach (var module in modules)
                module.OnLoad(this);
        }

        public IBindingToSyntax<T> Bind<T>() => new BindingBuilder<T>(AddBinding(typeof(T)));

        public IBindingToSyntax<object> Bind(Type service) => new BindingBuilder<object>(AddBinding(service));

        public IBindingToSyntax<T> Rebind<T>()
        {
            Unbind(typeof(T));
            return Bind<T>();
        }

        public void Unbind<T>() => Unbind(typeof(T));

        public void Unbind(Type service)
        {
            lock (sync) bindings.Remove(service);
        }

        private Binding AddBinding(Type service)
        {
            var binding = new Binding(service);
            lock (sync)
            {
                if (!bindings.TryGetValue(service, out var list))
                    bindings[service] = list = new List<Binding>();
                list.Add(binding);
            }
            return binding;
        }

        public T Get<T>(params IParameter[] parameters) => (T)Get(typeof(T), parameters);

        public T Get<T>(string name, params IParameter[] parameters) => (T)Resolve(typeof(T), name, parameters, true);

        public object Get(Type service, params IParameter[] parameters) => Resolve(service, null, parameters, true);

        public T TryGet<T>(params IParameter[] parameters) => (T)Resolve(typeof(T), null, parameters, false);

        public IEnumerable<T> GetAll<T>(params IParameter[] parameters)
        {
            List<Binding> list;
            lock (sync) list = bindings.TryGetValue(typeof(T), out var l) ? l.ToList() : new List<Binding>();
            return list.Select(b => (T)Activate(b, parameters)).ToList();
        }

        private object Resolve(Type service, string name, IParameter[] parameters, bool required)
        {
            if (disposed) throw new ObjectDisposedException(GetType().Name);
            Binding binding = null;
            lock (sync)
            {
                if (bindings.TryGetValue(service, out var list))
                    binding = list.LastOrDefault(b => name == null || b.Name == name);
            }
            if (binding != null)
                return Activate(binding, parameters);
            if (name == null && !service.IsAbstract && !service.IsInterface && !service.IsPrimitive && service != typeof(string))
                return Construct(service, parameters);
            if (required)
                throw new ActivationException("No binding for " + service.FullName + (name == null ? "" : " named " + name));
            return null;
        }

        private object Activate(Binding binding, IParameter[] parameters)
        {
            if (binding.Singleton)
            {
                lock (binding)
                {
                    if (!binding.HasInstance)
                    {
                        binding.Instance = Create(binding, parameters);
                        binding.HasInstance = true;
                    }
                    return binding.Instance;
                }
            }
            return Create(binding, parameters);
        }

        private object Create(Binding binding, IParameter[] parameters)
        {
            if (binding.Factory != null)
                return binding.Factory(this);
            return Construct(binding.Implementation ?? binding.Service, parameters);
        }

        private object Construct(Type type, IParameter[] parameters)
        {
            var args = (parameters ?? new IParameter[0]).OfType<ConstructorArgument>().ToList();
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var ps = ctor.GetParameters();
                var values = new object[ps.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    var given = args.FirstOrDefault(a => a.Name == ps[i].Name);
                    if (given != null) { values[i] = given.Value; continue; }
                    bool bound;
                    lock (sync) bound = bindings.ContainsKey(ps[i].ParameterType);
                    if (bound || (!ps[i].ParameterType.IsInterface && !ps[i].ParameterType.IsAbstract
                                  && !ps[i].ParameterType.IsPrimitive && ps[i].ParameterType != typeof(string)
                                  && ps[i].ParameterType != type))
                    {
                        try { values[i] = Resolve(ps[i].ParameterType, null, null, true); }
                        catch (ActivationException) { ok = ps[i].HasDefaultValue; if (ok) values[i] = ps[i].DefaultValue; }
                    }
                    else if (ps[i].HasDefaultValue) values[i] = ps[i].DefaultValue;
                    else ok = false;
                }
                if (ok)
                    return ctor.Invoke(values);
            }
            throw new ActivationException("Cannot build " + type.FullName);
        }

        public bool IsDisposed => disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            disposed = true;
            if (!disposing) return;
            List<Binding> all;
            lock (sync) all = bindings.Values.SelectMany(l => l).ToList();
            foreach (var b in all)
                if (b.Singleton && b.HasInstance && b.Factory == null && b.Instance is IDisposable d && !ReferenceEquals(d, this))
                    d.Dispose();
            lock (sync) bindings.Clear();
        }
    }
}
