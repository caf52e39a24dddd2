// Stand-in for the RemObjects SDK remoting library (client proxies), written from its callers in src/.

namespace RemObjects.SDK
{
    /// <summary>
    /// Base of the generated proxies: holds the message and the channel, and names the service in
    /// requests (the override name when one is given).
    /// </summary>
    public abstract class Proxy
    {
        private readonly IMessage _Message;
        private readonly IClientChannel _ClientChannel;
        private readonly string _OverrideInterfaceName;

        protected Proxy(IMessage aMessage, IClientChannel aClientChannel) : this(aMessage, aClientChannel, null)
        {
        }

        protected Proxy(IMessage aMessage, IClientChannel aClientChannel, string aOverrideInterfaceName)
        {
            _Message = aMessage;
            _ClientChannel = aClientChannel;
            _OverrideInterfaceName = aOverrideInterfaceName;
        }

        protected Proxy(IRemoteService aRemoteService) : this(aRemoteService.Message, aRemoteService.ClientChannel, null)
        {
        }

        protected Proxy(IRemoteService aRemoteService, string aOverrideInterfaceName) : this(aRemoteService.Message, aRemoteService.ClientChannel, aOverrideInterfaceName)
        {
        }

        protected IClientChannel __ClientChannel
        {
            get { return _ClientChannel; }
        }

        protected IMessage __GetMessage()
        {
            return _Message;
        }

        protected abstract string __GetInterfaceName();

        protected string __GetActiveInterfaceName()
        {
            return _OverrideInterfaceName ?? __GetInterfaceName();
        }
    }

    /// <summary>
    /// Base of the generated asynchronous proxies; the Begin/End pairs use the channel's AsyncDispatch.
    /// </summary>
    public abstract class AsyncProxy : Proxy
    {
        protected AsyncProxy(IMessage aMessage, IClientChannel aClientChannel) : base(aMessage, aClientChannel)
        {
        }

        protected AsyncProxy(IMessage aMessage, IClientChannel aClientChannel, string aOverrideInterfaceName) : base(aMessage, aClientChannel, aOverrideInterfaceName)
        {
        }

        protected AsyncProxy(IRemoteService aRemoteService) : base(aRemoteService)
        {
        }

        protected AsyncProxy(IRemoteService aRemoteService, string aOverrideInterfaceName) : base(aRemoteService, aOverrideInterfaceName)
        {
        }
    }
}
