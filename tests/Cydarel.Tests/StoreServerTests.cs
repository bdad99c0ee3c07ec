/*
 * Starts the store server executable under mono and waits until its TCP port accepts connections.
 * It then calls the server's remote license object and checks three things: both license lookups
 * return null, the server has recreated the runtime and designtime folders, and local license
 * validation still throws. The folders are deleted before launch, so their existence afterwards
 * shows the server made them. The finally block always kills the server and disposes Helper, even
 * when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Cydarel.Core.Configuration.Xml;
using Cydarel.Core.License;
using Cydarel.Core.Network.Remote;
using Cydarel.Core.Xml;
using Xunit;
using Zalsalor.Store;

namespace Cydarel.Tests
{
    public class StoreServerTests
    {
        /// <summary>
        /// Returns true once a TCP connection to the server's port succeeds; a refused connection
        /// raises SocketException, which means the server is not listening yet.
        /// </summary>
        private static bool PortOpen()
        {
            try
            {
                new TcpClient("localhost", 57895).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void StoreServesAndStillRefuses()
        {
            // Deleting both folders first means the later Directory.Exists assertions pass only if
            // the running server created them again.
            string path = AppSettings.GeneratePath(false);
            foreach (string folder in new string[] { "runtime", "designtime" })
            {
                if (Directory.Exists(path + folder))
                {
                    Directory.Delete(path + folder, true);
                }
            }

            ProcessStartInfo start = new ProcessStartInfo("mono", "Zalsalor.Store.exe");
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process server = Process.Start(start);
            try
            {
                // Polls at most 100 times at 200 ms each, about 20 seconds; if the port never
                // opens, the loop just ends and the remote call below fails.
                for (int i = 0; i < 100 && !PortOpen(); i++)
                {
                    Thread.Sleep(200);
                }

                LicenseRemoteObject store = (LicenseRemoteObject)new RemoteClient("store_client", "localhost", 57895).Call(typeof(LicenseRemoteObject), "license");
                Assert.Null(store.ExistRuntimeLicense("Cydarel.Core", "1.0", "CYDAREL-CORE"));
                Assert.Null(store.ExistDesignTimeLicense("Cydarel.Core", "1.0", "CYDAREL-CORE"));
                Assert.True(Directory.Exists(path + "runtime"));
                Assert.True(Directory.Exists(path + "designtime"));

                Assert.True(Helper.IsServerOnline());
                // Even with the server reachable, validation must still fail with this exact error
                // number.
                CydarelLicenseException ex = Assert.Throws<CydarelLicenseException>(() => CydarelLicenseManager.Validate(typeof(XmlHelper)));
                Assert.Equal("JC 10017", ex.ErrorNumber);
            }
            finally
            {
                // WaitForExit after Kill makes sure the process has ended before Helper is
                // disposed.
                server.Kill();
                server.WaitForExit();
                Helper.Dispose();
            }
        }
    }
}
