// Stand-in for the RemObjects SDK remoting library (service side types), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace RemObjects.SDK
{
    public interface IROService
    {
    }

    public interface IROService_Async
    {
    }

    public enum ResponseOptions
    {
        roDefault,
        roNoResponse
    }

    /// <summary>
    /// The assemblies in which IpHttpServerChannel looks for [Service] classes.
    /// </summary>
    public static class TypeManager
    {
        public static readonly HashSet<Assembly> TypeAssemblies = new HashSet<Assembly>();
    }
}

namespace RemObjects.SDK.Types
{
    /// <summary>
    /// Disposes, on Dispose, the objects added to it that are IDisposable.
    /// </summary>
    public class ObjectDisposer : IDisposable
    {
        private readonly List<object> _Objects;

        public ObjectDisposer(int aCapacity)
        {
            _Objects = new List<object>(aCapacity);
        }

        public void Add(object aObject)
        {
            _Objects.Add(aObject);
        }

        public void Dispose()
        {
            foreach (IDisposable disposable in _Objects.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            _Objects.Clear();
        }
    }
}

namespace RemObjects.SDK.Server
{
    /// <summary>
    /// What the server channel tells the invokers about itself (nothing they use here).
    /// </summary>
    public interface IServerChannelInfo
    {
    }

    /// <summary>
    /// Base of the invoker classes, whose static Invoke_[operation] methods the server calls.
    /// </summary>
    public abstract class Invoker
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InvokerAttribute : Attribute
    {
    }

    public abstract class ServiceActivator
    {
        public abstract IROService CreateInstance();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivatorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a service class: Name is the interface name requests give.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public Type InvokerClass { get; set; }
        public Type ActivatorClass { get; set; }
    }

    public class Service : Component, IROService
    {
    }
}

namespace RemObjects.SDK.Server.ClassFactories
{
    /// <summary>
    /// A new service instance for every request (what IpHttpServerChannel does).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StandardClassFactoryAttribute : Attribute
    {
    }
}
