using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Cydarel.Core.Logging;

namespace Cydarel.Core.Network.Remote
{
	/// <summary>
	/// This class represents a remote server for .NET Framework
	/// remoting. It encapsulates some helper methods for telemanip and
	/// refactoring of the remote server code.
	/// </summary>
	public sealed class RemoteServer {

		public string ChannelName {
			get {
				return _channelName;
			}
		}

		private string _channelName = "NewServerChannel";
		private int _channelPort = 32864;

		private static TcpServerChannel _tcpChannel = null;
		/// <summary>
		/// The channel this instance registered; a replaced instance leaves the newer one's alone.
		/// </summary>
		private TcpServerChannel _ownChannel = null;

		private System.Type _remoteObject = null;
		private string _uri = null;

		private Log _log = null;

		/// <summary>
		/// Creates a new Instance of the <see cref="RemoteServer"/> class.
		/// </summary>
		/// <example>
		/// <code>
		/// // register the remote servers
		/// RemoteServer remoteServer;
		/// 
		/// // register the calculation server for remoting
		/// remoteServer = new RemoteServer(typeof(RemoteCalculation) , RemotingSupportCode.RemoteCalculationServer)
		/// remoteServer.RegisterChannel();
		/// 
		/// // register the configuration server for remoting
		/// remoteServer = new RemoteServer(typeof(RemoteConfiguration) , RemotingSupportCode.RemoteConfigurationServer)
		/// remoteServer.RegisterChannel();
		/// </code>
		/// </example>
		/// <param name="remoteObject">The type of the remote server</param>
		/// <param name="uri">The uri identification of the remote server</param>
		public RemoteServer(System.Type remoteObject, string uri) {
			Initialize(null , 0 , remoteObject , uri);
		}


		/// <summary>
		/// Creates a new Instance of the <see cref="RemoteServer"/> class.
		/// </summary>
		/// <example>
		/// <code>
		/// // register the remote servers
		/// RemoteServer remoteServer;
		/// 
		/// // register the calculation server for remoting
		/// remoteServer = new RemoteServer("NewRemotingServerChannel" ,
		///								typeof(RemoteCalculation) , RemotingSupportCode.RemoteCalculationServer)
		/// remoteServer.RegisterChannel();
		/// 
		/// // register the configuration server for remoting
		/// remoteServer = new RemoteServer("NewRemotingServerChannel" ,
		///								typeof(RemoteConfiguration) , RemotingSupportCode.RemoteConfigurationServer)
		/// remoteServer.RegisterChannel();
		/// </code>
		/// </example>
		/// <param name="remoteObject">The type of the remote server</param>
		/// <param name="uri">The uri identification of the remote server</param>
		/// <param name="channelName">The channelname where the remote server object should register</param>
		public RemoteServer(string channelName , System.Type remoteObject, string uri) {
			Initialize(channelName , 0 , remoteObject , uri);
		}

		/// <summary>
		/// Creates a new Instance of the <see cref="RemoteServer"/> class.
		/// </summary>
		/// <example> 
		/// <code>
		/// // register the remote servers
		/// RemoteServer remoteServer;
		/// 
		/// // register the calculation server for remoting
		/// remoteServer = new RemoteServer("NewRemotingServerChannel" , 32864 ,
		///								typeof(RemoteCalculation) , RemotingSupportCode.RemoteCalculationServer)
		/// remoteServer.RegisterChannel();
		/// 
		/// // register the configuration server for remoting
		/// remoteServer = new RemoteServer("NewRemotingServerChannel" , 32864 ,
		///								typeof(RemoteConfiguration) , RemotingSupportCode.RemoteConfigurationServer)
		/// remoteServer.RegisterChannel();
		/// </code>
		/// </example>
		/// <param name="remoteObject">The type of the remote server</param>
		/// <param name="uri">The uri identification of the remote server</param>
		/// <param name="channelName">The channelname where the remote server object should register</param>
		/// <param name="port">The port where the new channel should register</param>
		public RemoteServer(string channelName , int port , System.Type remoteObject, string uri) {
			Initialize(channelName , port , remoteObject , uri);
		}

		private void Initialize(string channelName , int port , System.Type remoteObject, string uri) {
			_log = LogManager.GetLogger(typeof(RemoteServer));

			if(channelName != null)
				_channelName = channelName;

			if(port != 0)
				_channelPort = port;

			_remoteObject = remoteObject;
			_uri = uri;
		}

		/// <summary>
		/// Finalize
		/// </summary>
		~RemoteServer() {
			Dispose();
		}

		/// <summary>
		/// Dispose all allocatedr ressources
		/// </summary>
		public void Dispose() {
			DeregisterChannel();
		}

		/// <summary>
		/// Registers the given channel and the remote object for remoting
		/// </summary>
		public void RegisterChannel() {
			_log.Debug("Starte die Registrierung der Remote-Objekte");
			_log.Debug("Prüfe, ob Channel bereits regstriert wurde");

			try {
				if(_tcpChannel != null) {
					// unregister old channel
					ChannelServices.UnregisterChannel(_tcpChannel);
				}
				
				_log.Debug("Channel wurde noch nicht registriert. Führe jetzt die Channel-Registrierung durch");
				// register tcp channel for remoting with given port to start listen
				_tcpChannel = new TcpServerChannel(_channelName , _channelPort);
				_ownChannel = _tcpChannel;

				// Register channel for remoting
				ChannelServices.RegisterChannel(_tcpChannel);

				_log.Debug("Prüfe, ob das Remote-Objekt bereits registriert wurde");
				// register server type with given assembly 
				// any request from client  pointed to this assembly 
				// will be serviced
				if(!RemoteHelper.ExistWellKnownServiceType(_uri)) {
					_log.Debug("Remote-Objekt wurde noch nicht registriert, Führe Registrierung jetzt durch");
					RemotingConfiguration.RegisterWellKnownServiceType(_remoteObject , _uri , WellKnownObjectMode.Singleton);
				}
			} catch(Exception e) {
				_log.Error(e);
			}
		}

		private void DeregisterChannel() {
			if(_tcpChannel != _ownChannel)
				return;
			if(_tcpChannel != null) {
				// unregister old channel
				ChannelServices.UnregisterChannel(_tcpChannel);
			}
			_tcpChannel = null;
		}
	}
}
