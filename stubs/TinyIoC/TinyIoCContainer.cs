// A small replacement of the TinyIoC container: a registry of instances by type and optional name, with only the members the app calls.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    public sealed class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, string name)
            : base("Unable to resolve type: " + type.FullName + (name == null ? "" : " (name: " + name + ")"))
        {
        }
    }

    public sealed class TinyIoCContainer
    {
        private readonly Dictionary<(Type, string), object> _registrations = new Dictionary<(Type, string), object>();
        private readonly object _lock = new object();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>Registers the instance as the single one handed out for T (a later registration replaces it).</summary>
        public void Register<T>(T instance) where T : class
        {
            Register(instance, null);
        }

        /// <summary>Registers the instance for T under a name.</summary>
        public void Register<T>(T instance, string name) where T : class
        {
            lock (_lock)
                _registrations[(typeof(T), name ?? "")] = instance;
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T), null);
        }

        public T Resolve<T>(string name) where T : class
        {
            return (T)Resolve(typeof(T), name);
        }

        public object Resolve(Type type)
        {
            return Resolve(type, null);
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            lock (_lock)
            {
                object instance;
                bool found = _registrations.TryGetValue((typeof(T), ""), out instance);
                resolved = found ? (T)instance : null;
                return found;
            }
        }

        /// <summary>Removes the unnamed registration of T; true when there was one.</summary>
        public bool Unregister<T>() where T : class
        {
            lock (_lock)
                return _registrations.Remove((typeof(T), ""));
        }

        private object Resolve(Type type, string name)
        {
            lock (_lock)
            {
                object instance;
                if (_registrations.TryGetValue((type, name ?? ""), out instance))
                    return instance;
            }
            throw new TinyIoCResolutionException(type, name);
        }
    }
}
