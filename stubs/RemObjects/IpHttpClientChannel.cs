// Stand-in for the RemObjects SDK remoting library (client channel), written from its callers in src/.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace RemObjects.SDK
{
    public interface IClientChannel
    {
        void Dispatch(IMessage aMessage);
        IClientAsyncResult AsyncDispatch(IMessage aMessage, AsyncCallback aCallback, object aUserData);
    }

    public interface IClientAsyncResult : IAsyncResult
    {
        /// <summary>
        /// Waits for the reply and gives the message that holds it; a failed call throws here.
        /// </summary>
        IMessage Message { get; }
    }

    public interface IRemoteService
    {
        IMessage Message { get; }
        IClientChannel ClientChannel { get; }
    }

    /// <summary>
    /// POSTs the finalized message to TargetUrl and reads the reply into the same message. An error
    /// reply (HTTP 500 with the server's text) or a failed connection throws.
    /// </summary>
    public class IpHttpClientChannel : Component, IClientChannel
    {
        private string _TargetUrl;
        public string TargetUrl
        {
            get { return _TargetUrl; }
            set { _TargetUrl = value; }
        }

        public void Dispatch(IMessage aMessage)
        {
            Message message = (Message)aMessage;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(TargetUrl);
            request.Method = "POST";
            request.ContentType = message.ContentType;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(message.Data, 0, message.Data.Length);
            }
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    message.Receive(Message.ReadAll(response.GetResponseStream()));
                }
            }
            catch (WebException error) when (error.Response != null)
            {
                using (StreamReader reader = new StreamReader(error.Response.GetResponseStream()))
                {
                    throw new Exception(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Dispatches on the thread pool; the callback runs when the reply (or the error) is in.
        /// </summary>
        public IClientAsyncResult AsyncDispatch(IMessage aMessage, AsyncCallback aCallback, object aUserData)
        {
            ClientAsyncResult result = new ClientAsyncResult(() => Dispatch(aMessage), aMessage, aUserData);
            if (aCallback != null)
            {
                result.ContinueWith(task => aCallback(result));
            }
            result.Start();
            return result;
        }

        private class ClientAsyncResult : Task, IClientAsyncResult
        {
            private readonly IMessage _Message;

            internal ClientAsyncResult(Action aDispatch, IMessage aMessage, object aUserData) : base(state => aDispatch(), aUserData)
            {
                _Message = aMessage;
            }

            public IMessage Message
            {
                get
                {
                    try
                    {
                        Wait();
                    }
                    catch (AggregateException error)
                    {
                        throw error.InnerException;
                    }
                    return _Message;
                }
            }
        }
    }
}
