// Stand-in for the RemObjects SDK remoting library (HTTP server channel), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace RemObjects.SDK.Server
{
    /// <summary>
    /// Serves the [Service] classes of TypeManager.TypeAssemblies over HTTP on Port. Each path in
    /// Dispatchers ("bin", "soap") takes requests streamed as its message does. A request's
    /// interface names the service, its operation the invoker's static Invoke_[operation]. The reply
    /// is the response message, empty for roNoResponse; an error is HTTP 500 with its text.
    /// </summary>
    public class IpHttpServerChannel : Component, IServerChannelInfo
    {
        private readonly Dictionary<string, IMessage> _Dispatchers = new Dictionary<string, IMessage>();
        private HttpListener _Listener;
        private bool _Disposed;

        private int _Port;
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public Dictionary<string, IMessage> Dispatchers
        {
            get { return _Dispatchers; }
        }

        /// <summary>
        /// A disposed channel can't be activated again.
        /// </summary>
        public void Activate()
        {
            if (_Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            _Listener = new HttpListener();
            _Listener.Prefixes.Add(string.Format("http://+:{0}/", Port));
            try
            {
                _Listener.Start();
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                _Listener = new HttpListener();
                _Listener.Prefixes.Add(string.Format("http://localhost:{0}/", Port));
                _Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
                _Listener.Start();
            }
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start(_Listener);
        }

        public void Deactivate()
        {
            HttpListener listener = _Listener;
            _Listener = null;
            if (listener != null)
            {
                listener.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            Deactivate();
            _Disposed = true;
            base.Dispose(disposing);
        }

        private void Listen(object aListener)
        {
            while (_Listener == aListener)
            {
                try
                {
                    ThreadPool.QueueUserWorkItem(Process, ((HttpListener)aListener).GetContext());
                }
                catch (Exception error)
                {
                    if (_Listener == aListener)
                    {
                        Trace.WriteLine(error.Message);
                    }
                }
            }
        }

        private void Process(object aContext)
        {
            HttpListenerContext context = (HttpListenerContext)aContext;
            byte[] reply;
            try
            {
                Message message = (Message)Activator.CreateInstance(_Dispatchers[context.Request.Url.AbsolutePath.Trim('/')].GetType());
                message.Receive(Message.ReadAll(context.Request.InputStream));
                reply = Invoke(message) == ResponseOptions.roNoResponse ? new byte[0] : message.Data;
                context.Response.ContentType = message.ContentType;
            }
            catch (Exception error)
            {
                string text = (error is TargetInvocationException ? error.InnerException : error).Message;
                Trace.WriteLine(text);
                reply = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/plain; charset=utf-8";
            }
            try
            {
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
            }
        }

        private ResponseOptions Invoke(Message aMessage)
        {
            foreach (Assembly assembly in TypeManager.TypeAssemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    ServiceAttribute service = (ServiceAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceAttribute));
                    if (service == null || service.Name != aMessage.InterfaceName)
                    {
                        continue;
                    }
                    MethodInfo method = service.InvokerClass.GetMethod("Invoke_" + aMessage.MessageName, BindingFlags.Public | BindingFlags.Static);
                    if (method == null)
                    {
                        throw new Exception(string.Format("Service {0} has no operation {1}", service.Name, aMessage.MessageName));
                    }
                    IROService instance = ((ServiceActivator)Activator.CreateInstance(service.ActivatorClass)).CreateInstance();
                    try
                    {
                        object[] arguments = { instance, aMessage, this, null };
                        method.Invoke(null, arguments);
                        return (ResponseOptions)arguments[3];
                    }
                    finally
                    {
                        (instance as IDisposable)?.Dispose();
                    }
                }
            }
            throw new Exception(string.Format("Unknown service {0}", aMessage.InterfaceName));
        }
    }
}
