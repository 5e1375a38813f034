using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Connects to the application server: host is its host name and port its TCP port, and the
    /// service is found at net.tcp://host:port/ followed by the contract's name. The contract
    /// requires a session, which NetTcpBinding carries.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(String host, String port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
