using System;
using System.Threading;
using Cydarel.Core.Network.Remote;

namespace Zalsalor.Store
{
    /// <summary>
    /// The licence server: serves LicenseRemoteObject until the process is stopped.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            RemoteServer server = null;

            server = new RemoteServer("license_channel", 57895, typeof(LicenseRemoteObject), "license");
            server.RegisterChannel();
            Console.WriteLine("Zalsalor Store: license server on port 57895");
            Thread.Sleep(Timeout.Infinite);
            // Keeps the server from being finalised, which would close its channel.
            GC.KeepAlive(server);
        }
    }
}
