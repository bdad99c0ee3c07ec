namespace Cydarel.Core.Network.Remote {
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

/// <summary>
  /// Ermöglicht das Ansprechen eines WellKnownRemoteServerObjects
  /// </summary>
  public class RemoteClient{

    // Attributes
    string _channelName = "NewServerChannel";
    string _server = "localhost";
    int _port = 32864;
    /// <summary>
    /// Static, so one channel is shared by every RemoteClient in the process and registered at most
    /// once.
    /// </summary>
    static TcpChannel _channel = null;


    // Constructors
    public RemoteClient() {
      Initialize(null, null, 0);
    }

      	  public RemoteClient(string channelName){
          Initialize(channelName, null, 0);
        }
      
      	  public RemoteClient(string server, int port) {
          Initialize(null, server, port);
        }

        /// <param name="channelName">Name für den Channel mit dem der Client mit dem Server kommuniziert</param>
        /// <param name="server">Name (oder IP) des Servers</param>
        /// <param name="port">Port, auf dem die Kommunikation stattfindet</param>
        public RemoteClient(string channelName, string server, int port) {
          Initialize(channelName, server, port);
        }

    void Initialize(string channelName, string server, int port) {
      if (channelName != null)
        _channelName = channelName;
      if (server != null)
        _server = server;
      // Port 0 means "use the default"; it can never be chosen explicitly.
      if (port != 0)
        _port = port;
    }

    // Methods
    public object Call(Type remoteObject, string uri) {
      object connection = null;
      try {
        CreateChannel();
      	  connection = Activator.GetObject(remoteObject, "tcp://" + _server + ":" + _port + "/" + uri);
      }
      catch (Exception e){
        Console.WriteLine(e.Message);

      }
      return connection;
    }

    TcpChannel CreateChannel() {
      // Skips registration when a channel with this name already exists. In that case the result
      // is null, and Call does not use it anyway.
      if (_channel == null && RemoteHelper.ExistChannel(_channelName) == false) {
        // The channel is created without a name, so later calls for this name are not matched by
        // ExistChannel.
        _channel = new TcpChannel();
        ChannelServices.RegisterChannel(_channel);
      }
      return _channel;
    }
  }
  
}
